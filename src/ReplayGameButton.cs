/*
 * Makes a button whose release calls podium.replayGame; it leaves camera dragging untouched during
 * the press and tints outline and icon with the theme button color.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ReplayGameButton : ButtonBase {

    public Podium podium;




    void Start () {
        enableCameraDrag = false;
        callback = podium.replayGame;

        outline.GetComponent<Image>().color = ColorTheme.buttonColor;
        icon.GetComponent<Image>().color = ColorTheme.buttonColor;

    }
}
