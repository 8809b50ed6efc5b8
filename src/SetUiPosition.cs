/*
 * Moves this UI element's anchored y to the sprite's viewport height plus yOffset, keeps x, then
 * removes itself.
 */
using UnityEngine;

public class SetUiPosition : MonoBehaviour {

	public GameObject kanuSprite;

	public float yOffset;

	public void setPosition()
	{
		// Viewport y 0.4 with yOffset 0.1 gives 0.5.
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (GetComponent<RectTransform> ().anchoredPosition.x, Camera.main.WorldToViewportPoint(kanuSprite.transform.position).y + yOffset);
		Destroy (this);
	}
}
