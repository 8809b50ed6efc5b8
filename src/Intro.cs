/*
 * Plays the opening sequence and then loads the main framework. Start loads content and bundle
 * data. startIntro starts the ambient sound and schedules each sound cue at a fixed delay in
 * seconds, plus closeBlend, timed to the intro animation's length. closeBlend closes the pinhole,
 * which adds a progress bar and half a second later loads the "Framework" scene additively while
 * reporting progress. The progress bar's openScene callback then initialises Main, destroys the
 * intro objects and reopens the pinhole.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour {
	
	public Main main;
	public Spine.Unity.SkeletonAnimation skeletonAnimation;
	public GameObject soundHolder;
	public GameObject startFiete;
	void Start () {
		ContentData.loadData();
		BundleSettings.setData();
	}
	public void startIntro(){
		float swooshTime = skeletonAnimation.skeleton.Data.FindAnimation("fiete_in").Duration;
		// For example, a 2 s intro animation closes the blend at 2.7 s.
		InvokeRepeating("closeBlend", swooshTime+.7f,0);
		SoundFX.playSound("atmo","SFX");
		InvokeRepeating("playSwoosh",.8f,0f);
		InvokeRepeating("playFiete",1.8f,0f);
		InvokeRepeating("playSwoosh",3.3f,0f);
		InvokeRepeating("playSwoosh",3.9f,0f);
		InvokeRepeating("playFieteJump",5f,0f);
		InvokeRepeating("playShot",5.7f,0f);
		InvokeRepeating("playSteps",6.3f,0f);
		InvokeRepeating("playStadion",6.7f,0f);
		InvokeRepeating("stopAtmo",5f,0f);
		InvokeRepeating("playSilence",4.5f,0f);
	}
	private void stopAtmo(){
		SoundFX.stopSound("atmo","SFX");
    }
	private void playSilence(){
		SoundFX.playSound("silence","SFX");
	}
	private void playSteps(){
		SoundFX.playSound("steps","SFX");
    }
    private void playSwoosh(){
		SoundFX.playSound("swoosh","SFX");
    }
	private void playFieteJump(){
		SoundFX.playSound("jumpFiete","SFX");
    }
	private void playFiete(){
		SoundFX.playSound("fiete","SFX");
    }
	private void playShot(){
		SoundFX.playSound("startShot","SFX");
    }
	private void playStadion(){
		SoundFX.playSound("stadion","SFX");
    }
	private void closeBlend(){
		Pinhole.close(addProgressbar);
	}
	private void addProgressbar(){
		Progressbar.add(openScene, "startpage", false);
		InvokeRepeating ("loadScene", 0.5f, 0f);
	}
	
	public void loadScene(){
		StartCoroutine(loadAsync());
	}
	
	IEnumerator loadAsync() {
		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync("Framework");
		while (!asyncOperation.isDone) {
			yield return asyncOperation.isDone;
			// AsyncOperation.progress runs from 0 to 1, so it is scaled to a percentage.
			Progressbar.setPercent(asyncOperation.progress*100);
		}
	}
	
	private void openScene(){
		main.init();
		Destroy(gameObject);
		Destroy(soundHolder);
		Destroy(startFiete);
		if(UI.instance.moreAppsButton.isInit) UI.showMoreAppsButton();
		Pinhole.open(Main.onFirstOpen);
	}
	void Update () {
		// Escape, which is also the Android back button, quits the app.
		if (Input.GetKeyDown (KeyCode.Escape)) { 			
			Application.Quit();
			print ("Quit");
		}
	}
}
