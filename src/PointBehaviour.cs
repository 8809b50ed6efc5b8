/*
 * Runs the figure-skating round. prepare starts the music and, half a second later, a countdown.
 * After the countdown a random form is initialised, and a round of totalTime seconds begins in
 * which this object follows the held pointer. Trigger contacts with the expected line segment
 * advance through the form, and leaving the current segment restarts it. finishForm plays a skater
 * trick, counts the form and picks a different form. The skater's resetIdle later calls
 * initNextForm to show it. When the time runs out, finish reports formCounter to
 * gameBase.gameInterface and sends the skater off screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PointBehaviour : MonoBehaviour
{
	public FigureSkatingPlayer player;

	public List<FigureSkating_Form> allForms;

	public CircleCollider2D coll;

	/// <summary>
	/// Countdown length in seconds; with 1.0 the text shows "1" until the round starts.
	/// </summary>
	private float startTime = 1.0f;

	/// <summary>
	/// Round length in seconds. It only counts down once started is set and stops once finished is
	/// set.
	/// </summary>
	private float totalTime = 30.0f;

	public Text totalTimeText;

	public Text startTimeText;

	public Text numberOfFormsText;

	public Text judgeText01;

	public Text judgeText02;

	public Text judgeText03;

	public GameBase gameBase;

	public List<FigureSkateResultPanel> resultPanels;

	public FigureSkateResultPanel hand;

	private bool inMovement = true;

	private bool started;
	private bool finished;

	private bool startCount;


	private int formCounter = 0;

	private int currentFormID;

	private FigureSkating_Form currentForm;

	private FigureSkating_LineSegment nextSegment;

	private FigureSkating_LineSegment currentSegment;

	/// <summary>
	/// prepare sets this to 100, above any shown second, so the first second under 5 still beeps.
	/// </summary>
	private float lastRemaingTime;

	private bool fadeInTimepanel;

	private bool fadeOutTimepanel;

	public void prepare()
	{
		Camera.main.orthographic = true;
		Camera.main.orthographicSize = 7.68f;
		formCounter = 0;

		SoundFX.playSound("MusicLoop", "SFX");

		LeanTween.delayedCall(gameObject, 0.5f, startCounter);

		// The skater slides in over 1.6 s, matching the fade-in of the loop sound below.
		LeanTween.moveLocalX(player.gameObject, -4.5f, 1.6f).setEase(LeanTweenType.easeOutSine);

		SoundFX.setVolume(0.0f, "loop", "SFX");
		SoundFX.playSound("loop", "SFX");
		SoundFX.fadeSoundToVolume(0.3f, 1.6f, "loop", "SFX");

		lastRemaingTime = 100.0f;

		fadeInTimepanel = false;
		fadeOutTimepanel = false;
	}

	void startCounter()
	{
		startCount = true;
	}
	
	void Update () 
	{
		if(startCount)
		{
			if(!started)
			{			
				startTime -= Time.deltaTime;	
				startTimeText.text = Mathf.Ceil (startTime).ToString ();
				
				if (startTime <= 0.0f) {
					
					started = true;
					startTimeText.gameObject.SetActive(false);

					currentFormID = Random.Range(0, allForms.Count);
					currentForm = allForms[currentFormID];
					currentForm.init(this);
					currentSegment = null;
				}
				
				if(inMovement) {
					inMovement = false;
				}
			}

			// Rounded up, so 4.2 s left shows as 5. The block below therefore sees the same whole
			// second for many frames.
			float remainingSeconds = Mathf.Ceil (totalTime);

			if(remainingSeconds <= 5.0f)
			{
				gameBase.gameInterface.setRemainigTime(remainingSeconds);

				// The flags make each fade run once, even though the same whole second repeats
				// across frames.
				if(remainingSeconds == 5.0f && !fadeInTimepanel)
				{
					fadeInTimepanel = true;
					gameBase.gameInterface.fadeInRemainingTime();
				} 

				if(remainingSeconds == 1.0f && !fadeOutTimepanel)
				{
					fadeOutTimepanel = true;
					gameBase.gameInterface.fadeOutRemainingTime();
				}

				// Beeps once per new whole second (5, 4, 3, 2, 1) and not at 0.
				if(remainingSeconds < lastRemaingTime && remainingSeconds > 0)
				{
					lastRemaingTime = remainingSeconds;
					SoundFX.playSound("Beep", "SFX");
				}
			}

			if(!finished && started)
			{
			totalTime -= Time.deltaTime;
			totalTimeText.text = Mathf.Ceil (totalTime).ToString ();

			if (totalTime <= 0.0f) {
				finish();
			}
			
			if (Input.GetMouseButtonDown (0)) {
				// Presses inside the region with x at most 10% of the width and y at least 85% of
				// the height are ignored. Unity measures mouse y from the bottom, so this is the
				// top-left corner.
				if (Input.mousePosition.x > Screen.width * 0.1f || Input.mousePosition.y < Screen.height * 0.85f) {
					
					inMovement = true;
					// Cancels tweens on this object so they don't move it away from the pointer.
					LeanTween.cancel (gameObject);
					Vector3 worldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					// ScreenToWorldPoint keeps the camera's z, so z is set to 0 to put the object
					// in the plane of the segment colliders.
					worldPos.z = 0.0f;
					transform.position = worldPos;
				}
			}
			
			if (Input.GetMouseButton (0)) {
				if (Input.mousePosition.x > Screen.width * 0.1f || Input.mousePosition.y < Screen.height * 0.85f) {
					

					LeanTween.cancel (gameObject);
					Vector3 worldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					worldPos.z = 0.0f;
					transform.position = worldPos;
				}
			}
			
			if (Input.GetMouseButtonUp (0) && inMovement) {
				if (Input.mousePosition.x > Screen.width * 0.1f || Input.mousePosition.y < Screen.height * 0.85f) {
					
					inMovement = false;
				}
			}
			}
		}
	}

	public void setNextLineSegment(FigureSkating_LineSegment segment)
	{
		nextSegment = segment;
	}

public void finishForm()
{
	// Form indices start at 0 and trick numbers at 1.
	player.playAnimation(currentFormID + 1);

	formCounter ++;

	SoundFX.playSound("finishedForm", "SFX");

	GameObject g = currentForm.gameObject;

	// The new form only becomes active once initNextForm calls init on it after the trick.
	setNextID();

	currentForm = allForms[currentFormID];
}

void setNextID()
{
	// Random.Range with ints leaves out the upper bound. A draw equal to the current ID is drawn
	// again.
	int newID = Random.Range(0, allForms.Count);

	if(newID != currentFormID)
	{
		currentFormID = newID;
	}

	else
	{
		setNextID();
	}
}

void OnTriggerEnter2D(Collider2D coll)
{
	// Only the expected segment counts. If a following segment is linked, it becomes the next
	// target before this one is marked done.
	if(coll.gameObject == nextSegment.gameObject)
	{
		currentSegment = nextSegment;

		if(nextSegment.nextSegment)
		{
			setNextLineSegment(nextSegment.nextSegment);
		}

		currentSegment.segmentDone();
	}
}

void OnTriggerExit2D(Collider2D coll)
{
	// Leaving the segment entered last restarts the whole form.
	if(currentSegment && coll.gameObject == currentSegment.gameObject)
	{
		currentForm.restartForm();
	}
}

public void initNextForm()
{
	// No new form is shown when 2 s or less remain.
	if(totalTime > 2)
	{
		currentForm.init(this);
		currentSegment = null;
	}
}

	void finish ()
	{

		SoundFX.setVolume(0.0f, "finalApplaus", "SFX");
		SoundFX.playSound("finalApplaus", "SFX");
		SoundFX.fadeToVolume(0.38f, 2.0f, "finalApplaus", "SFX");

		player.showPhotoFlash();

		SoundFX.fadeSoundToVolume(0.0f, 3.0f, "MusicLoop", "SFX");


		if(currentForm) currentForm.gameObject.SetActive(false);

		finished = true;
		
		// The number of completed forms is the score.
		gameBase.gameInterface.setPoints (formCounter, 9, "FigureSkating");

		LeanTween.moveLocalX(player.gameObject, 24.0f, 1.5f).setEase(LeanTweenType.easeOutSine);

		SoundFX.fadeSoundToVolume(0.0f, 1.5f, "loop", "SFX");
	}
}
