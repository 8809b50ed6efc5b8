/*
 * Shows a random addition task that must be answered digit by digit before a bundle purchase goes
 * ahead. showPanel stores the bundle id and builds a task. setNumber collects digits and, once
 * enough are entered, either forwards the purchase to the preview panel or shakes the task and
 * builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentalGate : MonoBehaviour {

	public BundlePreviewPanel bundlePreviewPanel;
	
	public GameObject taskHolder;
	public Text taskLabel;
	public Text resultLabel;
	
	private int result;
	private int currentResult;
	private int currentBundleID;
	
	private string resultString;
	private bool enable = true;
		
	public void setCase(){
		enable = true;
		currentResult = 0;
		resultString = string.Empty;
		// Integer Range excludes the upper bound, so each operand is 9 to 19 and the sum is 18 to
		// 38, always two digits.
		int num1 = UnityEngine.Random.Range(9, 20);
		int num2 = UnityEngine.Random.Range(9, 20);
		result = num1 + num2;
		taskLabel.text = num1 + " + " + num2 + " =";
		resultLabel.text = "__";
	}

	public void setNumber(int num){
		if(enable == false) return;
		int tempNum = num;
		// The first digit counts as tens: for 27, pressing 2 adds 20 and then pressing 7 adds 7.
		if(currentResult == 0){
			tempNum = num * 10;
		}
		resultString = resultString + num.ToString();
		currentResult = currentResult + tempNum;
		resultLabel.text = resultString;
		if(resultString.Length >= result.ToString().Length){
			if(currentResult == result){
				bundlePreviewPanel.purchaseBundle(currentBundleID);
			}else{
				float xPos = taskHolder.transform.localPosition.x;
				LeanTween.moveLocalX(taskHolder, xPos - 70, 0.1f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
					LeanTween.moveLocalX(taskHolder, xPos + 70, 0.1f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
						LeanTween.moveLocalX(taskHolder, xPos - 35, 0.08f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
							LeanTween.moveLocalX(taskHolder, xPos + 35, 0.06f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
								LeanTween.moveLocalX(taskHolder, xPos, 0.04f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
									LeanTween.cancel(taskHolder);
									// Input stays blocked until setCase re-enables it 0.7 s after
									// the shake ends.
									enable = false;
									LeanTween.delayedCall(0.7f, setCase);
								});
							});
						});
					});
				});
			}
		}
	}
	
	public void showPanel(int bundleID){
		currentBundleID = bundleID;
		setCase();
		gameObject.SetActive(true);
	}
	
	public void hidePanel(){
		gameObject.SetActive(false);
	}
}
