/*
 * Gives a pressable UI element a squeeze-and-release feel and runs an assigned action after a
 * completed release. OnPointerDown grows outline, face and icon with LeanTween, sets mouseIsDown
 * and clears finished. OnPointerUp shrinks them back, and only when the icon tween completes does
 * setCallBack fire callback. Leaving the button while it is held runs resetButton, which sets
 * exitButton so the action is skipped. When unlocked is false, a level button swaps its icon for a
 * padlock on press, and release ends in resetLockedButton instead of the callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

    public delegate void onUpEvent();
    /// <summary>
    /// Action that setCallBack runs; it must be assigned before a release on an unlocked button
    /// completes, and subclasses set it in Start.
    /// </summary>
    public onUpEvent callback;

    public GameObject lockedBase;
    public GameObject padlock;

    public GameObject outline;
    public GameObject face;
    public GameObject icon;

    public bool isLevelButton;
    public bool enableCameraDrag = true;
    public bool isLocked;
    public string bundleName;
    /// <summary>
    /// When false, press and release play the padlock and lockedBase animations, and callback is
    /// never run.
    /// </summary>
    [HideInInspector]
    public bool unlocked = true;
    [HideInInspector]
    public bool enable = true;

    /// <summary>
    /// Pointer position at press time, as returned by Utils.getTouchPos; LevelButton measures drag
    /// distance from it.
    /// </summary>
    [HideInInspector]
    public Vector3 startTouchPos;
    /// <summary>
    /// Icon scale captured in Awake so tweens can return to it; it stays zero when icon is unset.
    /// </summary>
    protected Vector3 iconStartSize;
    /// <summary>
    /// Set when a press is cancelled by leaving the button; setCallBack checks it so a cancelled
    /// press never runs callback.
    /// </summary>
    protected bool exitButton;
    protected bool mouseIsDown;
    /// <summary>
    /// False from press until the action has run or the button has reset; while it is false, new
    /// presses are ignored.
    /// </summary>
    protected bool finished = true;

    private void Awake()
    {
        if (icon)
        {

            iconStartSize = icon.transform.localScale;
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {

        // Ignores a second press while one is held, before the previous press has finished, or
        // while the button is disabled.
        if (mouseIsDown || finished == false || !enable) return;


        // Cancels running scale tweens so the new ones start from the current scale instead of
        // competing with them.
        killTweens();
        startTouchPos = Utils.getTouchPos(Input.mousePosition);

        LeanTween.scale(outline, new Vector3(1.18f, 1.18f, 1.18f), 0.30f).setEase(LeanTweenType.easeOutQuart).setDelay(.05f);
        LeanTween.scale(face, new Vector3(1.15f, 1.15f, 1.15f), .05f).setEase(LeanTweenType.easeOutCirc);

        // Example: a level button whose icon starts at (0.8,0.8,0.8) grows to (0.95,0.95,0.95),
        // while other buttons always go to 0.7.
        if (!isLevelButton)
            LeanTween.scale(icon, new Vector3(.7f, .7f, .7f), .05f).setEase(LeanTweenType.easeOutCirc);
        else if (unlocked)
            LeanTween.scale(icon, new Vector3(iconStartSize.x + 0.15f, iconStartSize.y + .15f, iconStartSize.z + .15f), .05f).setEase(LeanTweenType.easeOutCirc);
        else
        {
            // Zero-duration tweens hide the icon and padlock at once; the padlock is then
            // activated and grows to full size after a 0.05 s delay.
            LeanTween.scale(icon, new Vector3(0f, 0f, 0f), 0f);
            LeanTween.scale(lockedBase, new Vector3(1.18f, 1.18f, 1.18f), 0.3f).setEase(LeanTweenType.easeOutQuart);

            LeanTween.scale(padlock, new Vector3(0f, 0f, 0f), 0f);

            padlock.SetActive(true);
            LeanTween.scale(padlock, new Vector3(1f, 1f, 1f), 0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(.05f);
            
        }

        exitButton = false;
        mouseIsDown = true;
        finished = false;

        SoundFX.playSound("buttonDown", "GUISounds");

        // Camera dragging stays off until release, exit or reset turns it back on.
        if (enableCameraDrag)
        {
            CameraDrag.setEnable(false);
        }

    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {

        if (mouseIsDown)
        {
            resetButton();
            SoundFX.playSound("buttonUp", "GUISounds");
        }

    }

    /// <summary>
    /// Cancels a press: scales the parts back over 0.2 s, marks the press finished and exited, and
    /// re-enables the button and camera drag; for a locked button, resetLockedButton runs once
    /// lockedBase has shrunk.
    /// </summary>
    public virtual void resetButton()
    {

        killTweens();

        if (unlocked)
        {

            if (outline)
                LeanTween.scale(outline, new Vector3(1f, 1f, 1f), .2f).setEase(LeanTweenType.easeOutCirc);

            LeanTween.scale(face, new Vector3(1f, 1f, 1f), .2f).setEase(LeanTweenType.easeOutCirc);

            LeanTween.scale(icon, new Vector3(iconStartSize.x, iconStartSize.y, iconStartSize.z), .2f).setEase(LeanTweenType.easeOutCirc);
        }
        else
        {

            LeanTween.scale(lockedBase, new Vector3(1f, 1f, 1f), .2f).setEase(LeanTweenType.easeOutCirc).setOnComplete(resetLockedButton);
        }

        // exitButton makes any later setCallBack return without running callback.
        exitButton = true;
        mouseIsDown = false;
        finished = true;

        setEnable(true);

        if (enableCameraDrag)
        {
            CameraDrag.setEnable(true);
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {

        // Only a release that follows an accepted press counts.
        if (!mouseIsDown || !enable) return;


        CameraDrag.resetTouchPositions();

        killTweens();

        if (unlocked)
        {

            if (outline)
                LeanTween.scale(outline, new Vector3(1f, 1f, 1f), .2f).setEase(LeanTweenType.easeOutCirc);

            LeanTween.scale(face, new Vector3(1f, 1f, 1f), .2f).setEase(LeanTweenType.easeOutCirc);
            // callback runs through setCallBack only after this 0.2 s icon tween completes, so the
            // release animation plays first.
            LeanTween.scale(icon, new Vector3(iconStartSize.x, iconStartSize.y, iconStartSize.z), .2f).setEase(LeanTweenType.easeOutCirc).setOnComplete(setCallBack);
        }
        else
        {

            // The locked path never reaches callback; finished stays false until resetLockedButton
            // sets it.
            LeanTween.scale(lockedBase, new Vector3(1f, 1f, 1f), .2f).setEase(LeanTweenType.easeOutCirc).setOnComplete(resetLockedButton);
        }


        if (enableCameraDrag)
        {
            CameraDrag.setEnable(true);
        }


        SoundFX.playSound("buttonUp", "GUISounds");


        // finished stays false here, so presses made during the release tween are ignored until
        // setCallBack or resetLockedButton sets it.
        mouseIsDown = false;
    }

    public void killTweens()
    {
        // outline and lockedBase are optional and are checked; face and icon must be set.
        if (outline)
            LeanTween.cancel(outline);

        LeanTween.cancel(face);
        LeanTween.cancel(icon);

        if (lockedBase)
            LeanTween.cancel(lockedBase);
    }

    public void setCallBack()
    {

        // Skips the action for a locked button, a cancelled press or a disabled button.
        if (!unlocked || exitButton || !enable) return;


        // The button disables itself before running callback and stays unresponsive until
        // something calls setEnable(true), as NumPadButton and MoreAppsButtonBackup do inside
        // their callbacks.
        setEnable(false);
        finished = true;
        callback();
    }

    public void setEnable(bool isEnable)
    {
        enable = isEnable;

    }

    public void resetLockedButton()
    {

        killTweens();

        setEnable(true);
        finished = true;
        CameraDrag.setEnable(true);

        // Both tweens last 0.45 s, but the icon, which was hidden on press, starts regrowing 0.1 s
        // after the padlock starts shrinking.
        LeanTween.scale(padlock, new Vector3(0f, 0f, 0f), .45f).setEase(LeanTweenType.easeOutQuart).setDelay(.5f);
        LeanTween.scale(icon, iconStartSize, .45f).setEase(LeanTweenType.easeOutQuart).setDelay(.6f);
    }
}
