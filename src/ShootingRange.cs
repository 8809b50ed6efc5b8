/*
 * Runs the camera skier's interactive shooting range. init centres the range on the camera, resets
 * targets and penalty numbers, moves the sight (diopter) to the first target and starts an endless
 * swaying of the scene. Each click while shotEnable is true raycasts from the sight. A hit on the
 * current target counts as a hit, and any other hit on layerMask counts as a miss with a penalty.
 * After five shots the scene recentres, and either a once-per-second penalty countdown or a 1.5 s
 * delay leads to biathlon.resumeRace.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootingRange : MonoBehaviour 
{
	public int splitimeID;
	public Biathlon biathlon;
	public BiathlonPlayer player;
	public List<ShootingTarget> targets;
	public Transform diopter;
	public Transform scene;
	public int counter;
	public LayerMask layerMask;
	public GameObject penaltyCounter;
	public List<GameObject> numbers;

	private ShootingTarget currentTarget;
	private int penalty;
	private float puls;
	/// <summary>
	/// Set when the sight arrives on a target and cleared after each shot, so clicks during the
	/// sight's move are ignored.
	/// </summary>
	private bool shotEnable;
	private Vector3 startPosition;
	private float swayRange;
	private float lastXPos, lastYPos;

	private void Start()
	{
		hide();
	}

	public void hide()
	{
		gameObject.SetActive(false);
		penaltyCounter.SetActive(false);
	}
	public void init()
	{
		startPosition = Camera.main.transform.position;
		startPosition.z = 0f;
		transform.position = startPosition;
		shotEnable = false;
		 
		gameObject.SetActive(true);
		diopter.gameObject.SetActive(true);
		counter = 0;
		penalty = 0;
		puls = 0;
		swayRange  = 2.7f;

		currentTarget = targets[counter];

		foreach(ShootingTarget st in targets)
		{
			st.prepare();
		}
		foreach(GameObject go in numbers)
		{
			go.SetActive(false);
		}
		
		moveDiopter();
		moveScene();
	}

	private void moveDiopter()
	{
		LeanTween.moveLocal(diopter.gameObject, currentTarget.transform.localPosition, 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
			{
				shotEnable = true;
			});
	}

	private void moveScene()
	{
		Vector3 pos = startPosition;
		pos.z = 0f;
		// Each sway shrinks swayRange by puls while more than 0.4 remains, and puls grows by
		// 0.0005 per finished sway.
		if(swayRange - puls > 0.4f) swayRange -= puls;

		float max = swayRange * 2f;
		float min = 0.6f + puls;
		float ran = Random.Range(0, swayRange / 1.5f);
		// The scene zigzags around the start: if the last offset went right (lastXPos above the
		// start) this one goes left, otherwise right. The same holds for y.
		if(lastXPos <= pos.x) pos.x += ran;
		else pos.x -= ran;

		lastXPos = pos.x;

		ran = Random.Range(0, swayRange / 1.5f);
		if(lastYPos <= pos.y) pos.y += ran;
		else pos.y -= ran;

		lastYPos = pos.y;

		float dist = Vector2.Distance(pos, scene.position);
		float perc = Utils.getPercent(max, dist);

		// Duration comes from Utils using the distance against twice swayRange, with 0.6 + puls as
		// the minimum, scaled by 2.5.
		float time = Utils.getSizeFromPercent(perc, min) * 2.5f;
		LeanTween.move(scene.gameObject, pos, time).setEase(LeanTweenType.easeInOutCubic).setOnComplete(() => 
		{
			puls += 0.0005f;
			moveScene();
		});
	}

	private void setShot()
	{
		Ray2D ray = new Ray2D(new Vector2(diopter.position.x, diopter.position.y), Vector3.forward);
        // Casts from the sight's x and y against layerMask. With no hit, the click does nothing
        // and shotEnable stays true.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 500f, layerMask);

        if(hit)
        {
        	ShootingTarget st = hit.transform.GetComponent<ShootingTarget>();
        	// Hitting any other collider on the layer counts as a miss, drawn as a gap on the
        	// current target.
        	if(st == currentTarget)
        	{
        		currentTarget.setHit(hit.point);
        		LeanTween.delayedCall(gameObject, 0.5f, playHitSound);
        	}
        	else
        	{
	        	currentTarget.setGap(hit.point);
	        	LeanTween.delayedCall(gameObject, 0.35f, playErrorSound);
	        	penalty++;
        	}
        	SoundFX.playSound("fieteShot", "SFX");
        	shotEnable = false;

        	counter++;
        	// Shots 0 to 4 make five in total. After the last one the sway tween is cancelled and
        	// the scene eases back to its local origin.
        	if(counter <= 4)
        	{
        		currentTarget = targets[counter];
        		moveDiopter();
        	}
        	else
        	{
        		LeanTween.cancel(scene.gameObject);
        		LeanTween.moveLocal(scene.gameObject, new Vector3(0, 0, 0), 1f).setEase(LeanTweenType.easeOutCubic);
				
				if(penalty > 0)
				{
					LeanTween.delayedCall(gameObject, 0.6f, setPenalty);
				}
				else
				{
					LeanTween.delayedCall(gameObject, 1.5f, biathlon.resumeRace);
				}
        		diopter.gameObject.SetActive(false);
        	}
        }
	}

	private void playHitSound()
	{
		SoundFX.playSingleSound("hit", false);
	}
	private void playErrorSound()
	{
		SoundFX.playSingleSound("failed", false);
	}

	/// <summary>
	/// Counts the misses down once per second: with 2 misses it shows numbers[1], then numbers[0],
	/// then hides the panel and resumes the race. numbers needs at least as many entries as misses.
	/// </summary>
	private void setPenalty()
	{
		penaltyCounter.SetActive(true);
		foreach(GameObject go in numbers)
		{
			go.SetActive(false);
		}

		numbers[penalty - 1].SetActive(true);
		penalty--;
		if(penalty > 0)
		{
			LeanTween.delayedCall(gameObject, 1f, setPenalty);
		}
		else
		{
			LeanTween.delayedCall(gameObject, 1f, hidePenaltyPanel);
		}
		SoundFX.playSound("penaltyBeep", "SFX");
	}
	private void hidePenaltyPanel()
	{
		penaltyCounter.SetActive(false);
		biathlon.resumeRace();
	}

	private void Update()
    {
        // The counter check stops clicks after the fifth shot, even while shotEnable is set.
        if(Input.GetMouseButtonDown(0) && shotEnable && counter <= 4)
        {
            setShot();
        }
    }
}
