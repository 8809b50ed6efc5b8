/*
 * Coordinates the ski-jumping game by passing prepare, start and per-frame update on to
 * gameInterface and player. It turns touches into player state changes. At the end it breaks ties,
 * ranks the three competitors' distances, fills gameBase.runningInList, registers Fiete's medal
 * and schedules the podium.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Skijumping : MonoBehaviour {

	public GameBase gameBase;
	public GameInterface gameInterface;
	public SkiJumpingPlayer player;

	public void prepare(){
        // make sure camera is in correct position:
        Vector3 camPos = Camera.main.transform.position;
        camPos.z = -4;
        Camera.main.transform.position = camPos;
        Camera.main.fieldOfView = 85;

		gameInterface.prepare ();
		player.prepare ();
	}

	public void startGame(){
		gameInterface.startGame ();
		player.startGame ();
	}

	public void onUpdate(){
		player.onUpdate ();
	}

	/// <summary>
	/// A touch when ready starts the run; when jumpingEnable, it starts a tap jump. The touch angle
	/// relative to the player's current rotation is always stored. A touch while falling after a
	/// tap jump calls resetJumping.
	/// </summary>
	public void startTouch(){
		if (player.state == SkiJumpingPlayer.State.ready) {
			player.setState (SkiJumpingPlayer.State.starting);
		} else if (player.state == SkiJumpingPlayer.State.jumpingEnable) {
			player.tapJump = true;
			player.setState (SkiJumpingPlayer.State.jumping);
		}
		player.startAngle = player.getAngle(Utils.getTouchPos(Input.mousePosition),player.player.transform.position) - player.player.transform.eulerAngles.z;
		if (player.tapJump && player.state == SkiJumpingPlayer.State.falling) {
			player.resetJumping();
		}
	}

	public void touchMove(){
	}

	public void hideStopLight (){
		gameInterface.hideStopLight ();
	}

	public void setResult(){
		
		// Ties with Fiete are broken by raising fieteDistance. The Hein check repeats because the
		// Hinnerk bump can create a new tie: Hein 50, Hinnerk 51, Fiete 50 becomes 51, then 52.
		if (gameInterface.heinDistance == gameInterface.fieteDistance) {
			gameInterface.fieteDistance += 1;
		}
		if (gameInterface.hinnerkDistance == gameInterface.fieteDistance) {
			gameInterface.fieteDistance += 1;
		}
		if (gameInterface.heinDistance == gameInterface.fieteDistance) {
			gameInterface.fieteDistance += 1;
		}
		
		// Runs after tie-breaking, so gameInterface gets the adjusted distances.
		gameInterface.setResult ();
		List<int> distances = new List<int>();
		distances.Add (gameInterface.fieteDistance);
		distances.Add (gameInterface.hinnerkDistance);
		distances.Add (gameInterface.heinDistance);
		distances.Sort ();

		// Ranking procedure.
		int fieteIndex = 0;
		// Walks from the longest to the shortest distance, so runningInList is filled best first.
		// fieteIndex is Fiete's place in the ascending list: 2 is the best, 0 the third.
		for (int i = distances.Count-1; i >= 0; i--) {
			print(""+distances[i]+" / "+gameInterface.fieteDistance);
			if (gameInterface.fieteDistance == distances[i]) {
				fieteIndex = i;
				gameBase.runningInList.Add("Fiete");
			} if (gameInterface.hinnerkDistance == distances[i]) {
				gameBase.runningInList.Add("Hinnerk");
			} if (gameInterface.heinDistance == distances[i]) {
				gameBase.runningInList.Add("Hein");
			}
		}

		string medal = "GoldMedal";
		if (fieteIndex == 1) medal = "SilverMedal";
		if (fieteIndex == 0) medal = "BronzeMedal";

		// The medal is recorded only when a "Main" object exists in the scene. The podium follows
		// 2 seconds later in either case.
		if(GameObject.Find("Main"))
		{
			Main main = GameObject.Find("Main").GetComponent<Main>();	
			main.registerMedal(gameBase.gameName, medal); 
		}
		// Ranking procedure.
		
		LeanTween.delayedCall (2, gameBase.preparePodium);
	}

	public void hideGameinterface(){
		gameInterface.reset();
	}
}
