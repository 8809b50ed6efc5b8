/*
 * Runs one round of a winter mini-game, and the discipline references assigned in the Inspector
 * decide which prepare, start, update and result calls run. Control goes from the start screen to
 * prepareScene, then setToPreparePosition, then startGame (often after a countdown), then Update
 * every frame while gameEnable is true. A result method (finishRace, addRunningInItem,
 * setRaceResult, setGoalResult or setResult) fills runningInList and ends in preparePodium,
 * setPodium and showPodium. runningInList holds the finishing order that Podium reads, while
 * gameEnable, mouseIsDown and autoStepBack carry state between Update and the calls scheduled with
 * LeanTween.delayedCall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class GameBase : MonoBehaviour {

	/// <summary>
	/// Each discipline reference that is assigned switches on its branch in prepareScene,
	/// setToPreparePosition, startGame, Update and the result code; an unassigned one fails Unity's
	/// null check and is skipped.
	/// </summary>
	public Skijumping skijumping;
	public Freestyle freestyle;
	public PointBehaviour figureSkating;
	public AlpinCross alpinCross;
	public CrossCountrySkiing crossCountrySkiing;
	public IceHockey iceHockey;
	public SkiSlalom skiSlalom;
	public SuperG superG;
	public Luge luge;
	public Biathlon biathlon;
	public Shorttrack shorttrack;
	public Curling curling;


	[Space]
	public string gameName;
	public Pistol pistol;

	public Character fiete;
	public Character hein;
	public Character hinnerk;
	public List<Character> rivals;

	public Podium podium;
	public GameObject scene;
	public GameStartScreen gameStartScreen;
	public GameInterface gameInterface;

	[HideInInspector]
	public int chrashCount = 0;
	[HideInInspector]
	public int fietePosition;
	[HideInInspector]
	public bool mouseIsDown = false;
	[HideInInspector]
	public bool gameEnable = false;
	[HideInInspector]
	public bool syncGameCamera = false;

	bool move = false;
	bool startPreparePodium = false;
	/// <summary>
	/// If this is still true 60 seconds after startGame, resetGame leaves the game; any press in
	/// the speed skating or luge input code clears it.
	/// </summary>
	bool autoStepBack = false;

	string medalName;

	/// <summary>
	/// Start method of the current discipline, fired by setCountdown after the beep; it must be
	/// assigned before setCountdown is called.
	/// </summary>
	public System.Action startCallback;


	[HideInInspector]
	public List<string> runningInList = new List<string>();

	[HideInInspector]
	public bool stopClick;

	/// <summary>
	/// Centres the game object and the camera on x and y 0, keeping the camera's z.
	/// </summary>
	void Start(){
		transform.position = new Vector3 (0, 0, 0);
		Camera.main.transform.position = new Vector3 (0, 0, Camera.main.transform.position.z);

		// On a normal start the scene stays hidden behind the start screen until the player
		// starts; on a replay the start screen is skipped and preparation runs on timers.
		if (!Main.replayGame) {
			
			scene.SetActive (false);

		} else {

			gameStartScreen.gameObject.SetActive (false);

			if (!skiSlalom) {
				prepareScene();
				LeanTween.delayedCall(gameObject, 1, setToPreparePosition);
			} else {
				scene.SetActive (false);
				LeanTween.delayedCall(gameObject, 0.5f, startPrepair);
			}
		}
		// The podium stays hidden until setPodium.
		podium.gameObject.SetActive (false);
	}

	/// <summary>
	/// Replay path for ski slalom: shows and prepares the scene, then moves on to
	/// setToPreparePosition after 1 s.
	/// </summary>
	void startPrepair(){
		scene.SetActive (true);
		prepareScene ();
		LeanTween.delayedCall(gameObject, 1, setToPreparePosition);
	}

	/// <summary>
	/// Enables game(s)
	/// </summary>
	public void ativateGame() {
        gameStartScreen.setStartbutton (true);
    }

	/// <summary>
	/// Deativates game(s)
	/// </summary>
    public void deativateGame() {
		// Each part is checked first because it may be unassigned or already destroyed, as the
		// start screen is after setToPreparePosition.
		if (pistol) {
			Destroy (pistol.gameObject);
		}
		if (gameInterface) {
			gameInterface.reset ();
		}
		if (gameStartScreen) {
			gameStartScreen.setStartbutton (false);
		}
		// Fades the atmosphere and game applause to silence over 0.15 s.
		SoundFX.fadeToVolume (0.0f, 0.15f, "atmo");
		SoundFX.fadeToVolume (0.0f, 0.15f, "gameApplaus");
    }

	/// <summary>
	/// Shows the scene and lets each assigned discipline set up its objects; cross-country skiing
	/// and figure skating are not prepared here.
	/// </summary>
	public void prepareScene(){
		scene.SetActive (true);
		if (skijumping) {
			skijumping.prepare ();
		}
		if (freestyle) {
			freestyle.prepare ();
		}
		if (superG) {
			superG.prepare ();
		}
		if (skiSlalom) {
			skiSlalom.prepare ();
		}
		if (shorttrack) {
			shorttrack.prepare ();
		}
		if (luge) {
			luge.prepare ();
		}
		if (alpinCross) {
			alpinCross.prepare ();
		}
		if (curling) {
			curling.prepare ();
		}
		if (iceHockey) {
			iceHockey.prepare ();
		}
		if (biathlon) {
			biathlon.prepare ();
		}
	}

	/// <summary>
	/// Called once the scene is visible: removes the start screen, brings in the pistol and
	/// schedules each discipline's next step, mostly startGame after 1 s; cross-country skiing and
	/// biathlon get their own preparation after 0.75 s, figure skating prepares at once, and
	/// shorttrack only shows the game interface.
	/// </summary>
	public void setToPreparePosition(){
		if (gameStartScreen) {
			Destroy (gameStartScreen.gameObject);
			// Cleared at once so later checks skip the screen being destroyed.
			gameStartScreen = null;
		}
		if (pistol) {
			pistol.moveIn ();
		}
		if (skijumping) {
			LeanTween.delayedCall(gameObject, 1.0f, startGame);
		}
		if (freestyle) {
			LeanTween.delayedCall(gameObject, 1.0f, startGame);
		}
		if (crossCountrySkiing) {
			LeanTween.delayedCall(gameObject, 0.75f, crossCountrySkiing.startPrepareAnim);
		}
		if (biathlon) {
			LeanTween.delayedCall(gameObject, 0.75f, biathlon.setGetSet);
		}
		if (figureSkating) {
			figureSkating.prepare ();
		}
		if (luge) {
			LeanTween.delayedCall(gameObject, 1.0f, startGame);
		}
		if (superG) {
			LeanTween.delayedCall(gameObject, 1.0f, startGame);
		}
		if (skiSlalom) {
			LeanTween.delayedCall(gameObject, 1.0f, startGame);
		}
		if (shorttrack) {
			gameInterface.gameObject.SetActive (true);
		}
		if (alpinCross) {
			// Alpine cross prepares the characters at 0.5 s and starts at 1 s.
			LeanTween.delayedCall (gameObject, 0.5f, prepareGame);
			LeanTween.delayedCall(gameObject, 1.0f, startGame);
		}
		UI.showPanel ();
	}

	/// <summary>
	/// Prepare the game for the podium
	/// </summary>
	public void preparePodium(){

		// Stops the speed skating deceleration in Update once the podium is under way.
		startPreparePodium = true;

		if( gameInterface ){
			gameInterface.reset ();
		}

		// setPodium runs after the pinhole transition has closed, so the camera and scene switch
		// happen out of view.
		Pinhole.close (setPodium);
		SoundFX.stopSound("atmo");
	}

	void setPodium(){

		syncGameCamera = false;

		// Switches to a perspective camera at z -10 looking straight ahead; the podium is placed
		// 10 units in front of it, which is z 0.
		Camera.main.orthographic = false;
		Camera.main.transform.position = new Vector3 (0, 0, -10);
		Camera.main.transform.eulerAngles = new Vector3 (0, 0, 0);
		Camera.main.fieldOfView = 75.0f;

		CameraDrag.setGameObjectActive (true);

		podium.transform.position = new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z + 10);
		podium.gameObject.SetActive (true);
		podium.setPositions (runningInList);

		scene.SetActive (false);

		// Waits 0.4 s before reopening the pinhole.
		LeanTween.delayedCall (gameObject, 0.4f, showPodium);
	}

	void showPodium(){
		RenderSettings.fog = false;
		Pinhole.open (null);
	}

	/// <summary>
	/// Prepares the game.
	/// </summary>
	public void prepareGame(){

		// Prepares the three characters and runs the prepare call of skijumping, freestyle and
		// alpine cross again; setToPreparePosition calls this for alpine cross.
		if (fiete) {
			fiete.prepare ();
		}
		if (hein) {
			hein.prepare ();
		}
		if (hinnerk) {
			hinnerk.prepare ();
		}

		if (skijumping) {
			skijumping.prepare ();
		}

		if (freestyle) {
			freestyle.prepare ();
		}
		if (alpinCross) {
			alpinCross.prepare ();
		}
	}

	/// <summary>
	/// Starts the game.
	/// </summary>
	public void startGame(){
		// gameEnable lets Update take input; setPodium clears syncGameCamera again.
		gameEnable = true;
		syncGameCamera = true;
		// Starts the 200-frame wait before stopClick is set.
		StartCoroutine (setStopClick ());

		// Speed skating starts the interface and both rivals at once, while Fiete starts on the
		// player's first press in Update.
		if (gameName == "SpeedSkating") {
			gameInterface.startGame ();
			hein.autoMove ();
			hinnerk.autoMove ();
		}

		if (biathlon) {
			biathlon.startGame ();
		}

		// Countdown disciplines store their start method first, so that setCountdown fires it 2.1
		// s after the beep.
		if (skijumping) {
			startCallback =  skijumping.startGame;
			setCountdown ();
		}
		if (freestyle) {
			startCallback =  freestyle.startGame;
			setCountdown ();
		}

		if (alpinCross) {
			alpinCross.setGetSet ();
			startCallback = alpinCross.startGame;
			setCountdown ();
		}

		if (crossCountrySkiing) {
			gameInterface.startGame ();
			crossCountrySkiing.startGame ();
		}
		if (luge) {
			startCallback = luge.startGame;
			setCountdown ();
		}
		if (superG) {
			startCallback = superG.startGame;
			setCountdown ();
		}
		if (skiSlalom) {
			startCallback = skiSlalom.startGame;
			setCountdown ();
		}

		if (shorttrack) {
			shorttrack.startGame ();
		}

		// Arms the idle timeout: if no input clears autoStepBack within 60 s, resetGame steps back
		// for the disciplines it lists.
		autoStepBack = true;

		LeanTween.delayedCall (gameObject, 60.0f, resetGame);
	}

	/// <summary>
	/// Sets the countdown.
	/// </summary>
	public void setCountdown(){
		SoundFX.playSound ("startBeep");
		LeanTween.delayedCall (gameObject, 2.1f, startCallback);
	}

	public void stopAutoStepBack(){
		autoStepBack = false;
	}

	/// <summary>
	/// Resets the game.
	/// </summary>
	public void resetGame(){

		// Only these disciplines step back on their own; skijumping and freestyle are not listed.
		if (alpinCross || luge || superG || skiSlalom || crossCountrySkiing || gameName == "SpeedSkating" || biathlon ) {
			if (autoStepBack) {
				gameInterface.reset ();

				if (GameObject.Find ("Main")) {
					Main main = GameObject.Find ("Main").GetComponent <Main> ();
					main.stepBack ();
				}
			}
		}
	}


	/// <summary>
	/// Sets stopClick after a short delay so the initial click (touch) is ignored.
	/// </summary>
	IEnumerator setStopClick() {
		// Waits for the end of the current frame, then 200 more frames, which at 60 fps is about
		// 3.3 s.
		yield return new WaitForEndOfFrame();
		for( int i = 0 ; i < 200 ; i++ ){
			yield return null;
		}
		stopClick = true;
	}

	void Update(){

		// Run game
		if (gameEnable) {

			// Speed skating reads touches on a device and the left mouse button in the editor, and
			// both paths work the same way: the first press starts Fiete, every press raises his
			// speed, and a release records the click time.
			if (gameName == "SpeedSkating") {

				if (!Application.isEditor) {

					if (Input.touchCount > 0) {

						stopAutoStepBack ();


						foreach (Touch touch in Input.touches) {
							if (touch.phase == TouchPhase.Began) {
								move = true;

								if (!fiete.hasStarted) {
									fiete.startMove ();
								}


								mouseIsDown = true;
								fiete.setSpeed ();
							}

							if (touch.phase == TouchPhase.Ended) {
								mouseIsDown = false;
								fiete.setLastClickTime ();
							}
						}
					}
				} else {
					if ( Input.GetMouseButtonDown (0) ) {


						stopAutoStepBack ();

						move = true;

						if (!fiete.hasStarted) {
							print ("***");
							fiete.startMove ();
						}


						mouseIsDown = true;
						fiete.setSpeed ();
					}

                    if (Input.GetMouseButtonUp (0)) {
						mouseIsDown = false;
						fiete.setLastClickTime ();
					}
				}



				// Runs every frame whether or not input arrived: Fiete slows down, his position
				// updates, and each character allowed to move advances.
				fiete.decelerate ();
				fiete.setPosition ();
				if (fiete.enableToMove) {
					fiete.move ();
				}

				if (hein.enableToMove) {
					hein.move ();
				}

				if (hinnerk.enableToMove) {
					hinnerk.move ();
				}

			} else {
				// The branches form an else-if chain checked in this order, so at most one
				// discipline is updated per frame, and luge, SuperG, slalom and shorttrack are
				// only updated until their finished flag is set.
				if (biathlon) {
					 
					biathlon.onUpdate ();

				}

				// Luge
				else if (luge && !luge.finished) {

					// Refreshes the stopwatch display each frame while the interface has one.
					if (gameInterface.stopWatch) {
						gameInterface.setStopWatch ();
					}

					if (luge.gameStarted) {
						if (Input.GetMouseButtonDown (0)) {
							stopAutoStepBack ();
							luge.setMouseDown ();
							mouseIsDown = true;
						}

						if (Input.GetMouseButtonUp (0)) {
							mouseIsDown = false;
							luge.onMouseUp ();
						}

						if (!luge.finished) {
							luge.move (mouseIsDown);
						}
						luge.updatePosition ();

					} else {
						// Before the luge run starts, a press is only taken during the accelerate
						// state.
						if (Input.GetMouseButtonDown (0) && luge.state == Luge.State.accelerate) {
							luge.setMouseDown ();
							mouseIsDown = true;
						}
					}
				}

				// SuperG
				else if (superG && !superG.finished) {
					if (gameInterface.stopWatch) {
						gameInterface.setStopWatch ();
					}

					if( superG.gameStarted ){
						superG.onUpdate ();
					}
				}

				// SkiSlalom
				else if (skiSlalom && !skiSlalom.finished) {
					if (gameInterface.stopWatch) {
						gameInterface.setStopWatch ();
					}
					if( skiSlalom.gameStarted ){
						skiSlalom.onUpdate ();
					}
				}

				// Shorttrack
				else if (shorttrack && !shorttrack.finished) {
					if (gameInterface.stopWatch) {
						gameInterface.setStopWatch ();
					}

					if (shorttrack.gameStarted ){
						shorttrack.onUpdate ();

					}
				}

				// Skijump
				else if (skijumping) {
					if (Input.GetMouseButtonDown (0)) {
						mouseIsDown = true;
						skijumping.startTouch ();
					}
					if (Input.GetMouseButtonUp (0)) {
						mouseIsDown = false;
					}

					// While the button is held, the jump gets a touchMove call every frame.
					if (mouseIsDown) {
						skijumping.touchMove ();
					}
					skijumping.onUpdate ();
				}


				// Freestyle
				else if (freestyle) {
					if (Input.GetMouseButtonDown (0)) {
						mouseIsDown = true;
						freestyle.startTouch ();
					}
					if (Input.GetMouseButtonUp (0)) {
						freestyle.stopTouch ();
						mouseIsDown = false;
					}

					freestyle.onUpdate ();
				}
			}


		} else {

			// With the game off, speed skating keeps slowing Fiete until podium preparation
			// begins, and biathlon keeps its own update running.
			if (!startPreparePodium)  {
				if (gameName == "SpeedSkating") { 
					fiete.deccelerate ();
				}
			}

			if (biathlon) {
				biathlon.onUpdate ();
			}
		}
	}

	/// <summary>
	/// Adds running item (fiete, hein, hinnerk) to the list.
	/// </summary>
	/// <param name="playerName">Player name.</param>
	public void addRunningInItem(string playerName){
		gameInterface.setTime (playerName);

		runningInList.Add ( playerName );
		// The third finisher ends the round: the result is shown, fietePosition becomes the medal
		// (1 gold, 2 silver, 3 bronze, otherwise an empty name), the medal is registered with Main
		// if it exists, and the podium follows after 1.5 s, or 3 s for race games.
		if( runningInList.Count >= 3 ){

			if (gameInterface) {
				gameInterface.setResult ();
			}

			medalName = string.Empty;
			if(fietePosition == 1){
				medalName = "GoldMedal";
			}
			if(fietePosition == 2){
				medalName = "SilverMedal";
			}
			if(fietePosition == 3){
				medalName = "BronzeMedal";
			}

			if (GameObject.Find ("Main")) {
				Main main = GameObject.Find ("Main").GetComponent <Main> ();
				main.registerMedal (gameName, medalName);
			}

			gameEnable = false;

			float delay = 1.5f;
			if(gameInterface.gameType == GameInterface.GameType.race){
				delay = 3.0f;
			}

			LeanTween.delayedCall (gameObject, delay, preparePodium);
		}
	}

	/// <summary>
	/// Turns three race times into the finishing order and Fiete's medal, registers the medal with
	/// Main when it exists, and shows the podium after delay seconds.
	/// </summary>
	public void setRaceResult(string gameName, float delay, float fieteResult, float heinResult, float hinnerkResult) {

		List<float> times = new List<float> ();
		times.Add (fieteResult);
		times.Add (heinResult);
		times.Add (hinnerkResult);
		// Times are sorted ascending, so the lowest time wins. Each name is added once, at its
		// first matching slot, so Fiete wins a tie.
		times.Sort ();
		int fieteIndex = 0;

		for (int i = 0; i < times.Count; i++) {

			if(fieteResult == times[i] && !runningInList.Contains ("Fiete")){
				fieteIndex = i;
				runningInList.Add ("Fiete");
			}
			if(heinResult == times[i] && !runningInList.Contains ("Hein")){
				runningInList.Add ("Hein");
			}	

			if(hinnerkResult == times[i] && !runningInList.Contains ("Hinnerk")){
				runningInList.Add ("Hinnerk");
			}	

		}

		// Example: Fiete 12.4, Hein 11.9 and Hinnerk 13.0 sort to 11.9, 12.4, 13.0, giving the
		// order Hein, Fiete, Hinnerk and fieteIndex 1, so Fiete gets silver.
		string medal = "GoldMedal";
		if (fieteIndex == 1) {
			medal = "SilverMedal";
		}
		if (fieteIndex == 2) {
			medal = "BronzeMedal";
		}

		if (GameObject.Find ("Main")) {
			Main main = GameObject.Find ("Main").GetComponent <Main> ();
			main.registerMedal (gameName, medal);
		}

		LeanTween.delayedCall (delay, preparePodium);

	}

	/// <summary>
	/// Maps Fiete's success count from the game interface to a medal and a fixed finishing order: 2
	/// gives gold with Fiete first, and 0 gives bronze with Fiete last.
	/// </summary>
	public void setGoalResult (string gameName, float delay) {

		string medal = "GoldMedal";

		if (gameInterface.fieteSuccess == 2) {
			medal = "GoldMedal";
			runningInList.Add ("Fiete");
			runningInList.Add ("Hein");
			runningInList.Add ("Hinnerk");

		}
		if (gameInterface.fieteSuccess == 1) {

			medal = "SilverMedal";
			// With one success Fiete is second, and the rival with more successes goes first.
			if (gameInterface.hinnerkSuccess > gameInterface.heinSuccess) {
				runningInList.Add ("Hinnerk");
				runningInList.Add ("Fiete");
				runningInList.Add ("Hein");
			} else if (gameInterface.hinnerkSuccess < gameInterface.heinSuccess) {
				runningInList.Add ("Hein");
				runningInList.Add ("Fiete");
				runningInList.Add ("Hinnerk");
			}
		}

		if (gameInterface.fieteSuccess == 0) {
			medal = "BronzeMedal";
			runningInList.Add ("Hinnerk");
			runningInList.Add ("Hein");
			runningInList.Add ("Fiete");
		}

		if (GameObject.Find ("Main")) {
			Main main = GameObject.Find ("Main").GetComponent <Main> ();
			main.registerMedal (gameName, medal);
		}

		LeanTween.delayedCall (delay, preparePodium);
	}

	/// <summary>
	/// Here a higher result is better, and a tie goes to Fiete because every comparison on his side
	/// uses &gt;=.
	/// </summary>
	public void setResult (string gameName, float delay, float result, float heinResult, float hinnerkResult) {
		// Starts the final applause silent and fades it up to 0.38 over 2 s.
		SoundFX.setVolume (0.0f, "finalApplaus");
		SoundFX.playSound ("finalApplaus");
		SoundFX.fadeToVolume (0.38f, 2, "finalApplaus");

		string medal = "BronzeMedal";

		print ( result + " * " + heinResult + " * " + hinnerkResult );

		if (result >= heinResult && result >= hinnerkResult) {
			medal = "GoldMedal";
			runningInList.Add ("Fiete");
			if (heinResult >= hinnerkResult) {
				runningInList.Add ("Hein");
				runningInList.Add ("Hinnerk");
			} else if (hinnerkResult > heinResult) {
				runningInList.Add ("Hinnerk");
				runningInList.Add ("Hein");
			}
			fietePosition = 1;
		}
		// Example: result 8, Hein 9 and Hinnerk 7 fails the first test (8 < 9) and matches this
		// one, giving Hein, Fiete, Hinnerk and silver.
		if (result < heinResult && result >= hinnerkResult) {
			medal = "SilverMedal";
			runningInList.Add ("Hein");
			runningInList.Add ("Fiete");
			runningInList.Add ("Hinnerk");
			fietePosition = 2;
		}
		if (result >= heinResult && result < hinnerkResult) {
			medal = "SilverMedal";
			runningInList.Add ("Hinnerk");
			runningInList.Add ("Fiete");
			runningInList.Add ("Hein");
			fietePosition = 2;
		}

		if (result < heinResult && result < hinnerkResult) {
			medal = "BronzeMedal";
			if (heinResult >= hinnerkResult) {
				runningInList.Add ("Hein");
				runningInList.Add ("Hinnerk");
			} else if (hinnerkResult > heinResult) {
				runningInList.Add ("Hinnerk");
				runningInList.Add ("Hein");
			}
			runningInList.Add ("Fiete");
			fietePosition = 3;
		}

		if (GameObject.Find ("Main")) {
			Main main = GameObject.Find ("Main").GetComponent <Main> ();
			main.registerMedal (gameName, medal);
		}

		LeanTween.delayedCall (delay, preparePodium);
    }

	/// <summary>
	/// Registers a player crossing the finish line.
	/// </summary>
	/// <returns>The number of players that have finished.</returns>
	/// <param name="playerName">Player name.</param>
	public int finishRace(string playerName){

		// A name already in runningInList is ignored, so repeated finish-line hits count once; the
		// list size is returned either way.
		if (!runningInList.Contains ( playerName )) {
			
			runningInList.Add (playerName);

			// Set the medal
			if (playerName == "Fiete") {
				// Fiete's medal depends on how many names are in the list when he arrives.
				if (runningInList.Count == 1) {
					medalName = "GoldMedal";
				} else if (runningInList.Count == 2) {
					medalName = "SilverMedal";
				} else if (runningInList.Count == 3) {
					medalName = "BronzeMedal";
				}
			}

			if (alpinCross || gameName == "SpeedSkating" || crossCountrySkiing || biathlon || shorttrack) { 

				// Shorttrack skips the per-player interface updates but still gets the applause
				// for the first finisher.
				if (!shorttrack) {
					gameInterface.setTime (playerName);
					gameInterface.setPosition (runningInList.Count, playerName);
					gameInterface.setResultLabel (playerName);
					gameInterface.fadeInResult (playerName);
				}

				if (runningInList.Count == 1) {
					SoundFX.playSound ("finalApplaus");
				}
			}

			// The third finisher ends the round: input stops, the medal is registered and the
			// podium follows after 3 s.
			if (runningInList.Count >= 3) {

				gameEnable = false;

				if (GameObject.Find ("Main")) {
					Main main = GameObject.Find ("Main").GetComponent <Main> ();
					main.registerMedal (gameName, medalName);
				}

				LeanTween.delayedCall (gameObject, 3.0f, preparePodium);
			}
		}

		return runningInList.Count;
	}
}
