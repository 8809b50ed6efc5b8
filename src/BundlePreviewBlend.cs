/*
 * Sits behind the bundle preview: while enabled, any press on it closes the panel and turns the
 * blend off again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BundlePreviewBlend  : MonoBehaviour, IPointerDownHandler {  
		
	public BundlePreviewPanel previewPanel;
	public bool enable = false;
	
	public void OnPointerDown (PointerEventData eventData){
		if(enable){
			previewPanel.closePanel();
			setEnable(false);
		}
	}
		
	public void setEnable(bool en){
		enable = en;
	}
}
