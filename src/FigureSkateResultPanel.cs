/*
 * Score panel that starts hidden at twice its layout y and slides back when a score is shown.
 * setLabel turns ranking 3, 2 or 1 into a random score of 1–3, 4–6 or 7–9, and any other ranking
 * shows 1. The hand variant stops 3 units higher and plays a waving animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FigureSkateResultPanel : MonoBehaviour
{
	public Text label;
	public Spine.Unity.SkeletonAnimation skeletonAnimation;
	private Vector3 defaultPosition;
	private Vector3 startPosition;
	public bool isHand;


	void Start()
	{
		defaultPosition = transform.localPosition;
		startPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y * 2, transform.localPosition.z);
		setToStartPosition ();
	}

	public void setToStartPosition()
	{
		transform.localPosition = startPosition;
		gameObject.SetActive (false);
		if(isHand) skeletonAnimation.state.SetAnimation(0, "00_idle", false);
	}

	public void setLabel(float ranking)
	{
		int value = 1;
		if (ranking == 3)
			value = Random.Range (1, 4);
		if (ranking == 2)
			value = Random.Range (4, 7);
		if (ranking == 1)
			value = Random.Range (7, 10);
		label.text = value.ToString();
		moveIn ();
	}

	public void moveIn()
	{
		gameObject.SetActive (true);
		if (!isHand)
		{
			LeanTween.moveLocalY (gameObject, defaultPosition.y, 0.5f).setEase (LeanTweenType.easeOutQuad);
		}
		else
		{
			LeanTween.moveLocalY (gameObject, defaultPosition.y + 3, 0.5f).setEase (LeanTweenType.easeOutQuad);
			skeletonAnimation.state.SetAnimation(0, "01_waving", false);
		}
	}

}
