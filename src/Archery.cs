/*
 * Runs a three-shot archery round: a drag on this UI element aims, and releasing fires the current
 * arrow. Pointer events set a flag, and Update then calls rotateShot each frame to turn the drag
 * into an angle and a distance that drive FieteArchery, ArcheryArrow and ArcheryIndicator. On
 * release, startShot turns the distance into a force. The arrow reports a ring hit through
 * setResult, and a collision on this object counts as a miss worth zero points. After the third
 * result the total is ranked against two random rival scores, the finishing order is written to
 * gameBase, and the podium follows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Archery : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	public GameBase gameBase;
	public GameObject center;
	public ArcheryIndicator indicator;
	public Transform shotHolder;
	public Transform button;
	public List<GameObject> shots;
	public GameObject signHinnerk;
	public GameObject signHein;
	public GameObject signFiete;
	public FieteArchery fiete;
	
	public Text labelHinnerk;
	public Text labelHein;
	public Text labelFiete;
	
	ArcheryArrow shot;
	bool pointerIsDown;
	bool touchMoved;
	/// <summary>
	/// Gates pointer input: it is cleared on release and set again by resetShot, or at once when a
	/// release does not fire.
	/// </summary>
	bool shotEanble = true;
	/// <summary>
	/// Set when each shot starts and cleared on the first collision, so a miss is scored at most
	/// once per shot.
	/// </summary>
	bool resultEnable = true;
	float distance;
	Vector3 startPos;
	float scaleFactor;
	int result = 0;
	int resultHinnerk;
	int resultHein;
	int shotCount = 0;
	bool setToPosition;
	/// <summary>
	/// The (-1000,-1000,-1000) value means no drag anchor is set yet; rotateShot replaces it with
	/// the first mouse position it reads.
	/// </summary>
	Vector3 touchPos = new Vector3(-1000, -1000, -1000);
	/// <summary>
	/// True while the aim lies inside the firing window; OnPointerUp only fires when it is set.
	/// </summary>
	bool throwAway;
	Vector2 force;
	
	public List<string> runningInList = new List<string>();
	public List<float> positions = new List<float>();
	
	// Use this for initialization
	void Start () {
		startPos = shotHolder.transform.position;
		// Scales screen pixels to a 1536-pixel-high reference, e.g. 2 on a 768-pixel screen, so
		// the same drag gives the same force at any resolution.
		scaleFactor = 1536f / Screen.height;
		signFiete.SetActive(false);
		// Integer Random.Range excludes its top value, so Hinnerk scores 2..19 and Hein 2..20; a
		// tie sets Hein to 1, so the two rivals never share a score.
		resultHinnerk = Random.Range(2, 20);
		labelHinnerk.text = resultHinnerk.ToString();
		resultHein = Random.Range(2, 21);
		if (resultHein == resultHinnerk) {
			resultHein = 1;
		}
		labelHein.text = resultHein.ToString();
		setCurrentShot();
	}
	
	void setCurrentShot () {
		// shotCount indexes the arrow list and only reaches 0, 1 and 2 here, so shots needs at
		// least three entries.
		shot = shots[shotCount].GetComponent<ArcheryArrow>();
		shot.prepare();
		fiete.resetIdle();
	}
	
	void startShot () {
		if (indicator.gameObject.activeSelf) {
			// A release after a drag of one pixel or less cancels the shot instead of firing.
			if (distance > 1.0f) {
				// Force is clamped to 250..650 and then multiplied by 2.5 along the arrow's local
				// x. For example, a 200-pixel drag at scaleFactor 2 gives 400, which becomes 1000.
				float force = distance * scaleFactor;
				if (force > 650) {
					force = 650;
				}
				if (force < 250) {
					force = 250;
				}
				this.force = new Vector2 (force * 2.5f, 0);
				fiete.setShot();
				setShot();
				// Clears the anchor so the next drag starts fresh.
				touchPos = new Vector3(-1000, -1000, -1000);
			} else {
				fiete.resetIdle();
				shotEanble = true;
				setToPosition = false;
			}
			
		} else {
			fiete.resetIdle();
			shotEanble = true;
			setToPosition = false;
		}
		distance = 0.0f;
	}
	
	void setShot () {
		resultEnable = true;
		shot.startShot(force);
		SoundFX.playSound("throw", "SFX");
	}
	
	void rotateShot () {
		if (touchPos.x < -100) {
			touchPos = Input.mousePosition;
		}
		// The direction runs from the pointer back to the anchor, so the arrow points away from
		// the pull.
		Vector3 dir = touchPos;
		dir = dir - Input.mousePosition;
		
		float angle = (Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI);
		Quaternion rotation = Quaternion.Euler(0, 0, angle);
		
		distance = Vector3.Distance(Input.mousePosition, touchPos);
		
		// Shifts the angle by 90 degrees into 0..360. Pulling straight left gives a dir angle of 0
		// and a checkAngle of 270, inside the 260..315 aiming window. Values above 315 leave the
		// aim state as it is, and values below 260 cancel it.
		float checkAngle = angle - 90;
		if (checkAngle < 0) {
			checkAngle = checkAngle + 360;
		}
		if (checkAngle <= 315 && checkAngle >= 260) {
			fiete.rotateBody(rotation, (distance * scaleFactor) / 2.0f);
			shot.moveShot(rotation);
			// Only the first frame that enters the window switches the archer to the aim pose and
			// shows the indicator.
			if (!setToPosition) {
				setToPosition = true;
				fiete.prepareShot();
				indicator.showIndicator();
				throwAway = true;
			}
		} else if (checkAngle < 260 && setToPosition) {
			setToPosition = false;
			fiete.resetIdle();
			indicator.hideIndicator();
			throwAway = false;
		}
		indicator.setIndicator(rotation, (distance * scaleFactor) / 2.0f);
	}
	
	public void OnPointerDown(PointerEventData eventData) {
		if (shotEanble) {
			touchPos = new Vector3(-1000, -1000, -1000);
			touchMoved = false;
			pointerIsDown = true;
			distance = 0.0f;
			Vector3 pos = Camera.main.WorldToScreenPoint(shot.transform.position);
			fiete.prepareShot();
		}
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		if (shotEanble) {
			pointerIsDown = false;
			shotEanble = false;
			// Without a valid aim, the release only re-enables input.
			if (throwAway) {
				startShot();
				indicator.gameObject.SetActive(false);
			} else {
				shotEanble = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (pointerIsDown) {
			rotateShot();
		}
	}
	
	void OnCollisionEnter2D (Collision2D coll) {
		if (resultEnable) {
			shot.stopShot();
			resultEnable = false;
			setResult(0);
			SoundFX.playSound("falling", "SFX");
		}
		
	}
	
	void resetShot () {
		setCurrentShot();
		shotEanble = true;
		setToPosition = false;
	}
	
	public void setResult (int points) {
		// Every result, hit or miss, uses up one of the three shots; disabling the arrow stops it
		// from scoring again.
		shotCount++;
		result = result + points;
		shot.enable = false;
		if (points > 0) {
			SoundFX.playSound("applaus", "SFX");
		} else {
			SoundFX.playSound("failed", "SFX");
		}
		labelFiete.text = result.ToString();
		signFiete.SetActive(true);
		if (shotCount == 3) {
			// The final applause starts muted and fades up to 0.38 over two seconds.
			SoundFX.setVolume(0, "finalApplaus", "SFX");
			SoundFX.playSound("finalApplaus", "SFX");
			SoundFX.fadeToVolume(0.38f, 2.0f, "finalApplaus", "SFX");
		}
		if (shotCount < 3) {
			// The Invoke call finds resetShot by name. The one-second delay lets the result show
			// before the next arrow appears.
			Invoke("resetShot", 1.0f);
		} else {
			string medal = "BronzeMedal";
			
			// Exactly one of the four conditions below is true, and ties go to Fiete because of
			// >=. Example: a result of 15 against Hein 18 and Hinnerk 7 gives silver and the order
			// Hein, Fiete, Hinnerk.
			if (result >= resultHein && result >= resultHinnerk) {
				medal = "GoldMedal";
				gameBase.runningInList.Add("Fiete");
				if (resultHein >= resultHinnerk) {
					gameBase.runningInList.Add("Hein");
					gameBase.runningInList.Add("Hinnerk");
				} else if (resultHinnerk > resultHein) {
					gameBase.runningInList.Add("Hinnerk");
					gameBase.runningInList.Add("Hein");
				}
				gameBase.fietePosition = 1;
			} if (result < resultHein && result >= resultHinnerk) {
				medal = "SilverMedal";
				gameBase.runningInList.Add("Hein");
				gameBase.runningInList.Add("Fiete");
				gameBase.runningInList.Add("Hinnerk");
				gameBase.fietePosition = 2;
			} if (result >= resultHein && result < resultHinnerk) {
				medal = "SilverMedal";
				gameBase.runningInList.Add("Hinnerk");
				gameBase.runningInList.Add("Fiete");
				gameBase.runningInList.Add("Hein");
				gameBase.fietePosition = 2;
			} if (result < resultHein && result < resultHinnerk) {
				medal = "BronzeMedal";
				if (resultHein >= resultHinnerk) {
					gameBase.runningInList.Add("Hein");
					gameBase.runningInList.Add("Hinnerk");
				} else if (resultHinnerk > resultHein) {
					gameBase.runningInList.Add("Hinnerk");
					gameBase.runningInList.Add("Hein");
				}
				gameBase.runningInList.Add("Fiete");
				gameBase.fietePosition = 3;
			}
			// Main is found by object name, so the scene needs a GameObject called Main that
			// carries that component.
			Main main = GameObject.Find("Main").GetComponent<Main>();
			main.registerMedal("Archery", medal);
			Invoke("preparePodium", 1.5f);
		}
	}
	
	void preparePodium () {
		gameBase.preparePodium();
	}
}
