/*
 * Shows the race order at a split point. When addItem reports the main player, every tracked
 * player is ranked by x position and its panel slides in; three seconds later all panels slide
 * out. The static instance is set in Start, so addItem must not run before Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplitTimePanel : MonoBehaviour
{
    public List<SplitTime> panels;

    public BiathlonPlayer mainPlayer;

    public List<BiathlonPlayer> playerList;

    public static SplitTimePanel instance = null;

    public static List<DataSet> dataSets;

    public static int counter;

    public static int currentSplitTimeID;

    void Start()
    {
        instance = this;
        dataSets = new List<DataSet>();
    }

    private void setSplitTime()
    {
        foreach (BiathlonPlayer player in playerList)
        {
            // The rank counts down from 3 for each other player with a lower x, which assumes
            // three players. With x values 5, 2 and 8, the player at 5 is ahead of one player and
            // gets position 2.
            int position = 3;
            float posX = player.transform.position.x;

            foreach (BiathlonPlayer otherPlayer in playerList)
            {
                if (otherPlayer != player)
                {
                    float otherPosX = otherPlayer.transform.position.x;
                    if (posX > otherPosX)
                        position--;
                }
            }

            // Position 1 uses panels[0] and slides in first, with no delay.
            SplitTime panel = instance.panels[position - 1];
            panel.setResult(player.playerName, position + ".", string.Empty);
            panel.fadeIn(position - 1);
        }

        LeanTween.delayedCall(gameObject, 3.0f, removeItems);
    }

    /// <summary>
    /// Reports from players other than the main player are ignored.
    /// </summary>
    public static void addItem(BiathlonPlayer item, string splitTime, int splitTimeID, SplitTimeCollider.State state)
    {
        if (instance.mainPlayer == item)
        {
            instance.setSplitTime();
        }
    }

    public static void removeItems()
    {
        counter = 0;

        foreach (SplitTime panel in instance.panels)
        {
            panel.fadeOut();
        }
    }
}
