using UnityEngine;

/// <summary>
/// Race stopwatch panel; GameInterface writes its time label. Needs a CanvasGroup on its object.
/// </summary>
public class StopWatch : MonoBehaviour {

    void Awake()
    {
        reset();
    }

    public void fade(bool show, float seconds)
    {
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), show ? 1f : 0f, seconds);
    }

    public void reset()
    {
        LeanTween.cancel(gameObject);
        GetComponent<CanvasGroup>().alpha = 0f;
    }
}
