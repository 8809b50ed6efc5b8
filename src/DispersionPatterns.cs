/*
 * Keeps a static list of the dispersion panels on screen and restacks them vertically whenever one
 * is added or removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DispersionPatterns : MonoBehaviour 
{
	public static List<DispersionPattern> items = new List<DispersionPattern>();

	public static void addItem(DispersionPattern item)
	{
		if(!items.Contains(item)) items.Add(item);
		sortItems();
	}

	public static void removeItem(DispersionPattern item)
	{
		if(items.Contains(item)) items.Remove(item);
		sortItems();
	}

	private static void sortItems()
	{
		int counter = 0;
		// The newest panel sits at y 0 and each older one 220 lower: with three panels, y is 0,
		// -220 and -440.
		for(int i=items.Count-1; i >= 0; i--)
		{
			DispersionPattern pattern = items[i];
			Vector3 pos = pattern.rectTrans.anchoredPosition;
			pos.y = counter;
			pattern.rectTrans.anchoredPosition = pos;
			counter -= 220;
		}
	}
}
