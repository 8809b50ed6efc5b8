/*
 * Drives the purchase preview for two bundles and a full version. openPanel records where it was
 * opened from ("startpage" or "overview") in lastlocation, and that value later decides which IPA
 * button is hidden, which one is reset on closing, and which UI state is restored. Buying goes
 * from PurchaseButton through openParentalGate to ParentalGate, whose correct answer calls
 * purchaseBundle, and purchaseBundle closes the panel before asking BundleSettings for the bundle.
 * setPanel fills prices and labels and has to run before the panel shows real text; UI.initItems
 * calls it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundlePreviewPanel : MonoBehaviour {
		
	/// <summary>
	/// Set by openPanel. closePanel, purchaseBundle and resetLevelOverview branch on it, so a close
	/// before any open matches neither location.
	/// </summary>
	private string lastlocation;
		
	//internal
	public BundlePreviewBlend blend;
	//buttons
	public PurchaseButton purchaseButton;
	public PurchaseButton purchaseButton2;
	public PurchaseButton purchaseButtonFullVersion;
	public RestorePurchaseButton restoreButton;
	public OpenIPAButton openIPAButton;
	public OpenIPAButton overviewIPAButton;
	public CloseBundlePreviewButton closeButton;
	//external
	public GameObject content;
	public ParentalGate parentalGate;
	//labels
	public Text headline;
	public Text headline02;
	public Text headlineFullversion;
	public Text bottomLine;
	public Text bottomLine02;
	public Text bottomLineFullVersion;
	public Text bottomLineUpgrade;
	public Text priceBundle01;
	public Text priceBundle02;
	public Text priceFullVersion;
	public GameObject boughtCheckBundle01;
    public GameObject boughtCheckBundle02;
	public GameObject buyCompleteVersion;
	public GameObject fullversionHolder;
	public GameObject priceHolderPack1;
	public GameObject priceHolderPack2;

	/// <summary>
	/// Starts hidden until openPanel activates it.
	/// </summary>
	void Start () {
		gameObject.SetActive(false);
	}
	
	public void setPanel(){
		purchaseButton.setLabel();
		purchaseButton2.setLabel();
		purchaseButtonFullVersion.setLabel();
		restoreButton.setLabel();
		
		// An empty price from BundleSettings is shown as "-,--". Indexes 0, 1 and 2 feed the
		// bundle one, bundle two and full-version labels.
		string tempString = BundleSettings.getPrice(0);
		if(tempString == string.Empty) tempString = "-,--";
		priceBundle01.text = tempString;
		
		tempString = BundleSettings.getPrice(1);
		if(tempString == string.Empty) tempString = "-,--";
		priceBundle02.text = tempString;
		
		tempString = BundleSettings.getPrice(2);
		if(tempString == string.Empty) tempString = "-,--";
		priceFullVersion.text = tempString;
		
		headline.text = ContentData.getLabelText("purchaseHeadline");
		headline02.text = ContentData.getLabelText("purchaseHeadline2");
		headlineFullversion.text = ContentData.getLabelText("purchaseHeadlineFullVersion");
		bottomLine.text = ContentData.getLabelText("purchaseBottomLine01");
		bottomLine02.text =  ContentData.getLabelText("purchaseBottomLine02");
		bottomLineFullVersion.text = ContentData.getLabelText("purchaseBottomLineFullversion");
	}

	public void openPanel(string locationName){
		lastlocation = locationName;
		// Hides a gate left from an earlier purchase attempt and shows the offer content again,
		// since openParentalGate hid it.
		parentalGate.hidePanel();
		content.SetActive(true);
		gameObject.SetActive(true);
		
		UI.setIAPPreviewState();
		
		purchaseButtonFullVersion.setEnable(true);
		
		if(this.lastlocation == "startpage"){
			openIPAButton.hideButton();
			UI.hideMoreAppsButton();
		}
		
		if(this.lastlocation == "overview"){
			overviewIPAButton.hideButton();
		}
		
		
		// An owned bundle swaps its buy button and price for the bought check. Owning either
		// bundle also hides the whole full-version offer.
		if(BundleSettings.unlockedBundle01 == false){ 
			purchaseButton.gameObject.SetActive(true);
			purchaseButton.setEnable(true);
		}else{
			purchaseButton.gameObject.SetActive(false);
			boughtCheckBundle01.SetActive(true);
			priceHolderPack1.SetActive(false);
			fullversionHolder.SetActive(false);
		}
		
		if(BundleSettings.unlockedBundle02 == false){ 
			purchaseButton2.gameObject.SetActive(true);
			purchaseButton2.setEnable(true);
		}else{
			purchaseButton2.gameObject.SetActive(false);
			boughtCheckBundle02.SetActive(true);
			priceHolderPack2.SetActive(false);
			fullversionHolder.SetActive(false);
		}
		
		purchaseButton2.setEnable(true);
		
		closeButton.setEnable(true);
		closeButton.gameObject.SetActive(true);
		
		// Restore is offered only while at least one bundle is still locked.
		if(BundleSettings.unlockedBundle01 == true && BundleSettings.unlockedBundle02 == true){
			restoreButton.gameObject.SetActive(false);
		}else{
			restoreButton.gameObject.SetActive(true);
			restoreButton.setEnable(true);
		}
		gameObject.SetActive(true);
					
		// closePanel leaves alpha at 0, so reopening has to set it back to 1. Cancelling first
		// keeps a running tween on this object from changing it again.
		LeanTween.cancel(gameObject);
		transform.GetComponent<CanvasGroup>().alpha = 1;
		
		enableBlend();
		
		// Camera dragging stays off while the panel is open; resetLevelOverview turns it back on
		// only for "overview".
		CameraDrag.setEnable(false);
	
	}
	public void openParentalGate(int bundleID){
		BundleSettings.destroyLoadingIndicator();
		LeanTween.cancel(gameObject);
		// Only the offer content is hidden; the panel stays active and hosts the gate.
		content.SetActive(false);
		parentalGate.showPanel(bundleID);		
		CameraDrag.setEnable(false);
	}
	public void purchaseBundle(int bundleID){
		// The UI is switched back to the opening location before closing, and then the request
		// goes to BundleSettings.
		if (lastlocation == "startpage") {
			UI.setStartpage();
		}else{
			UI.setLevelOverview();
		}
		closePanel();
		BundleSettings.getBundle(bundleID);
	}
	public void restoreBundle(){
		BundleSettings.restoreBundle();
	}
	public void enableBlend(){
		blend.setEnable(true);
	}
	public void closePanel(){
		BundleSettings.destroyLoadingIndicator();
		transform.GetComponent<CanvasGroup>().alpha = 0;
		resetLevelOverview();
		
		//if it was not possible to buy a paket, we reset the button
		if(!BundleSettings.unlockedBundle01 || !BundleSettings.unlockedBundle02){
			// Only the button of the location the panel was opened from is reset.
			if (lastlocation == "startpage") {
				openIPAButton.resetButton();
			}
			
			if (lastlocation == "overview") {
				overviewIPAButton.resetButton();
			}
		}
		
		closeButton.gameObject.SetActive(false);
	}
	public void resetLevelOverview(){
		UI.showPanel();
		gameObject.SetActive(false);
		blend.setEnable(false);
		if(lastlocation == "startpage"){
			UI.setStartpage();
		}
		if(lastlocation == "overview"){
			CameraDrag.setEnable(true);
			UI.resetHomeButton();
		}
	}
}
