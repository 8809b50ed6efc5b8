/*
 * Groups the line segments of one skating figure for a PointBehaviour. Segments register
 * themselves in their Awake. init gives the point the start segment and activates the form,
 * restartForm sends the point back to the start and restores segment colours, and finishForm
 * clears the segments, hides the form and reports completion to the point.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigureSkating_Form : MonoBehaviour
{
	private PointBehaviour pointBehaviour;
	public FigureSkating_LineSegment startPoint, endPoint;
	private List<FigureSkating_LineSegment> allLineSegments = new List<FigureSkating_LineSegment> ();
	
	public void init(PointBehaviour point)
	{
		pointBehaviour = point;
		pointBehaviour.setNextLineSegment (startPoint);
		startForm ();
	}

	public void startForm()
	{
		gameObject.SetActive (true);
		restartForm ();
	}

	public void addLineSegment(FigureSkating_LineSegment segment)
	{
		allLineSegments.Add (segment);
	}

	public void restartForm()
	{
		pointBehaviour.setNextLineSegment (startPoint);
		foreach(FigureSkating_LineSegment fsls in allLineSegments)
		{
			fsls.restartLineSegment ();
		}
	}

	private void resetForm()
	{
		foreach(FigureSkating_LineSegment fsls in allLineSegments)
		{
			fsls.resetLineSegment ();
		}
	}

	public void finishForm()
	{
		resetForm ();
		setFormInactive ();

		pointBehaviour.finishForm ();
	}

	public void setFormInactive()
	{
		gameObject.SetActive (false);
	}
}
