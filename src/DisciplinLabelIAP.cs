/*
 * When the scene starts, the assigned UI Text is filled with label text that ContentData returns
 * for the name of the chosen enum value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Setzt beim Start den Beschriftungstext der gewählten Disziplin.
/// </summary>
public class DisciplinLabelIAP : MonoBehaviour
{
	public enum State
	{
		title_Skijumping,
		title_FigureSkating,
		title_SpeedSkating,
		title_CrossCountrySkiing,
		title_Luge,
		title_SnowboardCross,
		title_SuperG,
		title_SkiCross,
		title_Biathlon,
		title_Shorttrack,
		title_Curling,
		title_SkiSlalom,
		title_SkiFreestyle,
		title_IceHockey
	}

	public State state;
	public Text label;

	void Start()
	{
		// The key is the member name itself, such as "title_Luge", so renaming a member changes
		// the lookup.
		label.text = ContentData.getLabelText(state.ToString());
	}
}
