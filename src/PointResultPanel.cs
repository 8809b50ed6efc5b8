/*
 * Shows a random score for the ranking passed to setLabel on a panel that hides itself at Start
 * and slides up into view when setLabel is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointResultPanel : MonoBehaviour {

    public Text label;
    public RectTransform rectTrans;

	// Use this for initialization
	void Start ()
    {
        this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Int Range excludes the maximum, so ranking 3 gives 1 to 3, 2 gives 4 to 6 and 1 gives 7 to
    /// 9. Any other ranking shows 1.
    /// </summary>
    public void setLabel(int ranking)
    {
        int points = 1;
        if (ranking == 3)
            points = Random.Range(1, 4); // bronze
        if (ranking == 2)
            points = Random.Range(4, 7); // silver
        if (ranking == 1)
            points = Random.Range(7, 10); // gold

        label.text = points.ToString();

        gameObject.SetActive(true);

        LeanTween.value(this.gameObject, rectTrans.anchoredPosition.y, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) => 
        {
            rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, val);
        });
    }
}
