/*
 * Makes a button whose release calls main.stepBack; setButtonColor switches the color theme by
 * name and repaints the face with that theme's button color.
 */
using UnityEngine;
using UnityEngine.UI;


public class HomeButton : ButtonBase {
    public Main main;

    void Start () {

        callback = main.stepBack;
    }

    public void setButtonColor(string themeName)
    {
        ColorTheme.setColorTheme(themeName);
        face.GetComponent<Image>().color = ColorTheme.buttonColor;
    }
}
