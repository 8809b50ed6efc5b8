/*
 * Times three racers from one shared start and shows each finisher's time and place. setStartTime
 * must run first because it resets the counter and the times list. Each setEndTime call stores one
 * racer's elapsed time and writes that racer's label, and the third call ranks the times and
 * slides the three displays in, staggered by place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System;

using UnityEngine.UI;
public class RaceResultPanel : MonoBehaviour {


	private float startTime;
	private int counter;
	private float timeFiete;
	private float timeHein;
	private float timeHinnerk;

	public Text resultLabelFiete;
	public Text resultLabelHein;
	public Text resultLabelHinnerk;

	public Text positionFiete;
	public Text positionHein;
	public Text positionHinnerk;

	public CanvasGroup displayFiete;
	public CanvasGroup displayHein;
	public CanvasGroup displayHinnerk;

	bool count;
	/// <summary>
	/// Elapsed times in the order they arrive; sorted once all three are in.
	/// </summary>
	List<float> times;

	// Use this for initialization
	void Start () {

		hideDisplays ();

	}

	public void hideDisplays(){
		displayFiete.alpha = 0;
		displayHein.alpha = 0;
		displayHinnerk.alpha = 0;
	}


	public void setStartTime(){
		counter = 0;
		times = new List<float> ();
		startTime = Time.time;

	}

	public void setEndTime (string itemName) {

		if (itemName == "Fiete") {
			timeFiete = Time.time - startTime;
			times.Add (timeFiete);

			// Formatted with two decimals in the invariant culture, so the decimal separator is
			// always '.', which convertTimeToString splits on.
			string timeString = timeFiete.ToString ("F2", CultureInfo.InvariantCulture);
			convertTimeToString (timeString, resultLabelFiete);
		} else if (itemName == "Hein") {
			timeHein = Time.time - startTime;
			times.Add (timeHein);

			string timeString = timeHein.ToString ("F2", CultureInfo.InvariantCulture);
			convertTimeToString (timeString, resultLabelHein);
		}
		else if (itemName == "Hinnerk") {
			timeHinnerk = Time.time - startTime;
			times.Add (timeHinnerk);

			string timeString = timeHinnerk.ToString ("F2", CultureInfo.InvariantCulture);
			convertTimeToString (timeString, resultLabelHinnerk);
		}

		counter++;

		// The third call ranks the times whatever names came before: position i + 1 goes to every
		// racer whose time equals the i-th sorted time.
		if (counter == 3) {
			times.Sort();
			float fieteIndex = 0;
			float heinIndex = 0;
			float hinnerkIndex = 0;

			for (int i = 0; i < times.Count; i++) {
				int position = i + 1;
				if (times [i] == timeFiete) {
					positionFiete.text = position.ToString() + ".";
					fieteIndex = position;
				}
				if (times [i] == timeHein) {
					positionHein.text = position.ToString() + ".";
					heinIndex = position;

				}
				if (times [i] == timeHinnerk) {
					positionHinnerk.text = position.ToString() + ".";
					hinnerkIndex = position;
			
				}
			}



			float fadeInDuration = 0.3f;
			float posX = 0;

			// Each display fades in over 0.1 s and jumps 250 units left, then slides back with
			// easeOutBack; the delay is place / 4, so first place starts at 0.25 s, second at 0.5
			// s and third at 0.75 s.
			LeanTween.alphaCanvas (displayFiete, 1.0f, fadeInDuration / 3.0f).setDelay (fieteIndex / 4.0f);
			posX = displayFiete.transform.localPosition.x;
			LeanTween.moveLocalX (displayFiete.gameObject, posX - 250, 0.0f);
			LeanTween.moveLocalX (displayFiete.gameObject, posX, fadeInDuration).setEase( LeanTweenType.easeOutBack ).setDelay (fieteIndex / 4.0f);

			LeanTween.alphaCanvas (displayHein, 1.0f, fadeInDuration / 3.0f).setDelay (heinIndex / 4.0f);
			posX = displayHein.transform.localPosition.x;
			LeanTween.moveLocalX (displayHein.gameObject, posX - 250, 0.0f );
			LeanTween.moveLocalX (displayHein.gameObject, posX, fadeInDuration).setEase( LeanTweenType.easeOutBack ).setDelay (heinIndex / 4.0f);

			LeanTween.alphaCanvas (displayHinnerk, 1.0f, fadeInDuration / 3.0f).setDelay (hinnerkIndex / 4.0f);
			posX = displayHinnerk.transform.localPosition.x;
			LeanTween.moveLocalX (displayHinnerk.gameObject, posX - 250, 0.0f );
			LeanTween.moveLocalX (displayHinnerk.gameObject, posX, fadeInDuration).setEase( LeanTweenType.easeOutBack ).setDelay (hinnerkIndex / 4.0f);

		}
	}

	void convertTimeToString (string timeString, Text label) {
		// Example: "75.32" splits into 75 and "32", integer division gives 1 minute, restSeconds
		// is 15, and the label reads "15:32".
		string[] split = timeString.Split ('.');

		int totalSeconds = int.Parse (split[0]);

		float minutesFloat = totalSeconds / 60;
		int minutes = (int)minutesFloat;

		string minString = minutes.ToString();
		if (minutes < 10) {
			minString = minutes.ToString();
		}

		int restSeconds = totalSeconds - (60 * minutes);
		string secString = restSeconds.ToString();
		if (restSeconds < 10) {
			secString = restSeconds.ToString();
		}

		label.text = secString + ":" + split [1];
	}
}
