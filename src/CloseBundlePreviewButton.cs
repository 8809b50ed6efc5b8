/*
 * Button whose release callback closes the bundle preview panel.
 */
using UnityEngine;

public class CloseBundlePreviewButton : ButtonBase {


	//referenzen
	public BundlePreviewPanel bundlePreviewPanel;
	
	void Start () {
		callback = new onUpEvent(bundlePreviewPanel.closePanel);
	}

}
