using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the more-apps page, then opens it in the browser and returns to the framework.
/// </summary>
public class WebViewManager : MonoBehaviour {

    public static WebViewManager instance;

    public string url;

    void Awake()
    {
        instance = this;
    }

    public static void loadPage()
    {
        instance.StartCoroutine(instance.load());
    }

    IEnumerator load()
    {
        WWW www = new WWW(url);
        yield return www;

        // A failed load goes back to the start page.
        if (string.IsNullOrEmpty(www.error))
            Main.onMoreAppsComplete();
        else
            Main.resetStartpage();
    }

    public static void showWebView()
    {
        Application.OpenURL(instance.url);
        Main.showFrameWork();
    }
}
