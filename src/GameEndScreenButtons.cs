/*
 * Parks a button below the screen, then slides it to a marker and pulses it without end. Start
 * records the resting position and x scale, moves the button to y = -9 and tints its background.
 * fadeIn starts the slide after 1.5 s, and zoomIn and zoomOut each start the other on completion,
 * so the pulse never stops on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEndScreenButtons : MonoBehaviour {

    public GameObject positionObject;
    public Image bg;
    private Vector3 defaultPos;
    private float defaultScale;

    void Start () {

        defaultPos = transform.position;
        defaultScale = transform.localScale.x;

        transform.position = new Vector3(defaultPos.x, -9f, defaultPos.z);

        bg.color = ColorTheme.buttonColor;

    }

    public void fadeIn()
    {
        LeanTween.move(gameObject, positionObject.transform.position, .25f).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f).setOnComplete(zoomIn);
    }

    public void zoomIn()
    {
        float newScale = defaultScale + 0.01f;
        LeanTween.scale(gameObject, new Vector3(newScale, newScale, newScale), .9f).setOnComplete(zoomOut);
    }

    public void zoomOut()
    {
        LeanTween.scale(gameObject, new Vector3(defaultScale, defaultScale, defaultScale), .9f).setOnComplete(zoomIn);
    }

}
