/*
 * One segment of a figure. It registers with its form in Awake and tints itself over 0.25 seconds
 * when segmentDone is called. If it is the end segment, it asks the form to finish 0.15 seconds
 * later. Restart and reset both cancel its tweens and restore the colour read in Awake.
 */
using UnityEngine;

public class FigureSkating_LineSegment : MonoBehaviour
{
	public bool isStartSegment, isEndSegment;
	public FigureSkating_LineSegment nextSegment;
	public FigureSkating_Form form;


	private SpriteRenderer spriteRenderer;
	private Color startColor, disabledColor;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		startColor = spriteRenderer.color;
		form.addLineSegment (this);
	}

	public void restartLineSegment()
	{
		LeanTween.cancel (gameObject);
		spriteRenderer.color = startColor;
	}

	public void resetLineSegment()
	{
		LeanTween.cancel (gameObject);
		spriteRenderer.color = startColor;
	}

	public void segmentDone()
	{
		animateColor ();

		if (isEndSegment) 
		{
			LeanTween.delayedCall(gameObject, 0.15f, form.finishForm);
		}
	}

	private void animateColor()
	{
		LeanTween.color (gameObject, Utils.HexToColor ("950159FF"), 0.25f);
	}

}
