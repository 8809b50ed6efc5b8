using UnityEngine;

/// <summary>The opponent cross country skiing.</summary>
public class OpponentCrossCountrySkiing : MonoBehaviour
{
    /// <summary>The player's name.</summary>
    public string playerName;

    /// <summary>The game base.</summary>
    public GameBase gameBase;

    /// <summary>The main.</summary>
    public CrossCountrySkiing main;

    /// <summary>The time.</summary>
    private float time;

    /// <summary>The offset.</summary>
    private float offset;

    /// <summary>true to started.</summary>
    public bool started = false;

    /// <summary>true to finished.</summary>
    public bool finished = false;

    /// <summary>The goal.</summary>
    public Transform goal;

    /// <summary>The goal position.</summary>
    private float goalPos;

    /// <summary>The end panel.</summary>
    public RectTransform endPanel;

    /// <summary>Total time of the.</summary>
    public float totalTime;

    /// <summary>The body.</summary>
    private Rigidbody2D body;

    /// <summary>The particle front.</summary>
    public ParticleSystem particleFront;

    /// <summary>The particle back.</summary>
    public ParticleSystem particleBack;

    /// <summary>The animation opponent.</summary>
    public Spine.Unity.SkeletonAnimation animOpponent;

    /// <summary>Starts this object.</summary>
    void Start()
    {
        goalPos = goal.position.x;
        body = GetComponent<Rigidbody2D>();
        setOffset();
        // The first push comes only 0.2 to 0.5 s after the start.
        time = offset - Random.Range(0.2f, 0.5f);
        animOpponent.state.SetAnimation(0, "cross_country_01_idle", false);
    }

    /// <summary>Starts a prepare animation.</summary>
    public void startPrepareAnim()
    {
        animOpponent.state.SetAnimation(0, "cross_country_02_get_set", false);
    }

    /// <summary>Executes the update action.</summary>
    void Update()
    {
        if (!finished && started)
        {
            time += Time.deltaTime;
            totalTime += Time.deltaTime;
            if (time >= offset)
            {
                // The wait is capped at 1 and squared as force, like the player: waits of 1 to 1.3
                // s give full force, 0.6 s gives 0.36.
                if (offset > 1)
                    offset = 1;

                offset = Mathf.Pow(offset, 2);

                body.AddRelativeForce(new Vector2(offset * main.speedMultiplierer, 0f));
                reset();
                animOpponent.state.SetAnimation(0, "cross_country_02_ski", false);
            }

            // Unlike the player, this replays the effects every frame after 0.2 s of the
            // animation.
            if (animOpponent.state.GetCurrent(0).TrackTime > 0.2f)
            {
                particleFront.Play();
                particleBack.Play();
            }

            if (transform.position.x > goalPos)
            {
                finish();
            }
        }
    }

    /// <summary>Sets an offset.</summary>
    void setOffset()
    {
        // Each push waits a random 0.6 to 1.3 s, which varies the opponent's pace.
        offset = Random.Range(0.6f, 1.3f);
    }

    /// <summary>Resets this object.</summary>
    void reset()
    {
        time = 0;
        setOffset();
    }

    /// <summary>Finishes this object.</summary>
    void finish()
    {
        body.drag = 2f;
        int rank = gameBase.finishRace(playerName);
        if (gameBase.runningInList.Count == 1) {
            animOpponent.state.SetAnimation(0, "cross_country_04_win", true);
        } else {
            animOpponent.state.SetAnimation(0, "cross_country_03_lose", true);
        }
        finished = true;
    }
}
