/*
 * Shows the final podium. GameBase calls setPositions with the finishing order, which places the
 * three characters, fades in the end buttons and starts the applause 0.8 s later. replayGame asks
 * Main to replay the last game, while closePanel fades the applause, closes the pinhole and then
 * returns to the level overview.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Podium : MonoBehaviour {

	/// <summary>
	/// Standing spots by finishing place, with first place at index 0; there must be at least as
	/// many entries as names in runningInList.
	/// </summary>
	public List <Transform> positions;

	public GameBase gameBase;
	public GameEndScreenButtons buttons;

	public CharacterFrontal fiete, hein, hinnerk;
	public Image sky;

	void Start() {
		sky.color = ColorTheme.skyColor;
	}

	public void setPositions( List<string> runningInList ){
		Camera.main.orthographic = false;

		// Name matching ignores case, and the list index serves as both the spot and the animation
		// index, so 0 is the winner.
		for (int i = 0; i < runningInList.Count; i++) {
			string player = runningInList [i];
			if (player.ToLower () == "fiete") {
				fiete.transform.position = positions [i].position;
				fiete.setAnimation (i);
			} else if (player.ToLower () == "hein") {
				hein.transform.position = positions [i].position;
				hein.setAnimation (i);
			} else if (player.ToLower () == "hinnerk") {
				hinnerk.transform.position = positions [i].position;
				hinnerk.setAnimation (i);
			}
		}

		buttons.fadeIn ();

		InvokeRepeating ("playSounds", 0.8f, 0);
	}

	public void playSounds () {
		SoundFX.setVolume (1.0f, "startFinalApplaus", "GUISounds");
		SoundFX.setVolume (1.0f, "loopFinalApplaus", "GUISounds");

		SoundFX.playSound ("startFinalApplaus", "GUISounds");

		SoundFX.playSound ("loopFinalApplaus", "GUISounds");

		// Plays the loop once more 2 s later.
		InvokeRepeating ("loopAplaus", 2, 0);
	}

	public void loopAplaus(){
		SoundFX.playSound ("loopFinalApplaus", "GUISounds");
	}

	public void stopSounds(){
		SoundFX.fadeToVolume (0f, 0.15f, "loopFinalApplaus", "GUISounds");
		SoundFX.fadeToVolume (0f, 0.15f, "gameApplaus");
	}

	public void closePanel() {
		stopSounds ();
		Pinhole.close (hidePanel);
	}

	public void replayGame(){
		CameraDrag.setEnable ( false );

		stopSounds ();

		if (GameObject.Find ("Main")) {
			Main main = GameObject.Find ("Main").GetComponent <Main> ();
			main.replayLastGame ();
		}

		SoundFX.stopSound ("tutorialAtmo", "GUISounds");
		SoundFX.stopSound ("startFinalApplaus", "GUISounds");
		SoundFX.stopSound ("loopFinalApplaus", "GUISounds");
		SoundFX.stopSound ("fanfar", "GUISounds");
	}

	void hidePanel() {
		gameObject.SetActive (false);

		if (GameObject.Find ("Main")) {
			Main main = GameObject.Find ("Main").GetComponent <Main> ();
			main.resetLevelOverview ();
		}

		SoundFX.stopSound ("tutorialAtmo", "GUISounds");
		SoundFX.stopSound ("startFinalApplaus", "GUISounds");
		SoundFX.stopSound ("loopFinalApplaus", "GUISounds");
		SoundFX.stopSound ("fanfar", "GUISounds");
	}

	void onComplete() {
		if (ContentData.xmlData == null) {
			Pinhole.open (null);
		}
	}
}
