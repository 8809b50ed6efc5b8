/*
 * Shows one racer's five simulated biathlon shots on a panel. Start hides the panel and stores its
 * home position. fadeIn slides it into view and fadeOut slides it back to that position.
 * simulateShooting resets the targets, and each shot then schedules the next at a random delay
 * through LeanTween. After the fifth shot, resumeRace restarts the racer and slides the panel out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BiathlonResultPanel : MonoBehaviour 
{
	public BiathlonPlayer player;
	public Text label;
	public Text position;
	public RectTransform rectTrans;
	public GameObject dispersionPattern;
	public GameObject timePanel;
	public List<ShootingTarget> targets;
	public List<GameObject> errors;

	private Vector2 defaultPosition;
	private int counter;
	private ShootingTarget currentTarget;
	private int penalty;

	private void Start()
	{
		gameObject.SetActive(false);
		// fadeOut returns the panel to this x, so this must run before any slide moves it.
		defaultPosition = rectTrans.anchoredPosition;
	}

	public void fadeIn()
	{
		gameObject.SetActive(true);

		LeanTween.value(gameObject, rectTrans.anchoredPosition.x, 0, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(
			(float val) => 
			{
				rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
			});
	}
	public void fadeOut()
	{
		gameObject.SetActive(true);

		LeanTween.value(gameObject, rectTrans.anchoredPosition.x, defaultPosition.x, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(
			(float val) => 
			{
				rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
			});
	}

	public void simulateShooting()
	{
		timePanel.SetActive(false);
		counter = 0;
		penalty = 0;

		// Shots index targets 0 to 4, so the list needs at least five entries; errors needs one
		// entry for each possible miss.
		currentTarget = targets[counter];

		foreach(ShootingTarget st in targets)
		{
			st.prepare();
		}

		dispersionPattern.SetActive(true);
		startShot();
	}

	public void startShot()
	{
		// Each simulated shot waits 0.25 to 3 s.
		float wait = Random.Range(0.25f, 3f);
		LeanTween.delayedCall(gameObject, wait, setShot);
	}
	public void setShot()
	{
		// One chance in three of a miss for each of the five targets.
		int ran = Random.Range(0, 3);
		if(ran == 0)
		{
			GameObject penaltyErrorGO = errors[penalty];
			penaltyErrorGO.SetActive(true);
			penalty++;
		}
		else
		{
			currentTarget.setSuccess();
		}

		counter++;
		if(counter <= 4)
		{
			currentTarget = targets[counter];
			startShot();
		}
		else
		{
			// The panel waits one second per miss before resuming, as a penalty.
			LeanTween.delayedCall(gameObject, penalty, resumeRace);
		}
	}

	/// <summary>
	/// With no misses the penalty delay is zero, so the racer resumes at once.
	/// </summary>
	private void resumeRace()
	{
		player.resumeRace();
		fadeOut();
	}
}
