/*
 * Closes the start screen on press and plays the button-down sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameStartButton : MonoBehaviour, IPointerDownHandler {

    public GameStartScreen startScreen;
    public bool enable = true;

    void Start () {

        enable = true;

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press goes through while enabled, or at any time when no object named Main exists;
        // clearing enable blocks repeat presses only in the first case.
        if (enable || GameObject.Find("Main") == null)
        {
            enable = false;
            startScreen.closePanel();

            SoundFX.playSound("buttonDown", "GUISounds");
        }
    }

    public void setEnable(bool isEnable)
    {
        enable = isEnable;
    }

}
