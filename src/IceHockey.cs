/*
 * Runs a penalty-shot round against two keepers in turn. The first keeper faces shots until its
 * turn ends. Then the screen closes, the puck resets and the second keeper takes over, after which
 * the round result goes to the game controller. The active keeper calls setShot once per shot; it
 * awards the point and checks for the end of the turn before incrementing shotCounter. shotEnable
 * gates both the keeper's state changes and the puck's input.
 */
using UnityEngine;

public class IceHockey : MonoBehaviour
{
    public GameInterface gameInterface;
    public GameBase controller;

    public IceHockeyKeeper hinnerk;
    public IceHockeyKeeper hein;

    public IceHockeyKeeper currentKeeper;

    public Puk puk;

    public int shotCounter;

    public bool shotEnable;

    /// <summary>
    /// Points the main camera at the rink, hides the second keeper and makes the first one current;
    /// this must run before any shot.
    /// </summary>
    public void prepare()
    {
        Vector3 pos = Camera.main.transform.position;
        pos.z = -14.2f;
        pos.y = 4.5f;
        Camera.main.transform.position = pos;

        Vector3 euler = Camera.main.transform.eulerAngles;
        euler.x = 13.0f;
        Camera.main.transform.eulerAngles = euler;
        Camera.main.fieldOfView = 56.0f;

        shotCounter = 0;
        shotEnable = true;
        hein.gameObject.SetActive(false);

        hinnerk.prepare();
        currentKeeper = hinnerk;
        gameInterface.prepare();
    }

    private void resumGame()
    {
        shotCounter = 0;
        shotEnable = true;
        currentKeeper.prepare();
    }

    private void toggleKeeper()
    {
        // resetPuk runs before currentKeeper is switched, so its resume call still targets the
        // first keeper.
        puk.resetPuk();
        hinnerk.gameObject.SetActive(false);
        currentKeeper = hein;
        // resumGame runs once the screen has opened again, re-arming shots and the counter for the
        // new keeper.
        Pinhole.open(resumGame);

        LeanTween.delayedCall(gameObject, 0.5f, gameInterface.resetIceHockeyPanels);
    }

    private void startToggleKeeper()
    {
        gameInterface.hideIceHockeyPanels();
        Pinhole.close(toggleKeeper);
    }

    public void setShot(bool goal)
    {
        if (goal)
        {
            gameInterface.addPoint("Fiete");
        }
        else
        {
            if (currentKeeper == hinnerk)
                gameInterface.addPoint("Hinnerk");
            else if (currentKeeper == hein)
                gameInterface.addPoint("Hein");
        }

        // The check uses shotCounter before its increment below. With the counter starting at 0, a
        // keeper's turn therefore ends on the fifth shot (counter 4), and a tie counts as a keeper
        // win because of >=.
        if (currentKeeper == hinnerk && shotCounter >= 4)
        {
            shotEnable = false;
            if (gameInterface.hinnerkPoints >= gameInterface.fietePoints)
            {
                currentKeeper.setFinalReaction("win_dance");
                gameInterface.hinnerkSuccess++;
            }
            else
            {
                currentKeeper.setFinalReaction("lose");
                gameInterface.fieteSuccess++;
            }

            SoundFX.playSound("gameApplaus", "SFX");

            // Three seconds later the panels hide and the screen closes; toggleKeeper then runs
            // once it is closed.
            LeanTween.delayedCall(gameObject, 3.0f, startToggleKeeper);
        }
        else if (currentKeeper == hein && shotCounter >= 4)
        {
            if (gameInterface.heinPoints >= gameInterface.fietePoints)
            {
                currentKeeper.setFinalReaction("win_dance");
                gameInterface.heinSuccess++;
            }
            else
            {
                currentKeeper.setFinalReaction("lose");
                gameInterface.fieteSuccess++;
            }

            SoundFX.playSound("gameApplaus", "SFX");

            shotEnable = false;
            // In this branch the result goes to the controller with a 3 second delay instead of a
            // keeper switch.
            controller.setGoalResult("IceHockey", 3.0f);
        }

        shotCounter++;
    }

    public void resume()
    {
        currentKeeper.resume();

        if (UI.instance)
            UI.instance.topNavi.gameObject.SetActive(true);
    }

}
