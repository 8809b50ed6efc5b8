/*
 * Drives a slalom run. prepare resets the flags and the player, startGame enables input, and
 * onUpdate turns presses into a start and into steering each frame it is called. The first press
 * while the player is in the prepare or reset state starts the run and sets isMoving. From then on
 * player.move is told every frame whether a press is held. setFinish stops input and reports the
 * three times to the game base.
 */
using UnityEngine;

public class SkiSlalom : MonoBehaviour
{
    public GameBase gameBase;

    public GameInterface gameInterface;

    public SkiSlalomPlayer player;
    
    public bool finished;
    
    public bool isMoving;

    public bool gameStarted;

    private bool touchBegan;

    private Vector3 lastTouchPos;

    private float startTouchTime;

    private string swipDirection;


    public void prepare()
    {
        finished = false;
        isMoving = false;
        gameStarted = false;
        touchBegan = false;

        gameInterface.prepare();
        player.prepare();
    }

    public void startGame()
    {
        gameStarted = true;
        gameInterface.startGame();
    }

    public void stopGame()
    {
        gameInterface.reset();
        // The replay runs as a chain: the screen closes, the player resets, the screen opens half
        // a second later, and once it is open the scene is prepared and moved to its start
        // position a second later.
        Pinhole.close(prepareReplay);
    }

	public void prepareReplay()
	{
        player.setState(SkiSlalomPlayer.State.reset);
        player.prepareRetry();
        LeanTween.delayedCall(gameObject, 0.5f, openScene);
	}

    private void openScene()
    {
        Pinhole.open(onOpenScene);
    }

    private void onOpenScene()
    {
        gameBase.prepareScene();
        LeanTween.delayedCall(gameObject, 1.0f, gameBase.setToPreparePosition);
    }

	public void onUpdate()
    {
        if (gameStarted)
        {
            if (!Application.isMobilePlatform)
            {
                // A right-button press also counts as a press, and releasing either button ends
                // it.
                if (Input.GetMouseButtonDown(1))
                {
                    onTouchBegan(Input.mousePosition);
                }

                if (Input.GetMouseButtonDown(0))
                {
                    onTouchBegan(Input.mousePosition);
                }
                else if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                {
                    // A release is passed on only while a press is active, so a release without a
                    // matching press is ignored.
                    if (touchBegan)
                        onTouchRelease(Input.mousePosition);
                }

                if (touchBegan)
                    onTouchMoved(Input.mousePosition);
            }
            else
            {
                OnScreenTouch();
            }
        
            // Once set, isMoving is cleared only by prepare, so steering continues between
            // presses.
            if (isMoving)
                player.move(touchBegan);
        }
    }

    void OnScreenTouch()
    {
        if (Input.touchCount <= 0)
            return;

        Touch touch = Input.GetTouch(0);

        if (touch.phase == TouchPhase.Began)
        {
            onTouchBegan(touch.position);
        }
        else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
        {
            onTouchMoved(touch.position);
        }
        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            onTouchRelease(touch.position);
        }
    }

    private void onTouchBegan(Vector3 screenTouchPosition)
    {
        player.setMouseOffset();

        touchBegan = true;

        // During a run a press only records its position and time. In the prepare or reset state
        // it starts the run instead and stops the game base's automatic step back.
        if (player.state != SkiSlalomPlayer.State.prepare && player.state != SkiSlalomPlayer.State.reset)
        {
            lastTouchPos = screenTouchPosition;
            startTouchTime = Time.time;
        }
        else if (player.state == SkiSlalomPlayer.State.prepare || player.state == SkiSlalomPlayer.State.reset)
        {
            player.setState(SkiSlalomPlayer.State.start);
            isMoving = true;
            gameBase.stopAutoStepBack();
         }
    }

	private void onTouchMoved(Vector3 screenTouchPosition)
    {
    }

	private void onTouchRelease(Vector3 screenTouchPosition)
	{
        touchBegan = false;
        player.setTouchEnd();
    }

    public void setFinish()
    {
        finished = true;
        gameStarted = false;

        gameBase.setRaceResult("SkiSlalom", 2.0f, gameInterface.fieteTime, gameInterface.heinTime, gameInterface.hinnerkTime);

        SoundFX.playSound("targetApplaus", "SFX");
    }
}
