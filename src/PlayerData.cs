/*
 * A record of one player's split time and arrival position inside a DataSet.
 */
using UnityEngine;

public class PlayerData
{
    public BiathlonPlayer player;
    public string splitTime;
    public int position;
}
