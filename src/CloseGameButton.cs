/*
 * Makes a button whose release closes the podium panel; Start wires callback to podium.closePanel
 * and tints outline and icon with the theme button color.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CloseGameButton : ButtonBase {

    public Podium podium;

    void Start () {

        callback = podium.closePanel;

        outline.GetComponent<Image>().color = ColorTheme.buttonColor;
        icon.GetComponent<Image>().color = ColorTheme.buttonColor;

    }
}
