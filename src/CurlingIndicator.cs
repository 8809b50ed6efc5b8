/*
 * Draws the aim arrow and its line. Start records the arrow's rest position and the line's width,
 * then hides the indicator. setIndicator turns the indicator to the aim, stretches the line to 1.5
 * × distance and places the arrow past the line's end.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurlingIndicator : MonoBehaviour
{
    public Image arrow;
    public Image line;

    public Curle curle;

    private Vector3 defaultArrowPos;
    private float defaultLineWidth;

    // Use this for initialization
    private void Start ()
    {
        defaultArrowPos = arrow.transform.localPosition;
        defaultLineWidth = line.rectTransform.rect.width;
        hideIndicator();
    }

    public void hideIndicator()
    {
        gameObject.SetActive(false);
    }

    public void showIndicator()
    {
        gameObject.SetActive(true);
    }

    public void setIndicator(Quaternion rota, float distance)
    {
        transform.rotation = rota;

        // Example: with distance 100 the line is 150 wide. The arrow goes to 50 + default x + 150,
        // and the line's centre goes halfway to that point. The zero-length tweens move both at
        // once.
        float arrowX = defaultArrowPos.x + (distance*1.5f);

        LeanTween.moveLocalX(arrow.gameObject, 50 + arrowX, 0).setEase(LeanTweenType.easeOutQuad);
        line.rectTransform.sizeDelta = new Vector2(distance * 1.5f, line.rectTransform.sizeDelta.y);
        
        LeanTween.moveLocalX(line.gameObject, 50 + (arrowX / 2), 0).setEase(LeanTweenType.easeOutQuad);
        gameObject.SetActive(true);
    }
}
