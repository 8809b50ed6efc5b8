/*
 * Start screen panel that only acts while isEnable is true. openLevelOverview clears that flag so
 * a repeated press does nothing, hides the top navigation and asks Main to close with the
 * "levelOverview" blend.
 */
using UnityEngine;
using UnityEngine.UI;

public class Startpage : MonoBehaviour
{
    public Main main;
    public StartPageButton startButton;

    public Text title;

    public bool isEnable;

    public void Awake()
    {
        // GameObject.Find returns null if no object named Main exists, and GetComponent on that
        // null then throws.
        main = GameObject.Find("Main").GetComponent<Main>();
    }

    public void openLevelOverview()
    {
        if (isEnable)
        {
            toggleEnable(false);
            UI.instance.topNavi.gameObject.SetActive(false);
            main.closeBlend("levelOverview");
        }
    }

    public void toggleEnable(bool enable)
    {
        isEnable = enable;
    }

    private void onCloseBlend()
    {
        main.openLevelOverview();
    }

    public void showPanel()
    {
        // Centres the panel on the camera's x and y at z 0 before it is shown.
        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
        gameObject.SetActive(true);
        startButton.setEnable(true);
    }

    public void hidePanel()
    {
        gameObject.SetActive(false);
        startButton.setEnable(false);
    }
}
