/*
 * Applies the inspector sorting layer and order to the trail at Start, setting its draw order.
 */
using UnityEngine;

public class TrailRendererExtension : MonoBehaviour 
{
	public TrailRenderer renderer;
	public string sortingLayer;
	public int sortingOrder;

	void Start () 
	{
		renderer.sortingLayerName = sortingLayer;
		renderer.sortingOrder = sortingOrder;
    }
   
}
