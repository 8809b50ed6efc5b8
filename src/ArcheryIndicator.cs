/*
 * Shows the aim strength as an arrow and a line whose length grows with the drag distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcheryIndicator : MonoBehaviour {
	public Image arrow;
	public Image line;
	
	Vector3 defaultArrowPos;
	float defaultLineWidth;
	
	// Use this for initialization
	void Start () {
		defaultArrowPos = arrow.transform.localPosition;
		defaultLineWidth = line.rectTransform.rect.width;
		hideIndicator();
	}

	public void hideIndicator () {
		gameObject.SetActive(false);
	}
	
	public void showIndicator () {
		gameObject.SetActive(true);
	}
	
	public void setIndicator (Quaternion rota, float distance) {
		// Both are scaled by 1.5 from 50 units past the default. For a default x of 0 and a
		// distance of 100, the arrow moves to 200 and a 150-wide line is centred at 125; the
		// zero-length tweens apply this at once.
		float length = defaultArrowPos.x + distance * 1.5f;
		LeanTween.moveLocalX(arrow.gameObject, 50.0f + length, 0.0f).setEase(LeanTweenType.easeOutQuad);
		line.rectTransform.sizeDelta = new Vector2(distance * 1.5f, line.rectTransform.sizeDelta.y);
		LeanTween.moveLocalX(line.gameObject, 50.0f + length / 2.0f, 0).setEase(LeanTweenType.easeOutQuad);
	}
}
