/*
 * Buy button for one bundle id. Pressing nudges face and text down one unit and blocks camera
 * dragging. Moving off the button restores them and cancels the press. Releasing animates them
 * back, and the face tween's completion calls setCallBack; Start sets callback to
 * openParentalGate. openParentalGate opens the gate when Utils reports a connection and otherwise
 * closes the preview panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Klasse für den Kauf-Knopf im Kauf-Panel
/// </summary>
public class PurchaseButton : ButtonBase, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

	
	//referenzen
	public BundlePreviewPanel bundlePreviewPanel;
	public Text label;
	public int bundleID;
	public Text textField;
	
	private Vector3 faceStartPosition;
	private Vector3 textStartPosition;
	
	void Start () {
		callback = new onUpEvent(openParentalGate);
		// Rest positions are captured once so that later tweens return to the same spot.
		faceStartPosition = face.transform.position;
		textStartPosition = textField.gameObject.transform.position;
	}
	
	public void setLabel(){
		label.text = ContentData.getLabelText("purchaseButtonLabel");
	}
	
	private void openParentalGate(){
		if(Utils.checkInternetConnection()){
			bundlePreviewPanel.openParentalGate(bundleID);
		}else{
			bundlePreviewPanel.closePanel();
		}
	}	
	public override void OnPointerDown(PointerEventData eventData){
		// Ignored during a press, before the last press has finished, or while disabled.
		if(mouseIsDown != true && finished == true && enable == true){
			killTweens();
			LeanTween.moveY (face, faceStartPosition.y-1, 0.05f);
			LeanTween.moveY (textField.gameObject, textStartPosition.y-1, 0.05f);
			exitButton = false;
			mouseIsDown = true;
			finished = false;
			SoundFX.playSound("buttonDown", "GUISounds");
			CameraDrag.setEnable(false);
		}
	}
	
	public override void OnPointerExit(PointerEventData eventData){
		if(mouseIsDown == true){
			killTweens();
			LeanTween.moveY (face, faceStartPosition.y, 0.2f);
			LeanTween.moveY (textField.gameObject, textStartPosition.y, 0.2f);
			exitButton = true;
			mouseIsDown = false;
			// An exit counts as a cancelled press, so the button is ready again straight away.
			finished = true;
			setEnable(true);
			if(enableCameraDrag == true)CameraDrag.setEnable(true);
			SoundFX.playSound("buttonUp", "GUISounds");
		}
	}
	
	public override void OnPointerUp(PointerEventData eventData){
		if(mouseIsDown == true && enable == true){
			LeanTween.moveY (face, faceStartPosition.y, 0.2f).setOnComplete(setCallBack);
			LeanTween.moveY (textField.gameObject, textStartPosition.y, 0.2f);
			if(enableCameraDrag == true)CameraDrag.setEnable(true);
			SoundFX.playSound("buttonUp", "GUISounds");
			mouseIsDown = false;
		}
	}


}
