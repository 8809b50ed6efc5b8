/*
 * Simulates a rival's five shots in a UI panel. The panel slides in to x 0 and registers with
 * DispersionPatterns for stacking, then fires a shot after each random 0.2–1.5 s wait, missing one
 * time in three. After the fifth shot it waits penalty + 1 seconds, calls the rival's resumeRace
 * and slides back out, unregistering when the tween completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DispersionPattern : MonoBehaviour 
{
	public BiathlonPlayer player; 
	public RectTransform rectTrans;
	public List<ShootingTarget> targets;
	public List<GameObject> errors;
	public GameObject error;

	private Vector2 defaultPosition;
	private int counter;
	private ShootingTarget currentTarget;
	private int penalty;

	private void Start()
	{
		// Off-screen x that fadeOut returns the panel to.
		defaultPosition = rectTrans.anchoredPosition;
	}

	public void fadeIn()
	{
		DispersionPatterns.addItem(this);
		LeanTween.value(gameObject, rectTrans.anchoredPosition.x, 0, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(
			(float val) => 
			{
				rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
			});
	}
	public void fadeOut()
	{
		LeanTween.value(gameObject, rectTrans.anchoredPosition.x, defaultPosition.x, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(
			(float val) => 
			{
				rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
			})
			.setOnComplete(() => 
			{
				DispersionPatterns.removeItem(this);
			});
	}

	public void simulateShooting()
	{
		counter = 0;
		penalty = 0;
		hideError();

		currentTarget = targets[counter];

		foreach(ShootingTarget st in targets)
		{
			st.prepare();
		}
		foreach(GameObject go in errors)
		{
			go.SetActive(false);
		}

		startShot();
	}

	public void startShot()
	{
		float wait = Random.Range(0.2f, 1.5f);
		LeanTween.delayedCall(gameObject, wait, setShot);
	}
	public void setShot()
	{
		// The integer Random.Range excludes 3, so a result of 0 (a miss) has one chance in three.
		int ran = Random.Range(0, 3);
		if(ran == 0)
		{
			// Miss markers are indexed by miss count, so errors needs an entry for each possible
			// miss, up to five.
			GameObject penaltyErrorGO = errors[penalty];
			penaltyErrorGO.SetActive(true);
			penalty++;

			error.SetActive(true);
			LeanTween.delayedCall(error, 0.4f, hideError);
		}
		else
		{
			currentTarget.setSuccess();
		}

		SoundFX.playSound(player.playerName.ToLower() + "Shot", "SFX");

		counter++;
		// Counter runs 0 to 4 for five shots. Two misses mean a 3 s wait before resuming.
		if(counter <= 4)
		{
			currentTarget = targets[counter];
			startShot();
		}
		else
		{
			LeanTween.delayedCall(gameObject, penalty + 1, resumeRace);
		}
	}

	private void hideError()
	{
		error.SetActive(false);
	}

	private void resumeRace()
	{
		player.resumeRace();
		fadeOut();
	}
}
