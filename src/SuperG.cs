/*
 * Runs a downhill race in which the player keeps its z position while the piste transform slides
 * toward negative z. Segments 400 units long are spawned ahead and destroyed behind, so at most
 * two are alive, and a final segment comes after maxParts random ones. prepare resets the race and
 * lays the first two segments. A first tap starts the player, and the player's start state calls
 * startDrive to set the piste moving. onUpdate, called from outside each frame, accelerates or
 * slows the piste, spawns segments and reads mouse or touch swipes that move the player among
 * three lanes. Trigger events from the player lead to jumps, crashes with penalty points and
 * finally stopGame, which records the result and brakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperG : MonoBehaviour
{
    public enum Track
    {
        left,
        center,
        right
    }

    public GameBase gameBase;
    public GameInterface gameInterface;
    public Transform piste;
    public Transform horizon;
    public Transform ground;
    /// <summary>
    /// Moved to x = 2000 at Start, away from the piste at x = 0.
    /// </summary>
    public Transform partPrefaps;

    public SuperGPlayer player;

    public float speed;
    public List<GameObject> parts;
    public GameObject startPart;
    public GameObject lastPart;
    public GameObject finalPart;

    public Track track;

    private bool isMoving;
    private bool startFinish;
    private bool slowDown;
    public bool finished;

    /// <summary>
    /// Units per frame. prepare divides both this and acceleration by 2.5, giving 2 and 0.04 on the
    /// first call, so top speed is reached after 50 frames.
    /// </summary>
    private float maxSpeed = 5;
    private float acceleration = 0.1f;

    public bool gameStarted;
    private bool touchBegan;

    private int lastPartID;
    private int currentPartID;
    private SuperGPiste frontPart;
    private SuperGPiste backPart;

    /// <summary>
    /// Count of random segments before the final segment is spawned.
    /// </summary>
    private int maxParts = 10;
    /// <summary>
    /// Local z of the newest segment; grows by partLength with each spawn.
    /// </summary>
    private float nextPartPos;
    private int partCount;
    /// <summary>
    /// Extra distance past nextPartPos the piste must travel before the next spawn.
    /// </summary>
    private float startOffset = 35;
    private float partLength = 400;

    private Vector3 cameraOffset;
    private bool hasLoose = true;

    private Vector3 defaultCameraPosition;
    private Vector3 defaultCameraRotation;
    private Vector3 lastTouchPos;
    private float startTouchTime;
    /// <summary>
    /// Holds "none", "left" or "right"; reset to "none" on each touch start.
    /// </summary>
    private string swipDirection;
    /// <summary>
    /// Set once a lane change is made, which limits each touch to one lane step.
    /// </summary>
    private bool changedTrack;


    void Start()
    {
        partPrefaps.position = new Vector3(2000, 0, 0);
    }

    public void showResultPanel()
    {
    }

    public void prepare()
    {
        RenderSettings.fog = true;

        // set camera position
        Camera.main.fieldOfView = 54;

        Camera.main.transform.eulerAngles = new Vector3(16, 0, 0);
        Vector3 cameraPos = Camera.main.transform.position;
        cameraPos.y = 10;
        Camera.main.transform.position = cameraPos;

        cameraOffset = player.transform.position - Camera.main.transform.position;
        // Stored so landing can tween the camera back to this height and tilt.
        defaultCameraPosition = Camera.main.transform.position;
        defaultCameraRotation = Camera.main.transform.eulerAngles;

        // stop movement
        isMoving = false;
        startFinish = false;
        slowDown = false;
        hasLoose = true;
        gameStarted = false;
        track = Track.center;

        speed = 0;
        // -1 matches no index, so the first draw in setNextID is always accepted.
        lastPartID = -1;

        nextPartPos = 0;
        partCount = 0;

        // define velocity
        maxSpeed = maxSpeed / 2.5f;
        acceleration = acceleration / 2.5f;

        // add player
        player.setState(SuperGPlayer.State.prepare);

        // add first piste part
        setNextID();
        // The first piece is always parts[1] with its jump hidden, so the race never opens with a
        // jump; its index is recorded so the next draw avoids it. parts needs at least two entries.
        GameObject firstPart = GameObject.Instantiate(parts[1]);
        lastPartID = 1;
        firstPart.transform.SetParent(piste);
        firstPart.transform.localPosition = new Vector3(0, 0, nextPartPos);
        frontPart = firstPart.GetComponent<SuperGPiste>();
        frontPart.hideJump();

        // add second piste part
        nextPartPos = partLength;
        // Redraws until the index differs from 1, so the second segment is never the same prefab
        // as the first.
        setNextID();

        GameObject newPart = GameObject.Instantiate(parts[currentPartID]);
        newPart.transform.SetParent(piste);
        newPart.transform.localPosition = new Vector3(0, 0, nextPartPos);
        backPart = newPart.GetComponent<SuperGPiste>();

        gameInterface.prepare();
    }

    public void startDrive()
    {
        isMoving = true;
    }




    private void setNextID()
    {
        // Random.Range with ints excludes the upper bound, giving a valid index; a repeat of the
        // last index is drawn again, so two neighbouring segments never share a prefab.
        int nextID = Random.Range(0, parts.Count);
        if (nextID != lastPartID)
        {
            currentPartID = nextID;
            lastPartID = currentPartID;
        }
        else
        {
            setNextID();
        }
    }

    public void startGame()
    {
        gameStarted = true;
        gameInterface.startGame();
    }

    void addNewPart()
    {
        // Counts calls: calls 1 to 9 spawn random segments, call 10 spawns finalPart, and call 11
        // spawns nothing, leaving frontPart and backPart both pointing at the final segment.
        partCount++;

        nextPartPos += partLength;

        // The segment just passed is destroyed and the one ahead becomes frontPart, keeping a
        // window of two.
        GameObject.Destroy(frontPart.gameObject);

        frontPart = backPart;

        if (partCount < maxParts + 1)
        {
            if (partCount < maxParts)
            {
                setNextID();

                GameObject newPart = GameObject.Instantiate(parts[currentPartID]);
                newPart.transform.SetParent(piste);
                newPart.transform.localPosition = new Vector3(0, 0, nextPartPos);
                backPart = newPart.GetComponent<SuperGPiste>();
            }
            else
            {
                // Instantiate last part

                GameObject newPart = GameObject.Instantiate(finalPart);
                newPart.transform.SetParent(piste);
                newPart.transform.localPosition = new Vector3(0, 0, nextPartPos);
                backPart = newPart.GetComponent<SuperGPiste>();
            }
        }
    }

    public void startDeccelerate()
    {
        setCameraToFinalPosition();
        player.setState(SuperGPlayer.State.deccalerate);
    }

    void setCameraToFinalPosition()
    {
        float decoDuration = 3;

        // Lowers the camera to y 4.5 and tilts it to 6 degrees over 4 seconds for the finish.
        setCameraPosition(4, 4.5f, 6, LeanTweenType.easeInOutCubic);

        frontPart.resetDecoRotation(decoDuration);
        backPart.resetDecoRotation(decoDuration);

    }

    void setCameraPosition(float duration, float yPos, float xRota, LeanTweenType tweenType)
    {
        // Height and tilt run as two separate tweens that each rewrite a single component, so the
        // other axes, such as x during a lane change, are left alone.
        LeanTween.value(this.gameObject, Camera.main.transform.position.y, yPos, duration).setEase(tweenType).setOnUpdate(val =>
        {
            Vector3 pos = Camera.main.transform.position;
            pos.y = val;
            Camera.main.transform.position = pos;
        });

        LeanTween.value(this.gameObject, Camera.main.transform.eulerAngles.x, xRota, duration).setEase(tweenType).setOnUpdate(val =>
        {
            Vector3 rota = Camera.main.transform.eulerAngles;
            rota.x = val;
            Camera.main.transform.eulerAngles = rota;
        });
    }

    public void startJump()
    {
        // Raises the camera to 6.5 in a quarter second to follow the jump.
        setCameraPosition(0.25f, 6.5f, 6, LeanTweenType.easeOutCubic);
    }

    public void landing()
    {
        // easeOutBack overshoots slightly before settling on the stored defaults, giving the
        // landing a bounce.
        setCameraPosition(0.25f, defaultCameraPosition.y, defaultCameraRotation.x, LeanTweenType.easeOutBack);
    }

    public void setTrackEvent(SuperGTrackAsset asset)
    {
        // Hitting an obstacle mid-jump first ends the jump so the camera returns, then applies the
        // crash. Booster assets pass through without effect here.
        if (asset.state == SuperGTrackAsset.State.obstacle)
        {
            if(player.state == SuperGPlayer.State.jump)
            {
                // set landing anim
                player.setState(SuperGPlayer.State.drive);
                landing();
            }

            setCrash();

        }
        else if (asset.state == SuperGTrackAsset.State.jump)
        {
            // set player jump state
            player.setState(SuperGPlayer.State.jump);
        }
    }

    void setCrash()
    {
        // player set crash
        player.setCrash();

        // The penalty goes through gameBase's interface, not the gameInterface field.
        gameBase.gameInterface.addPenaltyPoint();
    }

    public void onUpdate()
    {
        if (isMoving)
        {
            Vector3 pos = piste.transform.position;

            // Accelerates by acceleration per frame and clamps to maxSpeed. With 0.04 and 2, speed
            // goes 0.04, 0.08, … 2.0.
            if (!slowDown)
            {
                if (speed + acceleration <= maxSpeed)
                    speed += acceleration;
                else
                    speed = maxSpeed;

                pos.z -= speed;
            }
            else
            {
                // Both sound calls run on every frame of the slowdown.
                SoundFX.playSingleSound("deccelerate");
                SoundFX.stopSound("drivingLoop", "SFX");

                // Brakes at twice the acceleration, 0.08 per frame, so from 2 it stops after 25
                // frames. isMoving then goes false and the piste stops updating.
                if (speed - acceleration * 2 >= 0)
                {
                    speed -= acceleration * 2;
                }
                else
                {
                    speed = 0;
                    isMoving = false;
                }

                pos.z -= speed;
            }


            piste.transform.position = pos;

            if (startFinish == false && partCount <= maxParts)
            {
                // piste z is negative, so the absolute value is the distance travelled. With
                // nextPartPos at 400, the first spawn happens near 435; nextPartPos then becomes
                // 800 and the next spawn happens near 835.
                if (Mathf.Abs(piste.position.z - speed) >= nextPartPos + startOffset)
                {
                    addNewPart();
                }
            }
        }

        if (gameStarted)
        {
            // Either mouse button starts a touch and either release ends it. While held,
            // onTouchMoved runs every frame like a touch drag.
            if (!Application.isMobilePlatform)
            {
                if (Input.GetMouseButtonDown(1))
                {
                    onTouchBegan(Input.mousePosition);
                }

                if (Input.GetMouseButtonDown(0))
                {
                    onTouchBegan(Input.mousePosition);
                }
                else if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                {
                    if (touchBegan)
                    {
                        onTouchRelease(Input.mousePosition);
                    }
                }

                if (touchBegan)
                {
                    onTouchMoved(Input.mousePosition);
                }
            }
            else
            {
                // On mobile only the first touch is read.
                OnScreenTouch();
            }
        }
    }

    void OnScreenTouch()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                onTouchBegan(touch.position);
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                onTouchMoved(touch.position);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                onTouchRelease(touch.position);
            }
        }
    }

    void onTouchBegan(Vector3 screenTouchPosition)
    {
        // Before the race a tap starts it instead of beginning a swipe, and tweens the camera to
        // the same height and tilt that prepare set.
        if (player.state != SuperGPlayer.State.prepare && player.state != SuperGPlayer.State.waiting)
        {
            touchBegan = true;
            changedTrack = false;
            swipDirection = "none";

            lastTouchPos = screenTouchPosition;
            startTouchTime = Time.time;
        }
        else if (player.state == SuperGPlayer.State.prepare || player.state == SuperGPlayer.State.waiting)
        {
            // startPlay
            player.setState(SuperGPlayer.State.start);

            gameBase.stopAutoStepBack();

            // Height waits 0.5 s, then eases over 2.5 s; the tilt starts at once and takes 2.3 s.
            LeanTween.moveY(Camera.main.gameObject, 10, 2.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
            LeanTween.rotateX(Camera.main.gameObject, 16, 2.3f).setEase(LeanTweenType.easeOutCubic);

        }
    }

    void onTouchMoved(Vector3 screenTouchPosition)
    {
        if (!changedTrack)
        {
            if (player.state == SuperGPlayer.State.drive || player.state == SuperGPlayer.State.jump)
            {
                // lastTouchPos is updated on every call, so the 20-pixel threshold applies to
                // movement between two samples, not to the total drag; a slow drag may never
                // trigger.
                if (Mathf.Abs(screenTouchPosition.x - lastTouchPos.x) > 20)
                {
                    if (screenTouchPosition.x - lastTouchPos.x < 0)
                    {
                        swipDirection = "left";
                        // The swipe is applied as soon as the threshold is passed, not on release.
                        setSwipe();
                    }
                    else if (screenTouchPosition.x - lastTouchPos.x > 0)
                    {
                        swipDirection = "right";
                        setSwipe();
                    }
                    else if ((screenTouchPosition.x - lastTouchPos.x) == 0)
                    {
                        swipDirection = "none";
                    }
                }
            }
        }

        lastTouchPos = screenTouchPosition;
    }

    void onTouchRelease(Vector3 screenTouchPosition)
    {
        touchBegan = false;
        // Release applies the stored direction again; if a lane changed during the drag,
        // changedTrack blocks a second step, and if the drag never passed the threshold,
        // swipDirection is still "none" and nothing happens.
        setSwipe();
    }

    void setSwipe()
    {
        if (!changedTrack)
        {
            if (swipDirection == "left")
            {
                // Lanes stop at the edges: a left swipe on the left lane, or a right swipe on the
                // right lane, does nothing.
                if (track == Track.center || track == Track.right)
                {
                    if (track == Track.center)
                    {
                        track = Track.left;
                    }
                    else if (track == Track.right)
                    {
                        track = Track.center;
                    }

                    changeTrack();
                }
            }
            else if (swipDirection == "right")
            {
                if (track == Track.center || track == Track.left)
                {
                    if (track == Track.center)
                    {
                        track = Track.right;
                    }
                    else if (track == Track.left)
                    {
                        track = Track.center;
                    }

                    changeTrack();
                }
            }
        }
    }

    void changeTrack()
    {
        // Cancelling the player's tweens stops a lane tween still running; it also cancels delayed
        // calls the player scheduled on its own object, such as a pending land or resetDriveAnim,
        // and player.changeTrack then schedules a new resetDriveAnim.
        LeanTween.cancel(player.gameObject);

        float laneX = 0;

        if (track == Track.left)
        {
            // The three lanes sit at x = -10, 0 and 10.
            laneX = -10;
        }
        else if (track == Track.right)
        {
            laneX = 10;
        }

        // changedTrack is set only when the target differs from the current x.
        if (laneX != player.transform.position.x)
        {
            changedTrack = true;
        }


        string dir = "left";
        // Direction comes from target x against current x; equal values leave "left".
        if(laneX > player.transform.position.x)
        {
            dir = "right";
        }
        player.changeTrack(dir);

        LeanTween.value(player.gameObject, player.transform.position.x, laneX, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(val =>
        {
            Vector3 position = player.transform.position;
            Vector3 cameraPos = Camera.main.transform.position;
            // The camera's x is set to the same value, so the camera tracks the player sideways.
            position.x = cameraPos.x = val;
            player.transform.position = position;
            Camera.main.transform.position = cameraPos;
        }).setOnComplete(() =>
        {
            player.showTrail();
        });


    }

    public void stopGame()
    {
        gameInterface.stopStopWatch();

        player.setState(SuperGPlayer.State.stop);

        setResult();
        // The result is recorded before braking starts; onUpdate then takes the slowdown branch.
        slowDown = true;
    }

    public void setResult()
    {
        gameBase.setRaceResult("SuperG", 1.5f, gameInterface.fieteTime, gameInterface.heinTime, gameInterface.hinnerkTime);
        SoundFX.playSound("targetApplaus", "SFX");
    }
}
