using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading bar between screens: add moves it to x 0, setPercent fills it, and at 100 % it moves
/// back off screen and calls the callback once.
/// </summary>
public class Progressbar : MonoBehaviour {

    public delegate void Callback();

    public static Progressbar instance;

    public Transform fill;
    public Text label;

    /// <summary>
    /// X while hidden; Main allows Back only while the bar is not at x 0.
    /// </summary>
    public float outXPos = 5000f;

    /// <summary>
    /// Percent per second when the bar fills by itself.
    /// </summary>
    public float autoSpeed = 100f;

    Callback callback;
    float percent;
    bool isRunning;
    bool autoRun;
    bool endless;

    void Awake()
    {
        instance = this;
        move(outXPos);
    }

    void Update()
    {
        if (!isRunning) return;

        // The more-apps load has no percent, so the fill just runs round.
        if (endless)
            setFill((percent + autoSpeed * Time.deltaTime) % 100f);
        else if (autoRun)
            setPercent(percent + autoSpeed * Time.deltaTime);
    }

    public static void add(Callback cb, string labelName, bool autoRun)
    {
        instance.callback = cb;
        instance.autoRun = autoRun;
        instance.endless = false;
        instance.isRunning = true;

        if (instance.label)
            instance.label.text = labelName;

        instance.setFill(0f);
        instance.move(0f);
    }

    public static void setPercent(float value)
    {
        if (!instance.isRunning) return;

        instance.setFill(Mathf.Clamp(value, 0f, 100f));

        if (instance.percent >= 100f)
        {
            instance.hide();
            if (instance.callback != null)
                instance.callback();
        }
    }

    public static void loadMoreApps()
    {
        instance.endless = true;
    }

    public static void deleteItem()
    {
        instance.hide();
    }

    public static void remove()
    {
        instance.hide();
    }

    void hide()
    {
        isRunning = false;
        move(outXPos);
    }

    void setFill(float value)
    {
        percent = value;
        if (fill)
            fill.localScale = new Vector3(percent / 100f, fill.localScale.y, fill.localScale.z);
    }

    void move(float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }
}
