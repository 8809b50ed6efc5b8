/*
 * Button that, on release, asks BundleSettings to restore purchases when online or else closes the
 * preview panel, then re-enables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePurchaseButton : ButtonBase {

	public BundlePreviewPanel bundlePreviewPanel;
	public Text label;
	
	void Start () {
		callback = new onUpEvent(restore);
	}
	
	private void restore(){
		if(Utils.checkInternetConnection()){
			bundlePreviewPanel.restoreBundle();
		}else{
			bundlePreviewPanel.closePanel();
		}
		setEnable(true);
	}
	
	public void setLabel(){
		label.text = ContentData.getLabelText("restorePurchaseButtonLabel");
	}

}
