using UnityEngine;

/// <summary>
/// Start light of a race: fades in red, turns green at the start and fades out. Needs a
/// CanvasGroup on its object.
/// </summary>
public class StopLight : MonoBehaviour {

    public GameObject red;
    public GameObject green;

    void Awake()
    {
        reset();
    }

    public void fade(bool show, float seconds)
    {
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), show ? 1f : 0f, seconds);
    }

    public void toggle()
    {
        red.SetActive(false);
        green.SetActive(true);
    }

    /// <summary>
    /// Hidden and red again.
    /// </summary>
    public void reset()
    {
        LeanTween.cancel(gameObject);
        GetComponent<CanvasGroup>().alpha = 0f;
        red.SetActive(true);
        green.SetActive(false);
    }
}
