/*
 * Runs a race with one player and two rivals: prepare sets the main camera to z = -5 with a 75°
 * field of view and prepares the player and the interface, setGetSet and startGame pass to all
 * three racers, and hideStopLight passes to the interface.
 */
using UnityEngine;

public class AlpinCross : MonoBehaviour
{

    public enum GameType{skiing, snowboard };
    public GameType gameType;
    public GameBase gameBase;

    public GameInterface gameInterface;

    public AlpinCrossPlayer player, rival1, rival2;
     
    // Use this for initialization
    public void prepare()
    {
        Vector3 pos = Camera.main.transform.position;
        pos.z = -5;
        Camera.main.transform.position = pos;

        Camera.main.fieldOfView = 75;

        // Only the player is prepared here; the rivals first take part at setGetSet.
        player.prepare();
        gameInterface.prepare();
    }

    public void setGetSet()
    {
        player.setGetSet();
        rival1.setGetSet();
        rival2.setGetSet();
    }

    public void hideStopLight()
    {
        gameInterface.hideStopLight();
    }

    public void startGame()
    {
        gameInterface.startGame();
        player.startGame();
        rival1.startGame();
        rival2.startGame();
    }

}
