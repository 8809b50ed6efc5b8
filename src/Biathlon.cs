/*
 * Runs a biathlon race for one player and two rivals. prepare sets the camera and readies the
 * player and interface, setGetSet and startGame start all three skiers, and the two rivals are
 * then left to autoMove. onUpdate is called from outside once a frame. While the player is not
 * shooting, it turns presses into player speed, then moves every skier whose enableToMove is set.
 * resumeRace leaves the shooting range behind a closing and reopening Pinhole transition.
 */
using System.Collections.Generic;
using UnityEngine;

public class Biathlon : MonoBehaviour{

    public GameBase gameBase;
    public GameInterface gameInterface;
    public ShootingRange shootingRange;
    public BiathlonPlayer player;
    public BiathlonPlayer rival1;
    public BiathlonPlayer rival2;
    /// <summary>
    /// Set true on each press and false on each release; this file only writes it.
    /// </summary>
    public bool mouseIsDown;
    public List<BiathlonPlayer> rivals;

    public void prepare()
    {
        // Only z is changed, so the camera keeps its x and y and is put 10 units back from the
        // origin plane.
        Vector3 camPos = Camera.main.transform.position;
        camPos.z = -10;
        Camera.main.transform.position = camPos;
        Camera.main.fieldOfView = 75;

        player.prepare();
        gameInterface.prepare();

    }

    public void setGetSet()
    {
        player.setGetSet();
        rival1.setGetSet();
        rival2.setGetSet();
    }

    public void startGame()
    {
        gameInterface.startGame();
        player.startGame();
        rival1.startGame();
        rival2.startGame();

        rival1.autoMove();
        rival2.autoMove();
    }

    public void resumeRace()
    {
        // The range is hidden and the player resumed only in the close callback, so the switch
        // happens while the transition covers the screen.
        Pinhole.close(onCloseShootingRange);
    }

    void onCloseShootingRange()
    {
        shootingRange.hide();

        player.resumeRace();

        Pinhole.open(onOpenPinhole);
    }

    void onOpenPinhole()
    {
        // UI.instance may be absent, so it is checked before the top navigation is shown again.
        if (UI.instance)
        {
            UI.instance.topNavi.gameObject.SetActive(true);
        }
    }

    public void onUpdate()
    {
        if (gameBase.gameEnable)
        {
            // Presses are ignored during both shooting states, and decelerate and setPosition are
            // skipped too, so shooting freezes the player's speed handling.
            if (player.state != BiathlonPlayer.State.shooting && player.state != BiathlonPlayer.State.startShooting)
            {        
                // Builds outside the editor read touches; the editor uses mouse button 0 instead.
                if (!Application.isEditor)
                {
                    if (Input.touchCount > 0)
                    {
                        gameBase.stopAutoStepBack();

                        // Every touch is processed, so two fingers beginning in the same frame
                        // call setSpeed twice.
                        foreach (Touch touch in Input.touches)
                        {
                            if (touch.phase == TouchPhase.Began)
                            {
                                // The first press starts the movement; later presses only raise
                                // speed through setSpeed.
                                if (!player.hasStarted)
                                {
                                    player.startMove();
                                }

                                mouseIsDown = true;
                                player.setSpeed();
                            }

                            if (touch.phase == TouchPhase.Ended)
                            {
                                mouseIsDown = false;
                                player.setLastClickTime();
                            }
                        }
                    }
                }
                else
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        gameBase.stopAutoStepBack();

                        if (!player.hasStarted)
                        {
                            player.startMove();
                        }

                        mouseIsDown = true;
                        player.setSpeed();
                    }

                    if (Input.GetMouseButtonUp(0))
                    {
                        mouseIsDown = false;
                        player.setLastClickTime();
                    }
                }

                // Runs every frame outside shooting, pressed or not, so speed decays between
                // presses.
                player.decelerate();
                player.setPosition();
            }

            // player move
            if (player.enableToMove)
            {
                player.move();
            }

            if (rival1.enableToMove)
            {
                rival1.move();
            }

            if (rival2.enableToMove)
            {
                rival2.move();
            }
        }
        else if (!gameBase.gameEnable)
        {
            // With the game disabled, nothing moves and only the camera follows the player.
            player.syncCamera();
        }
    }
}
