/*
 * Drives the heads-up display for several winter mini-games: pre-start setup, stop light and
 * stopwatch, result panels that slide in, finishing positions, ice hockey scores and medals from a
 * points total. Start records where the panels sit in the scene layout. prepare then sets up the
 * chosen game type, often with random times or distances for Hinnerk and Hein. startGame sets the
 * clock baseline that setStopWatch, setTime and getSplitTime measure from, until stopStopWatch
 * freezes the clock. setResult or setPosition ranks the players, and reset hides everything and
 * puts the layout back. All methods share the per-player distance, time, position, points and lap
 * fields, and every formatted time goes through convertTimeToString.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One component serves every game type, so most methods branch on gameType or on the player name
/// strings "Fiete", "Hein" and "Hinnerk"; any other name matches no branch.
/// </summary>
public class GameInterface : MonoBehaviour
{
    /// <summary>
    /// Chooses which branches run in prepare, startGame, addPenaltyPoint and setResult.
    /// </summary>
    public enum GameType
    {
        skijumping,
        luge,
        race,
        points,
        biathlon,
        superG,
        iceHockey,
        slalom,
        shorttrack
    }; 

    [HideInInspector]
    public int hinnerkDistance, fieteDistance, heinDistance;

    [HideInInspector]
    public float hinnerkTime, fieteTime, heinTime, startTime;

    /// <summary>
    /// Positions are 0-based (0 is first) when setResult fills them, but 1-based when setPosition,
    /// setPoints or prepare set them; the label code adds 1 only in setResult.
    /// </summary>
    [HideInInspector]
    public int hinnerkPosition, fietePosition, heinPosition;

    [HideInInspector]
    public int hinnerkPoints, fietePoints, heinPoints;

    [HideInInspector]
    public int hinnerkLaps, fieteLaps, heinLaps;

    /// <summary>
    /// Read only by hideStopLight.
    /// </summary>
    public bool hasStopLight = true;

    public GameType gameType;

    public GameBase gameBase;
    public StopLight stopLight;
    public StopWatch stopWatch;
    public Text stopWatchLabel;
    public List<PointResultPanel> resultPanels;

    public RectTransform panelHinnerkPredefined, panelHeinPredefined;
    public Text predefinedHinnerkResultLabel, predefinedHeinResultLabel;

    /// <summary>
    /// Start overwrites this with the predefined panel's scene position, and reset moves the panel
    /// back there after prepare has slid it in.
    /// </summary>
    public Vector2 panelHinnerkPredefinedPos;
    public Vector2 panelHeinPredefinedPos;
    public RectTransform panelHinnerk, panelFiete, panelHein;
    public Text resultHinnerkLabel, resultFieteLabel, resultHeinLabel;
    public Text positionHinnerkLabel, positionFieteLabel, positionHeinLabel;

    // meterstatus skiflying
    public RectTransform meterStatus;
    public Text meterStatusLabel;

    // remaining time shorttrack
    public RectTransform remainingTimePanel;
    public Text remainingTimeLabel;

    public Text fieteLap, heinLap, hinnerkLap;
    public RectTransform lapPanelHinnerk, lapPanelFiete, lapPanelHein;

    public bool startStopWatch = false;

    public BiathlonResultPanel biathlonPanelHinnerk, biathlonPanelFiete, biathlonPanelHein;
    public GameObject splitTimePanel;
    public GameObject dispersionPatterns;

    /// <summary>
    /// Penalties count as seconds added to the stopwatch: 1 per call in luge and slalom, 60 in
    /// superG. prepare sets them back to 0.
    /// </summary>
    int penaltyPoints = 0;

    float defaultXPos;
    /// <summary>
    /// Time of the last stopwatch label refresh, used to throttle setStopWatch.
    /// </summary>
    float updateTime;

    /// <summary>
    /// Once stopStopWatch sets this, setStopWatch changes neither the label nor fieteTime until
    /// prepare clears it.
    /// </summary>
    bool finishGame = false;

    // gehört eigentlich auf biathlon-Manager
    [HideInInspector]
    public int fieteSuccess, heinSuccess, hinnerkSuccess;

    /// <summary>
    /// Filled in the order Hein, Fiete, Hinnerk, and only with panels that are assigned, so a
    /// missing panel shifts the later entries down one index.
    /// </summary>
    List<Vector2> panelPositions;

    /// <summary>
    /// Lap panels start hidden; prepare shows them only for shorttrack.
    /// </summary>
    void Awake()
    {
        // shorttrack
        if(lapPanelFiete)
            lapPanelFiete.gameObject.SetActive(false);
        if (lapPanelHinnerk)
            lapPanelHinnerk.gameObject.SetActive(false);
        if (lapPanelHein)
            lapPanelHein.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Captures the panels' scene positions so setPosition and reset can return to them after
	/// tweens have moved the panels.
	/// </summary>
	void Start () 
    {
        if (panelHinnerk)
            defaultXPos = panelHinnerk.anchoredPosition.x;

        panelPositions = new List<Vector2>();
        if (panelHein)
            panelPositions.Add(panelHein.anchoredPosition);
        if (panelFiete)
            panelPositions.Add(panelFiete.anchoredPosition);
        if (panelHinnerk)
            panelPositions.Add(panelHinnerk.anchoredPosition);

        if (panelHinnerkPredefined)
            panelHinnerkPredefinedPos = panelHinnerkPredefined.anchoredPosition;
        if (panelHeinPredefined)
            panelHeinPredefinedPos = panelHeinPredefined.anchoredPosition;
    }

    /// <summary>
    /// Clears the finish flag, the stopwatch flag and the penalties, then sets up the selected game
    /// type. Several branches dereference panels and the stop light without null checks, so those
    /// references must be assigned for that game type.
    /// </summary>
    public void prepare()
    {
        finishGame = false;
        startStopWatch = false;
        penaltyPoints = 0;

        if(gameType == GameType.points)
            stopLight.fade(true, 0.6f);

        // Ice hockey zeroes all scores, puts Fiete third and slides the Hinnerk and Fiete panels
        // in to x 0, Fiete's first.
        if (gameType == GameType.iceHockey)
        {
            fietePoints = 0;
            hinnerkPoints = 0;
            heinPoints = 0;
            fietePosition = 3;
            LeanTween.value(panelHinnerk.gameObject, panelHinnerk.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(1.3f).setOnUpdate((float val) => 
            {
                panelHinnerk.anchoredPosition = new Vector2(val, panelHinnerk.anchoredPosition.y);
            });

            LeanTween.value(panelFiete.gameObject, panelFiete.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(1.0f).setOnUpdate((float val) => 
            {
                panelFiete.anchoredPosition = new Vector2(val, panelFiete.anchoredPosition.y);
            });
        }

        if (gameType == GameType.skijumping)
        {
            // The int Range upper bound is exclusive, so Hinnerk lands in 100..191 m and Hein in
            // 120..191 m.
            hinnerkDistance = UnityEngine.Random.Range(100, 192);
            heinDistance = UnityEngine.Random.Range(120, 192);

            // Removes a tie: if both drew 150, Hein gets 147.
            if (heinDistance == hinnerkDistance)
                heinDistance -= 3;

            resultHinnerkLabel.text = hinnerkDistance + " m";
            resultHeinLabel.text = heinDistance + " m";

            stopLight.fade(true, 0.6f);
        }

        if (gameType == GameType.shorttrack)
        {
            lapPanelFiete.gameObject.SetActive(true);
            lapPanelHinnerk.gameObject.SetActive(true);
            lapPanelHein.gameObject.SetActive(true);
        }

        if (gameType == GameType.race || 
            gameType == GameType.luge || 
            gameType == GameType.superG || 
            gameType == GameType.slalom)
        {
            if(stopLight)
                stopLight.fade(true, 0.6f);

            if (gameType == GameType.luge || gameType == GameType.superG || gameType == GameType.slalom)
            {
                if (gameType == GameType.luge)
                {
                    // The float Range is inclusive of both bounds; an exact tie is moved apart by
                    // a fixed offset so the two predefined times differ.
                    hinnerkTime = UnityEngine.Random.Range(15.25f, 19.15f);
                    heinTime = UnityEngine.Random.Range(15.25f, 19.15f);

                    if (hinnerkTime.Equals(heinTime))
                        heinTime += 0.55f;
                }
                else if (gameType == GameType.superG)
                {
                    hinnerkTime = UnityEngine.Random.Range(41.3f, 180.5f);
                    heinTime = UnityEngine.Random.Range(41.3f, 180.5f);

                    if (hinnerkTime.Equals(heinTime))
                        heinTime += 3.0f;
                }
                else if (gameType == GameType.slalom)
                {
                    hinnerkTime = UnityEngine.Random.Range(18.1f, 30.2f);
                    heinTime = UnityEngine.Random.Range(18.1f, 30.2f);

                    if (hinnerkTime.Equals(heinTime))
                        heinTime += 3.0f;
                }

                // F2 always gives two decimals, e.g. 75.4 becomes "75.40", which
                // convertTimeToString needs for its split on the decimal separator.
                this.convertTimeToString(hinnerkTime.ToString("F2"), predefinedHinnerkResultLabel);
                this.convertTimeToString(heinTime.ToString("F2"), predefinedHeinResultLabel);

                // Slides both predefined result panels in to x 0, Hein 0.15 s after Hinnerk.
                LeanTween.value(panelHinnerkPredefined.gameObject, panelHinnerkPredefined.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(0.6f).setOnUpdate((float val) =>
                {
                    panelHinnerkPredefined.anchoredPosition = new Vector2(val, panelHinnerkPredefined.anchoredPosition.y);
                });

                LeanTween.value(panelHeinPredefined.gameObject, panelHeinPredefined.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(0.75f).setOnUpdate((float val) =>
                {
                    panelHeinPredefined.anchoredPosition = new Vector2(val, panelHeinPredefined.anchoredPosition.y);
                });
            }
        }
    }

    /// <summary>
    /// Switches the stop light for the games that use it. For luge, superG and slalom it hides the
    /// light, shows the stopwatch and sets startStopWatch. It always resets startTime and
    /// updateTime, the baseline for every later time reading.
    /// </summary>
    public void startGame()
    {
        if (gameType == GameType.skijumping || 
            gameType == GameType.race || 
            gameType == GameType.luge  || 
            gameType == GameType.superG || 
            gameType == GameType.points || 
            gameType == GameType.slalom)
        {
            if(stopLight)
                stopLight.toggle();
        }

        if(gameType == GameType.luge || gameType == GameType.superG || gameType == GameType.slalom)
        {
            stopLight.fade(false, 0.3f);
            stopWatch.fade(true, 0.3f);
            startStopWatch = true;
        }

        startTime = Time.time;
        updateTime = Time.time;
    }

    /// <summary>
    /// Stores the lap number and shows it on the matching lap label.
    /// </summary>
    public void countLaps(string playerName, int lap)
    {
        if(playerName == "Fiete")
        {
            fieteLaps = lap;
            fieteLap.text = lap.ToString();
        }
        if (playerName == "Hein")
        {
            heinLaps = lap;
            heinLap.text = lap.ToString();
        }
        if (playerName == "Hinnerk")
        {
            hinnerkLaps = lap;
            hinnerkLap.text = lap.ToString();
        }
    }


    /// <summary>
    /// Has no effect for game types other than luge, superG and slalom.
    /// </summary>
    public void addPenaltyPoint()
    {
        if (gameType == GameType.luge)
        {
            penaltyPoints += 1;
        }
        if (gameType == GameType.superG)
        {
            penaltyPoints += 60;
        }
        if (gameType == GameType.slalom)
        {
            penaltyPoints += 1;
        }
    }

    /// <summary>
    /// Shows elapsed time plus penalties. Example: started at 10.0 s, now 25.3 s, one penalty gives
    /// 16.30 and the label "00:16:30". The label refreshes only when more than 0.05 s have passed
    /// since the last refresh, but fieteTime is updated on every call.
    /// </summary>
    public void setStopWatch()
    {
        if (!finishGame)
        {
             if((Time.time - updateTime) > 0.05f)
             {
                 this.convertTimeToString((Time.time - startTime + penaltyPoints).ToString("F2"), stopWatchLabel);
                 updateTime = Time.time;
             }
             fieteTime = Time.time - startTime + penaltyPoints;
        }
    }

    public void stopStopWatch()
    {
        finishGame = true;
    }

    public void hideStopLight()
    {
        if (stopLight && this.hasStopLight)
            stopLight.fade(false, 0f);
    }

    /// <summary>
    /// Ranks the three players and then slides their result panels in. Skijumping sorts ascending
    /// and gives position Count-1-i, so the longest distance gets 0. Example: Fiete 150, Hein 170,
    /// Hinnerk 120 sorts to [120,150,170] and gives Hein 0, Fiete 1, Hinnerk 2, shown as "1.", "2."
    /// and "3.". Tied players take the index of the later match, so two 150s both get 0.
    /// </summary>
    public void setResult()
    {
        if (gameType == GameType.skijumping)
        {
            resultFieteLabel.text = fieteDistance + " m";

            List<int> sorter = new List<int>();
            sorter.Add(fieteDistance);
            sorter.Add(heinDistance);
            sorter.Add(hinnerkDistance);

            sorter.Sort();

            for (int i = 0; i < sorter.Count; i++)
            {
                if (fieteDistance == sorter[i])
                    fietePosition = (sorter.Count - 1) - i;

                if (hinnerkDistance == sorter[i])
                    hinnerkPosition = (sorter.Count - 1) - i;

                if (heinDistance == sorter[i])
                    heinPosition = (sorter.Count - 1) - i;
            }

            positionFieteLabel.text = (fietePosition + 1).ToString() + ".";
            positionHeinLabel.text = (heinPosition + 1).ToString() + ".";
            positionHinnerkLabel.text = (hinnerkPosition + 1).ToString() + ".";

            fadeIn();
        }

        if (gameType == GameType.race)
        {
            this.convertTimeToString(fieteTime.ToString("F2"), resultFieteLabel);
            this.convertTimeToString(hinnerkTime.ToString("F2"), resultHinnerkLabel);
            this.convertTimeToString(heinTime.ToString("F2"), resultHeinLabel);

            List<float> sorter = new List<float>();
            sorter.Add(fieteTime);
            sorter.Add(hinnerkTime);
            sorter.Add(heinTime);

            // Tied times both take the later index here, so they share the lower place.
            sorter.Sort();

            // Ascending sort, so in race the shortest time gets position 0.
            for (int i = 0; i < sorter.Count; i++)
            {
                if (fieteTime == sorter[i])
                    fietePosition = i;

                if (hinnerkTime == sorter[i])
                    hinnerkPosition = i;

                if (heinTime == sorter[i])
                    heinPosition = i;

                positionFieteLabel.text = (fietePosition + 1).ToString() + ".";
                positionHeinLabel.text = (heinPosition + 1).ToString() + ".";
                positionHinnerkLabel.text = (hinnerkPosition + 1).ToString() + ".";
            }

            fadeIn();
        }
    }

    /// <summary>
    /// Raw elapsed time since startGame, without penalty seconds.
    /// </summary>
    public void setTime(string playerName)
    {
        if (playerName == "Fiete")
        {
            fieteTime = Time.time - startTime;
        }
        else if (playerName == "Hinnerk")
        {
            hinnerkTime = Time.time - startTime;
        }
        else if (playerName == "Hein")
        {
            heinTime = Time.time - startTime;
        }
    }

    /// <summary>
    /// Staggers the panels by position/4 seconds, so 0-based positions 0, 1 and 2 start at 0, 0.25
    /// and 0.5 s, and the winner appears first.
    /// </summary>
    public void fadeIn()
    {
        LeanTween.value(panelHinnerk.gameObject, panelHinnerk.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(hinnerkPosition / 4.0f).setOnUpdate((float val) => 
        {
            panelHinnerk.anchoredPosition = new Vector2(val, panelHinnerk.anchoredPosition.y);
        });

        LeanTween.value(panelFiete.gameObject, panelFiete.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(fietePosition / 4.0f).setOnUpdate((float val) => 
        {
            panelFiete.anchoredPosition = new Vector2(val, panelFiete.anchoredPosition.y);
        });

        LeanTween.value(panelHein.gameObject, panelHein.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(heinPosition / 4.0f).setOnUpdate((float val) => 
        {
            panelHein.anchoredPosition = new Vector2(val, panelHein.anchoredPosition.y);
        });
    }

    const LeanTweenType transitionEffect = LeanTweenType.easeOutCubic;

    /// <summary>
    /// Hides all three result panels at once, without a tween.
    /// </summary>
    public void hideIceHockeyPanels()
    {
        panelFiete.gameObject.SetActive(false);
        panelHinnerk.gameObject.SetActive(false);
        panelHein.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the Fiete and Hein panels, hides Hinnerk's and slides Hein's in. Fiete is set to
    /// second only when Fiete's points are at least Hinnerk's; otherwise the position is left as it
    /// was. Only Fiete's score is then cleared.
    /// </summary>
    public void resetIceHockeyPanels()
    {
        panelFiete.gameObject.SetActive(true);
        panelHinnerk.gameObject.SetActive(false);
        panelHein.gameObject.SetActive(true);

        if (fietePoints >= hinnerkPoints)
            fietePosition = 2;

        fietePoints = 0;
        resultFieteLabel.text = fietePoints.ToString();

        LeanTween.value(panelHein.gameObject, panelHein.anchoredPosition.x, 0f, 0.5f).setEase(transitionEffect).setDelay(0).setOnUpdate((float val) => 
        {
            panelHein.anchoredPosition = new Vector2(val, panelHein.anchoredPosition.y);
        });
    }

    /// <summary>
    /// Writes the player's stored time as mm:ss:hh on the matching result label.
    /// </summary>
    public void setResultLabel(string playerName)
    {
        if(playerName == "Fiete")
            this.convertTimeToString(fieteTime.ToString("F2"), resultFieteLabel);

        else if(playerName == "Hinnerk")
            this.convertTimeToString(hinnerkTime.ToString("F2"), resultHinnerkLabel);

        else if (playerName == "Hein")
            this.convertTimeToString(heinTime.ToString("F2"), resultHeinLabel);
    }

    /// <summary>
    /// listCount is the 1-based finishing place. The panel's y comes from panelPositions[listCount
    /// - 1], so the first finisher moves to where Hein's panel started, the second to Fiete's and
    /// the third to Hinnerk's. A listCount of 0 or above the list count throws
    /// ArgumentOutOfRangeException. For SpeedSkating or cross-country skiing only the label
    /// changes.
    /// </summary>
    public void setPosition(int listCount, string playerName)
    {
        Vector2 pos = panelPositions[listCount - 1];
        if (playerName == "Fiete")
        {
            this.fietePosition = listCount;
            this.positionFieteLabel.text = fietePosition + ".";

            if (gameBase.gameName != "SpeedSkating" && 
                !gameBase.crossCountrySkiing)
                panelFiete.anchoredPosition = new Vector2(panelFiete.anchoredPosition.x, pos.y);

        }
        else if (playerName == "Hinnerk")
        {
            this.hinnerkPosition = listCount;
            this.positionHinnerkLabel.text = hinnerkPosition + ".";

            if (gameBase.gameName != "SpeedSkating" &&
                !gameBase.crossCountrySkiing)
                panelHinnerk.anchoredPosition = new Vector2(panelHinnerk.anchoredPosition.x, pos.y);

        }
        else if (playerName == "Hein")
        {
            this.heinPosition = listCount;
            this.positionHeinLabel.text = heinPosition + ".";
            
            if (gameBase.gameName != "SpeedSkating" && 
                !gameBase.crossCountrySkiing)
                panelHein.anchoredPosition = new Vector2(panelHein.anchoredPosition.x, pos.y);
        }
    }

    /// <summary>
    /// Any name other than "Hein" or "Hinnerk" slides Fiete's panel.
    /// </summary>
    public void fadeInResult(string playerName)
    {
        RectTransform rectTrans = panelFiete;

        if (playerName == "Hein")
        {
            rectTrans = panelHein;
        }
        else if (playerName == "Hinnerk")
            rectTrans = panelHinnerk;

        LeanTween.value(rectTrans.gameObject, rectTrans.anchoredPosition.x, 0f, 0.8f).setEase(transitionEffect).setDelay(0.25f).setOnUpdate((float val) => 
        {
            rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
        });
    }

    /// <summary>
    /// Shows the distance panel by tweening its y to 0; fadeOutMeterStatus pushes it up to 140.
    /// </summary>
    public void fadeInMeterStatus()
    {
        LeanTween.value(meterStatus.gameObject, meterStatus.anchoredPosition.y, 0f, 0.8f).setDelay(0.4f).setEase(transitionEffect).setOnUpdate((float val) => 
        {
            meterStatus.anchoredPosition = new Vector2(meterStatus.anchoredPosition.x, val);
        });
    }

    public void fadeOutMeterStatus()
    {
        LeanTween.value(meterStatus.gameObject, meterStatus.anchoredPosition.y, 140f, 0.25f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) => 
        {
            meterStatus.anchoredPosition = new Vector2(meterStatus.anchoredPosition.x, val);
        });
    }

    public void setMeterStatus(int meter)
    {
        this.meterStatusLabel.text = meter + " m";
    }

    public void fadeInRemainingTime()
    {
        LeanTween.value(remainingTimePanel.gameObject, remainingTimePanel.anchoredPosition.y, 0f, 0.8f).setDelay(0.4f).setEase(transitionEffect).setOnUpdate((float val) => 
        {
            remainingTimePanel.anchoredPosition = new Vector2(remainingTimePanel.anchoredPosition.x, val);
        });
    }

    /// <summary>
    /// Hides the panel downward, to y -140, the opposite side from the meter panel.
    /// </summary>
    public void fadeOutRemainingTime()
    {
        LeanTween.value(remainingTimePanel.gameObject, remainingTimePanel.anchoredPosition.y, -140f, 0.25f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) => 
        {
            remainingTimePanel.anchoredPosition = new Vector2(remainingTimePanel.anchoredPosition.x, val);
        });
    }

    /// <summary>
    /// Uses plain ToString, so the label shows the float's default format rather than mm:ss:hh.
    /// </summary>
    public void setRemainigTime(float remainingTime)
    {
        remainingTimeLabel.text = remainingTime.ToString();
    }

    /// <summary>
    /// Adds one point and refreshes that player's score label.
    /// </summary>
    public void addPoint(string winnerName)
    {
        if (winnerName == "Fiete")
        {
            this.fietePoints++;
            this.resultFieteLabel.text = fietePoints.ToString();
        }
        if (winnerName == "Hinnerk")
        {
            hinnerkPoints++;
            resultHinnerkLabel.text = hinnerkPoints.ToString();
        }
        if (winnerName == "Hein")
        {
            this.heinPoints++;
            this.resultHeinLabel.text = heinPoints.ToString();
        }
    }

    /// <summary>
    /// Splits the points range into thirds using integer division. Example: max 30 gives a third of
    /// 10, so points up to 10 give bronze (3), 11 to 20 give silver (2) and 21 or more give gold
    /// (1). The three conditions cover every value, so fietePosition always ends up between 1 and
    /// 3.
    /// </summary>
    public void setPoints(int points, int max, string gameName)
    {
        if (points <= max / 3)
        {
            fietePosition = 3;
        }
        else if (points > max / 3 && points < (((max / 3) * 2) + 1))
        {
            fietePosition = 2;
        }
        else if (points >= ((max / 3) * 2) + 1)
        {
            fietePosition = 1;
        }

        // Appends a finishing order that puts Fiete at index fietePosition-1. Earlier entries in
        // runningInList are not cleared here.
        string medal = "GoldMedal";
        if (fietePosition == 1)
        {
            gameBase.runningInList.Add("Fiete");
            gameBase.runningInList.Add("Hinnerk");
            gameBase.runningInList.Add("Hein");
        }
        else if (fietePosition == 2)
        {
            medal = "SilverMedal";
            gameBase.runningInList.Add("Hein");
            gameBase.runningInList.Add("Fiete");
            gameBase.runningInList.Add("Hinnerk");
        }
        else if (fietePosition == 3)
        {
            medal = "BronzeMedal";
            gameBase.runningInList.Add("Hinnerk");
            gameBase.runningInList.Add("Hein");
            gameBase.runningInList.Add("Fiete");
        }
        foreach (PointResultPanel panel in resultPanels)
        {
            panel.setLabel(fietePosition);
        }
        gameBase.fietePosition = this.fietePosition;

        // The medal is registered only when a GameObject named "Main" exists in the scene.
        if (GameObject.Find("Main"))
        {
            Main main = GameObject.Find("Main").GetComponent<Main>();
            // claim medals
            main.registerMedal(gameName, medal);
        }

        // Hands over to gameBase.preparePodium after 3 seconds.
        LeanTween.delayedCall(gameObject, 3f, gameBase.preparePodium);
    }

    /// <summary>
    /// Hides the panels and puts the predefined panels back at the positions Start recorded. Result
    /// panels stay visible in ice hockey. resultPanels must not be null, because its Count is read.
    /// </summary>
    public void reset()
    {
        if (stopWatch)
            stopWatch.reset();

        if (stopLight)
            stopLight.reset();

        if (panelHinnerk)
            panelHinnerk.gameObject.SetActive(false);

        if (panelFiete)
            panelFiete.gameObject.SetActive(false);

        if (panelHein)
            panelHein.gameObject.SetActive(false);

        if (panelHeinPredefined)
            panelHeinPredefined.anchoredPosition = panelHeinPredefinedPos;

        if (panelHinnerkPredefined)
            panelHinnerkPredefined.anchoredPosition = panelHinnerkPredefinedPos;

        if (meterStatus)
            meterStatus.gameObject.SetActive(false);

        if (remainingTimePanel)
            remainingTimePanel.gameObject.SetActive(false);

        if (gameType != GameType.iceHockey && resultPanels.Count > 0)
        {
            foreach (PointResultPanel panel in resultPanels)
            {
                panel.gameObject.SetActive(false);
            }
        }

        if (splitTimePanel)
            splitTimePanel.SetActive(false);

        if (dispersionPatterns)
            dispersionPatterns.SetActive(false);

        if(lapPanelFiete)
            lapPanelFiete.gameObject.SetActive(false);
        if (lapPanelHinnerk)
            lapPanelHinnerk.gameObject.SetActive(false);
        if (lapPanelHein)
            lapPanelHein.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns elapsed time as mm:ss:hh without penalties and without writing any label.
    /// </summary>
    public string getSplitTime()
    {
        return this.convertTimeToString((Time.time - startTime).ToString("F2"), null);
    }

    /// <summary>
    /// Turns an "F2" string into mm:ss:hh. Example: "75.40" splits into "75" and "40", and integer
    /// division gives 1 minute and 15 seconds, so the result is "01:15:40". Minutes are padded to
    /// two digits and can grow beyond that past 99. The input must contain the decimal separator,
    /// or sections[1] does not exist. A null label only skips the label write.
    /// </summary>
    private string convertTimeToString(string timeString, Text label)
    {
        // Splits on the current culture's decimal separator, the one ToString("F2") wrote.
        string[] sections = timeString.Split(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray());

        int onlySeconds = Int32.Parse(sections[0]);

        float onlyMinutesFloat = (onlySeconds / 60);
        int onlyMinutes = (int)onlyMinutesFloat;

        string minutesString = onlyMinutes.ToString();
        if (onlyMinutes < 10)
        {
            minutesString = "0" + onlyMinutes.ToString();
        }

        int restSeconds = onlySeconds - (60 * onlyMinutes);

        string secondsString = restSeconds.ToString();
        if (restSeconds < 10)
        {
            secondsString = "0" + restSeconds.ToString();
        }

        string fineTimer = minutesString + ":" + secondsString + ":" + sections[1];

        if (label)
            label.text = fineTimer;

        return fineTimer;
    }
}
