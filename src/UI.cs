/*
 * Persistent singleton holding the navigation buttons and the bundle preview. Its static methods
 * switch them between start page, level overview, game and purchase preview states. Awake
 * registers the instance, keeps it across scene loads and hides it until a state method activates
 * it. The state methods show or hide the IPA buttons depending on whether both bundles are
 * unlocked.
 */
using UnityEngine;

public class UI : MonoBehaviour {
	
	public ButtonBase homeButton;
	public MoreAppsButton moreAppsButton;
	public OpenIPAButton openIPAButton;
	public OpenIPAButton overviewIPAButton;
	public BundlePreviewPanel bundlePreviewPanel;
	public TopNavi topNavi;
	public CloseBundlePreviewButton closeButtonBundle;
	
	public static UI instance;
	
	private GameObject overviewForeground;
	
	private float defaultAppButtonPosition;
	
	void Awake () {
		DontDestroyOnLoad(gameObject);
		instance = this;
		gameObject.SetActive(false);
	}
	
	public static void initItems(){
		instance.openIPAButton.setButton();
		instance.bundlePreviewPanel.setPanel();
	}
	
	public static void hideHomeButton(){
		instance.homeButton.gameObject.SetActive(false);
	}
		
	/// <summary>
	/// These wrappers do nothing before Awake has set instance, while the other static methods use
	/// instance directly.
	/// </summary>
	public static void setStartpage(){
		if(instance){instance.setStartpageButtons();}
	}
	
	public static void setLevelOverview(){
		if(instance){instance.setLevelOverviewButtons();}
	}
	
	public static void setGame(){
		if(instance){instance.setGameButtons();}
	}
	
	public static void showPanel(){
		if(instance){instance.setActive();}
	}
	
	public static void hidePanel(){
		if(instance){instance.setInactive();}
	}
	
	public static void hideIAPButtons(){
		instance.openIPAButton.gameObject.SetActive(false);
		instance.overviewIPAButton.gameObject.SetActive(false);
	}
	
	public static void hideMoreAppsButton(){
		instance.moreAppsButton.hide();
	}
	
	public static void showMoreAppsButton(){
		instance.moreAppsButton.show();
	}
	
	public static void prepareStartpage(){
		instance.overviewIPAButton.gameObject.SetActive(false);
		instance.topNavi.gameObject.SetActive(false);
	}
	
	
	//make button visible2
	public void setStartpageButtons(){
		homeButton.gameObject.SetActive(false);
		overviewIPAButton.gameObject.SetActive(false);
		closeButtonBundle.gameObject.SetActive(false);
		topNavi.gameObject.SetActive(true);
		
		// The shop button shows only while at least one bundle is locked.
		if(!BundleSettings.unlockedBundle01 || !BundleSettings.unlockedBundle02){
			openIPAButton.gameObject.SetActive(true);
		}else{
			openIPAButton.gameObject.SetActive(false);
		}
		
		if(moreAppsButton.isInit) showMoreAppsButton();
		
		setActive();
	}
	//make button visible
	public void setLevelOverviewButtons(){
		homeButton.gameObject.SetActive(true);
		
		// When both bundles are owned, the overview IPA button is left as it was.
		if(!BundleSettings.unlockedBundle01 || !BundleSettings.unlockedBundle02){
			overviewIPAButton.gameObject.SetActive(true);
		}
		
		closeButtonBundle.gameObject.SetActive(false);
		openIPAButton.gameObject.SetActive(false);
		homeButton.setEnable(true);
		setActive();
	}
	
	public static void setIAPPreviewState(){
		instance.homeButton.gameObject.SetActive(false);
		// GameObject.Find returns only active objects, so the foreground is found only while it is
		// shown, e.g. in the level overview. resetHomeButton re-enables whatever is stored here.
		instance.overviewForeground = GameObject.Find("LevelOverviewForeground");
		if(instance.overviewForeground){
			instance.overviewForeground.SetActive(false);
		}
	}
	
	public static void resetHomeButton(){
		instance.homeButton.gameObject.SetActive(true);
		if(instance.overviewForeground){
			instance.overviewForeground.SetActive(true);
		}
	}
	//make button visible3
	public void setGameButtons(){
		homeButton.gameObject.SetActive(true);
		overviewIPAButton.gameObject.SetActive(false);
		openIPAButton.gameObject.SetActive(false);
		closeButtonBundle.gameObject.SetActive(false);
		homeButton.setEnable(true);
	}
	
	
	
	//make buttons active and inactive2
	
	private void setActive(){
		gameObject.SetActive(true);
		topNavi.gameObject.SetActive(true);
	}
	
	private void setInactive(){
		gameObject.SetActive(false);
		// Hiding the panel also hides the overview IPA button, which setLevelOverviewButtons turns
		// back on only while a bundle is locked.
		overviewIPAButton.gameObject.SetActive(false);
		topNavi.gameObject.SetActive(false);
	}
}
