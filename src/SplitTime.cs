/*
 * One row of a split-time display that slides in and out vertically. setResult shows the named
 * player's icon and the position text. fadeIn tweens the row to y 0, delayed by a quarter second
 * per position. fadeOut and hide return the row to the y captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplitTime : MonoBehaviour
{
    public RectTransform rectTrans;

    public Text position;

    public GameObject fiete;
    public GameObject hinnerk;
    public GameObject hein;

    public Vector2 defaultPosition;

	void Start ()
	{
		// Captured in Start as the hidden position that fadeOut and hide restore.
		defaultPosition = rectTrans.anchoredPosition;
	}

    public void setResult(string playeName, string pos, string time)
    {
        fiete.SetActive(false);
        hinnerk.SetActive(false);
        hein.SetActive(false);

        if (playeName == "Fiete")
            fiete.SetActive(true);

        if (playeName == "Hein")
            hein.SetActive(true);

        if (playeName == "Hinnerk")
            hinnerk.SetActive(true);

        position.text = pos;
    }

    public void fadeIn(int position)
    {
        // Position 2 starts after 2 / 4 = 0.5 seconds, so rows with a higher index arrive later.
        LeanTween.value(gameObject, rectTrans.anchoredPosition.y, 0, 0.5f).setDelay(position / 4.0f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) =>
       {
           rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, val);
       });
    }

	public void fadeOut()
    {
         LeanTween.value(gameObject, rectTrans.anchoredPosition.y, defaultPosition.y, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) =>
        {
            rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, val);
        });
     }

    public void hide()
    {
        rectTrans.anchoredPosition = defaultPosition;
    }

}
