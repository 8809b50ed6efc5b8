/*
 * Opens the level overview from the start page on each press and plays the button-down sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StartPageButton : MonoBehaviour, IPointerDownHandler {

    public Startpage startpage;

    private bool enable = true;

    /// <summary>
    /// enable is cleared on each press and can be set again through setEnable.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        enable = false;
        startpage.openLevelOverview();

        SoundFX.playSound("buttonDown", "GUISounds");
    }

    public void setEnable(bool isEnable)
    {
        enable = isEnable;
    }
}
