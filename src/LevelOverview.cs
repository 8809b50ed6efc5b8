/*
 * Drives the level selection panel: it applies medals to level buttons, unlocks buttons by bundle,
 * and toggles the panel together with its buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelOverview : MonoBehaviour {

	public Main main;
	public Transform buttonHolder;
	public BundlePreviewPanel bundlePreviewPanel;

	public void Awake(){
		// Finds Main by object name, so the scene needs an object called Main with that component.
		main = GameObject.Find("Main").GetComponent<Main>();
	}

	public void selectGame(LevelButton levelButton, string gameName){
		main.setNewGame(gameName);
	}
	
	/// <summary>
	/// Button object names are matched case-insensitively to each setting's buttonName; if several
	/// settings match one button, setMedal runs for each and the last applied wins.
	/// </summary>
	public void setLevelButton(List<Hashtable> levelButtonSettings){
		foreach(Transform child in buttonHolder) {
			LevelButton lb = child.GetComponent<LevelButton>();
			if(lb){
				foreach(Hashtable lbSetting in levelButtonSettings){
					string buttonName = (string)lbSetting["buttonName"];
					string medalName = (string)lbSetting["medalName"];
					if(lb.name.ToLower() == buttonName.ToLower()){
						lb.setMedal(medalName);
					}
				}
			}
		}
	}

	public void showPanel(){
		gameObject.SetActive(true);
		enableButtons(true);
	}

	public void hidePanel(){
		gameObject.SetActive(false);
		enableButtons(false);
	}
	
	/// <summary>
	/// Unlocks every button whose bundleName matches, then hides the preview panel whether or not
	/// any button matched.
	/// </summary>
	public void unlockLevel(string bundleName){
		foreach(Transform child in buttonHolder) {
			LevelButton lb = child.GetComponent<LevelButton>();
			if(lb && lb.bundleName == bundleName){
				lb.unlockButton();
			}
		}
		bundlePreviewPanel.gameObject.SetActive(false);
	}	
	
	void enableButtons(bool enable){
		foreach(Transform child in buttonHolder) {
			LevelButton lb = child.GetComponent<LevelButton>();
			if(lb){
				lb.setEnable(enable);
			}
		}
	}
	

}
