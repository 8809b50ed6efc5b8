/*
 * Builds an alternative more-apps button on ButtonBase: release calls main.openMoreApps, and the
 * teaser is a single image downloaded in Start. Awake keeps the parent, and with it this button,
 * across scene loads and moves the button off screen 400 units right of its layout x. fadeIn
 * slides it back in over 0.35 s after a 0.35 s delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;



public class MoreAppsButtonBackup : ButtonBase {

    public RectTransform rectTrans;

    public Main main;
    public Text label;
    public Image teaserImage;

    public float outXPos;
    public float xPos;

    void Awake()
    {
        DontDestroyOnLoad(transform.parent.transform);
        xPos = rectTrans.anchoredPosition.x;
        outXPos = xPos + 400f;
        move(outXPos);
    }


    /// <summary>
    /// Start runs as a coroutine, so callback is set at once while the image download continues
    /// over later frames.
    /// </summary>
    IEnumerator Start () {

        callback = openURL;

        string url = "http://www.teaser-host.example/appPromotion/appTeaser/currentAppTeaser.png";

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null || www.error == "")
        {

            // Each read of www.texture makes a new texture, so it is read once.
            Texture2D thumbnail = www.texture;
            Rect rect = new Rect(0, 0, thumbnail.width, thumbnail.height);
            teaserImage.sprite = Sprite.Create(thumbnail, rect, new Vector2(0, 0), 100.0f);

        }



    }

    public void openURL()
    {

        main.openMoreApps();
        // ButtonBase.setCallBack disabled the button before calling this, so it is re-enabled here
        // for the next press.
        setEnable(true);
    }


    public void fadeIn()
    {
        label.text = ContentData.getLabelText("more");

        // Cancelling first lets a repeated fadeIn restart from the current x instead of running
        // two slides at once.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, rectTrans.anchoredPosition.x, xPos, 0.35f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) =>
        {

            move(val);

        }).setDelay(0.35f);
    }



    public void hideButton()
    {

        move(outXPos);

    }

    public void move(float val)
    {
        rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
    }

}
