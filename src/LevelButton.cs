/*
 * Builds a level tile on the overview. Start reads whether its bundle is unlocked and tints the
 * face with the level's theme color, then either shows the locked look or routes release to
 * levelOverview.selectGame. While the tile is held, Update cancels the press once the pointer has
 * moved 0.2 units from its start, so a drag that begins on the tile does not open the level.
 * unlockButton restores the normal look and callback at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class LevelButton : ButtonBase {

    public LevelOverview levelOverview;
    public GameObject medalHolder;
    public List<GameObject> medals;


    private Color32 faceColor;
    private Image faceImage;

    public string levelName;
    public BundlePreviewPanel previewPanel;


    void Start()
    {
        lockedBase.SetActive(false);

        // Only buttons flagged isLocked consult BundleSettings; the others keep unlocked as true.
        if (isLocked)
        {
            unlocked = BundleSettings.getBundleStatus(bundleName);
        }

        if (padlock)
        {
            padlock.SetActive(false);
        }

        if (padlock)
        {
            medalHolder.SetActive(false);
        }

        // ColorTheme is accessed statically, so this switches the theme for every later reader
        // until the next setColorTheme call.
        ColorTheme.setColorTheme(levelName);
        faceColor = ColorTheme.mainColor;

        faceImage = face.GetComponent<Image>();
        faceImage.color = faceColor;

        // A locked button gets no callback; setCallBack would skip it anyway because unlocked is
        // false.
        if (unlocked == false)
        {
            lockButton();

        } else
        {
        
            callback = openLevel;

        }
    }

    public void onPressLockedButton()
    {
        setEnable(true);
        CameraDrag.setEnable(true);
    }

    public void openLevel()
    {
        levelOverview.selectGame(this, levelName);
    }


    public void setMedal(string medalName)
    {

        medalHolder.SetActive(true);

        // Each medal is switched off, then switched back on only if its name matches, so an
        // unmatched name leaves the holder shown but empty.
        foreach (GameObject medal in medals)
        {
			medal.SetActive(false);
            if (medal.name == medalName)
            {
                medal.SetActive(true);
            }
        }
    }

    public void lockButton()
    {
        lockedBase.SetActive(true);
        padlock.SetActive(false);

        outline.SetActive(false);
        face.SetActive(false);

    }

    public void unlockButton()
    {
        padlock.SetActive(false);
        lockedBase.SetActive(false);

        killTweens();

        // Scales are set directly after killTweens so a press interrupted mid-tween does not leave
        // the parts enlarged.
        outline.transform.localScale = new Vector3(1f, 1f, 1f);
        face.transform.localScale = new Vector3(1f, 1f, 1f);
        icon.transform.localScale = iconStartSize;

        outline.SetActive(true);
        face.SetActive(true);
        icon.SetActive(true);

        isLocked = false;
        unlocked = true;

        callback = openLevel;
    }

    void Update()
    {

        if (mouseIsDown)
        {

            Vector3 touchPos = Utils.getTouchPos(Input.mousePosition);

            float distFromStartPos = Vector3.Distance(startTouchPos, touchPos);

            // Example: pressing at (1,1,0) and moving to (1.2,1,0) gives a distance of 0.2, which
            // already cancels the press.
            if (distFromStartPos >= .2f)
            {
                resetButton();
            }

        }
    }
}
