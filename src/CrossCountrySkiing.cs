using UnityEngine;

/// <summary>The cross country skiing.</summary>
public class CrossCountrySkiing : MonoBehaviour
{
    /// <summary>The game interface.</summary>
    public GameInterface gameInterface;

    /// <summary>The player's name.</summary>
    public string playerName;

    /// <summary>The goal.</summary>
    public GameObject goal;

    /// <summary>The speed multiplierer.</summary>
    public int speedMultiplierer = 200;

    /// <summary>The finish counter.</summary>
    [HideInInspector]
    public int finishCounter;

    /// <summary>The hinnerk.</summary>
    public OpponentCrossCountrySkiing Hinnerk;

    /// <summary>The hein.</summary>
    public OpponentCrossCountrySkiing Hein;

    /// <summary>The game base.</summary>
    public GameBase gameBase;

    /// <summary>The rotate curve.</summary>
    public AnimationCurve rotateCurve;

    /// <summary>The total time.</summary>
    private float totalTime;

    /// <summary>The particle front.</summary>
    public ParticleSystem particleFront;

    /// <summary>The particle back.</summary>
    public ParticleSystem particleBack;

    /// <summary>The time.</summary>
    private float time = 1.0f;

    /// <summary>The push strength.</summary>
    private float pushStrength;

    /// <summary>The animation fiete.</summary>
    public Spine.Unity.SkeletonAnimation animFiete;

    /// <summary>The start time.</summary>
    private float startTime = 3.0f;

    /// <summary>The goal position.</summary>
    private float goalPos;

    /// <summary>true to started.</summary>
    private bool started = false;

    /// <summary>true to finished.</summary>
    private bool finished = false;

    /// <summary>The end panel fiete.</summary>
    public RectTransform endPanelFiete;

    /// <summary>The end panel hinnerk.</summary>
    public RectTransform endPanelHinnerk;

    /// <summary>The end panel hein.</summary>
    public RectTransform endPanelHein;

    /// <summary>The body.</summary>
    private Rigidbody2D body;

    /// <summary>true to play sound.</summary>
    private bool playSound;

    /// <summary>The cam offset.</summary>
    private Vector3 camOffset;

    /// <summary>Starts this object.</summary>
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        goalPos = goal.transform.position.x;
        animFiete.state.SetAnimation(0, "cross_country_01_idle", false);

        // The camera offset is captured from the scene layout and kept while following.
        camOffset = Camera.main.transform.position - transform.position;
        Camera.main.transform.position = transform.position + camOffset;
    }

    /// <summary>Starts a prepare animation.</summary>
    public void startPrepareAnim()
    {
        LeanTween.delayedCall(gameObject, 0.7f, setGetSet);
        camOffset = Camera.main.transform.position - transform.position;
    }

    /// <summary>Sets a get set.</summary>
    void setGetSet()
    {
        animFiete.state.SetAnimation(0, "cross_country_02_get_set", false);
        Hinnerk.startPrepareAnim();
        Hein.startPrepareAnim();
    }

    /// <summary>Starts a game.</summary>
    public void startGame()
    {
        started = true;
        Hein.started = true;
        Hinnerk.started = true;
    }

    /// <summary>Executes the update action.</summary>
    void Update()
    {
        if (!finished && started)
        {
            time += Time.deltaTime;
            totalTime += Time.deltaTime;
            if (Input.GetMouseButtonDown(0))
            {
                // Taps inside the top-left corner (left 10%, top 15%) are ignored, keeping that
                // area free for interface buttons.
                if (Input.mousePosition.x > Screen.width * 0.1f || Input.mousePosition.y < Screen.height * 0.85f)
                {
                    // Push force grows with the square of the time since the last push, capped at
                    // 1 s: e.g. tapping after 0.5 s gives 0.25 of full force.
                    pushStrength = Mathf.Pow(Mathf.Clamp(time, 0f, 1.0f), 2);
                    body.AddRelativeForce(new Vector2(pushStrength * speedMultiplierer, 0f));
                    reset();
                    animFiete.state.SetAnimation(0, "cross_country_02_ski", false);
                    playSound = true;
                    gameInterface.hideStopLight();
                    gameBase.stopAutoStepBack();
                }
            }

            // The push sound and snow effect fire once per push, 0.2 s into the ski animation.
            if (animFiete.state.GetCurrent(0).TrackTime > 0.2f && playSound) {
                SoundFX.playSound("kanuHit");
                playSound = false;
                particleFront.Play();
                particleBack.Play();
            }

            if (transform.position.x > goalPos)
            {
                finish();
            }
        }
    }

    /// <summary>Executes the fixed update action.</summary>
    private void FixedUpdate()
    {
        if (!finished && started)
        {
            // The camera follows in FixedUpdate so it moves in step with the physics body.
            Camera.main.transform.position = transform.position + camOffset;
        }
    }

    /// <summary>Resets this object.</summary>
    void reset()
    {
        time = 0;
    }

    /// <summary>Finishes this object.</summary>
    void finish()
    {
        finished = true;
        body.drag = 2f;
        int rank = gameBase.finishRace(playerName);

        // finishRace has just added this skier to the running list, so a count of 1 means it
        // finished first.
        if (gameBase.runningInList.Count == 1) {
            animFiete.state.SetAnimation(0, "cross_country_04_win", true);
        } else {
            animFiete.state.SetAnimation(0, "cross_country_03_lose", true);
        }

        gameInterface.fieteTime = Time.time - gameInterface.startTime;
    }
}
