/*
 * Runs a three-player curling round of four throws. prepare scatters one stone each for hinnerk
 * and hein near the target, and 2 s later setCurrentCurle seats currentPlayer on its stone at the
 * start point. Other players aim and throw automatically. fiete aims by dragging, with rotateShot
 * running each frame while the pointer is down, and throws on release inside the allowed sector.
 * Each stone calls prepareNextShot when it stops, which passes the turn fiete → hein → hinnerk →
 * fiete. After the fourth stop it freezes every stone, ranks them by distance to the target and
 * reports players to gameBase nearest first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Curling : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public GameBase gameBase;

    public List<string> runningInList = new List<string>();

    public CurlingIndicator indicator;

    public Transform shotHolder;

    public Transform button;

    public List<Curle> fieteCurles;

    public List<Curle> hinnerkCurles;

    public List<Curle> heinCurles;

    public List<Curle> allCurles;

    public CurlingPlayer fiete;
    public CurlingPlayer hinnerk;
    public CurlingPlayer hein;

    public CurlingPlayer currentPlayer;

    public Transform target;

    private Curle curle;

    private bool pointerIsDown = false;

    private float distance;
    private float result;

    private Vector3 startPos;

    public List<float> positions = new List<float>();

    private float scaleFactor;

    private int shotCount;

    bool setToPosition = false;

    bool throwAway = false;

    bool shotEanble = true;
    bool resultEnable = true;

    public Transform fieteMarker;
    public Transform heinMarker;
    public Transform hinnerkMarker;

    private int roundCount;

    Vector2 force;

    Vector3 startTouchPos;

    List<float> distances;

    // Use this for initialization
    void Awake () {
        startPos = shotHolder.transform.position;
        // Scales pixel drags to a 1536-pixel-high reference. On a 768-pixel screen this gives 2,
        // so a 100 px drag counts as 200.
        scaleFactor = 1536f / Screen.height;
    }
	
	// Update is called once per frame
	void Update () {
		if(pointerIsDown)
        {
            rotateShot();
        }
	}

    public void prepare()
    {
        currentPlayer = fiete;

        roundCount = 1;

        currentPlayer.setState(CurlingPlayer.State.standing);
        hinnerk.setState(CurlingPlayer.State.waiting);
        hein.setState(CurlingPlayer.State.waiting);

        // These [0] stones are only placed, never thrown, because setCurrentCurle hands hein and
        // hinnerk their [1] stones. The offset is -4.1..1.5 in x and ±4.5 in y around the target.
        Curle curle = hinnerkCurles[0];
        Vector3 randomPos = target.transform.position;
        randomPos.x = target.transform.position.x + Random.Range(-4.1f, 1.5f);
        randomPos.y = target.transform.position.y + Random.Range(-4.5f, 4.5f);
        curle.transform.position = randomPos;

        curle = heinCurles[0];
        randomPos = target.transform.position;
        randomPos.x = target.transform.position.x + Random.Range(-4.1f, 1.5f);
        randomPos.y = target.transform.position.y + Random.Range(-4.5f, 4.5f);
        curle.transform.position = randomPos;

        // No stone is assigned before this delayed call, so OnPointerDown ignores presses until
        // then.
        LeanTween.delayedCall(gameObject, 2f, setCurrentCurle);
    }

    void setCurrentCurle()
    {
        if (currentPlayer == hein)
        {
            curle = heinCurles[1];
        }else if(currentPlayer == hinnerk)
        {
            curle = hinnerkCurles[1];
        }else if(currentPlayer == fiete)
        {
            // fiete throws twice. roundCount is 1 on the first throw and is set to 2 by
            // prepareNextShot, which selects the second stone.
            if (roundCount == 1)
            {
                curle = fieteCurles[0];
            }
            else
            {
                curle = fieteCurles[1];
            }
        }

        curle.transform.localPosition = startPos;

        currentPlayer.setState(CurlingPlayer.State.sitting);
        // Parenting the player to the stone makes the figure ride along. resetPlayer moves it back
        // to the stone's parent 0.7 s after the throw.
        currentPlayer.transform.SetParent(curle.transform);
        currentPlayer.transform.localPosition = new Vector3(0, 0, 0);

        // Only fiete is steered by the pointer. Every other turn aims and throws by itself.
        if(currentPlayer != fiete)
        {
            setAutoShot();
        }
    }

    void setAutoShot()
    {
        // The stone eases to a random angle within ±12.1° over 1.5 s, then throws with a pseudo
        // drag of 80.1–380.1 px.
        float rotationZ = Random.Range(-12.1f, 12.1f);

        LeanTween.rotateZ(curle.gameObject, rotationZ, 1.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=>
        {
            distance = Random.Range(80.1f, 380.1f);
            startShot();
        });
    }

    void resetPlayer()
    {
        currentPlayer.transform.SetParent(curle.transform.parent);
    }
    
    void startShot()
    {
        // Example: a 400 px drag on a 768 px screen gives 800, which is clamped to 650, so the
        // force is (325, 0).
        float distanceResult = distance * scaleFactor;

        if(distanceResult > 650f)
        {
            distanceResult = 650f;
        }
        // The force lies along local x. Curle applies it with AddRelativeForce, so it points along
        // the aimed rotation.
        force = new Vector2(distanceResult * 0.5f, 0);
        setShot();
    }

    void setShot()
    {
        resultEnable = true;
        curle.startShot(force);
        SoundFX.playSound("throw", "SFX");
        // At 0.7 s the player leaves the stone, and at 1.7 s it is shown standing again.
        LeanTween.delayedCall(gameObject, 1.7f, standUp);
        LeanTween.delayedCall(gameObject, 0.7f, resetPlayer);
    }

    void standUp()
    {
        currentPlayer.setState(CurlingPlayer.State.standing);
    }

    void rotateShot()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(indicator.transform.position);

        // The vector runs from the current pointer back to the press point, so the stone aims
        // opposite to the drag, like a slingshot.
        Vector3 diff = (startTouchPos - Input.mousePosition);
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

        Quaternion aimRotation = Quaternion.Euler(0, 0, angle);
        curle.setRotation(aimRotation);
        currentPlayer.setRotation(aimRotation);

        distance = Vector3.Distance(Input.mousePosition, startTouchPos);

        indicator.setIndicator(aimRotation, (distance * scaleFactor)/2);

        // Atan2 gives -180..180, so the shifted value lands in 0..360. The value exceeds 214 only
        // when the aim angle lies between -56° and 90°. Example: dragging straight left aims at
        // 0°, which shifts to 270, and the throw is armed. Dragging straight down aims at 90°,
        // which shifts to 0, and the throw is not armed.
        float shiftedAngle = angle - 90f;

        if(shiftedAngle < 0)
        {
            shiftedAngle = shiftedAngle + 360f;
        }

        if (shiftedAngle < 365f && shiftedAngle > 214f)
        {
            // setToPosition makes the show and hide calls fire only when the aim crosses the
            // sector edge, not on every frame.
            if (!setToPosition)
            {
                setToPosition = true;
                indicator.showIndicator();
                throwAway = true;
            }
            
        }
        else
        {
            if(setToPosition)
            {
                setToPosition = false;
                indicator.hideIndicator();
                throwAway = false;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (shotEanble)
        {
            // curle stays null until setCurrentCurle first runs.
            if (curle)
            {
                pointerIsDown = true;
                startTouchPos = Input.mousePosition;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (shotEanble)
        {
            pointerIsDown = false;
            // Input is locked while a shot runs. A release outside the sector unlocks it at once
            // so the player can aim again.
            shotEanble = false;

            if (throwAway)
            {
                startShot();
                indicator.gameObject.SetActive(false);
                setToPosition = false;
                throwAway = false;
            }
            else
            {
                shotEanble = true;
            }
            
        }
    }

    void resetShot()
    {
        setCurrentCurle();
        shotEanble = true;
        setToPosition = false;

    }

    public void prepareNextShot()
    {
        // The counter counts stopped stones. Stops 1–3 start the next turn, and the fourth ends
        // the round.
        shotCount++;
        if (shotCount < 4)
        {
            if (currentPlayer == fiete)
            {
                roundCount = 2;
                currentPlayer = hein;
                currentPlayer.setState(CurlingPlayer.State.standing);
                fiete.setState(CurlingPlayer.State.waiting);
                hinnerk.setState(CurlingPlayer.State.waiting);
            }
            else if (currentPlayer == hein)
            {
                currentPlayer = hinnerk;
                currentPlayer.setState(CurlingPlayer.State.standing);
                fiete.setState(CurlingPlayer.State.waiting);
                hein.setState(CurlingPlayer.State.waiting);
            }
            else if (currentPlayer == hinnerk)
            {
                // Input is unlocked only when the turn returns to fiete, so automatic turns cannot
                // be disturbed by presses.
                shotEanble = true;
                currentPlayer = fiete;
                currentPlayer.setState(CurlingPlayer.State.standing);
                hinnerk.setState(CurlingPlayer.State.waiting);
                hein.setState(CurlingPlayer.State.waiting);
            }
            
            setCurrentCurle();
        }
        else
        {
            SoundFX.playSound("finalApplaus", "SFX");
            // finish
            distances = new List<float>();
            // Stones are frozen first so that their positions cannot change between this pass and
            // the matching pass below.
            foreach (Curle curle in allCurles)
            {
                curle.freeze();
                float distance = Vector3.Distance(curle.transform.position, target.position);
                distances.Add(distance);
            }

            // Ascending order, so the nearest stone is handled first.
            distances.Sort();

            bool markerSet = false;
            foreach(float distance in distances)
            {
                foreach (Curle curle in allCurles)
                {
                    float stoneDistance = Vector3.Distance(curle.transform.position, target.position);

                    // Exact float equality holds because each distance is recomputed from the same
                    // frozen positions. If two stones tie, each of them matches both equal
                    // entries.
                    if(distance.Equals(stoneDistance))
                    {
                        if(!gameBase.runningInList.Contains(curle.playerName))
                        {
                            // Only the first qualifying stone, the nearest one whose player is not
                            // yet in gameBase.runningInList, gets a marker.
                            if (!markerSet)
                            {
                                markerSet = true;
                                if (curle.playerName == "Fiete")
                                {
                                    fieteMarker.position = curle.transform.position;
                                    fieteMarker.gameObject.SetActive(true);
                                }

                                if (curle.playerName == "Hein")
                                {
                                    heinMarker.position = curle.transform.position;
                                    heinMarker.gameObject.SetActive(true);
                                }

                                if (curle.playerName == "Hinnerk")
                                {
                                    hinnerkMarker.position = curle.transform.position;
                                    hinnerkMarker.gameObject.SetActive(true);
                                }
                            }
                            // Players are reported in order of their stones' nearness to the
                            // target.
                            gameBase.finishRace(curle.playerName);
                        }

                    }
                }
            }
        }
    }
}
