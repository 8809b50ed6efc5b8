/*
 * Collects the players that reached one split point, tagged with splitTimeID. init must run before
 * addPlayer, and each added player's position is its one-based order of arrival.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataSet
{
    public int splitTimeID;

    public List<PlayerData> playerList;

    public void init(int id)
    {
        playerList = new List<PlayerData>();
        splitTimeID = id;
    }

    public void addPlayer(BiathlonPlayer player, string splitTime)
    {
        PlayerData playerData = new PlayerData();
        playerList.Add(playerData);

        playerData.player = player;
        playerData.splitTime = splitTime;
        playerData.position = playerList.Count;
    }
}
