using UnityEngine;

/// <summary>
/// Scrolls the level overview: a horizontal drag moves the main camera between minX and maxX,
/// and after release the camera glides on with speed until it dies away.
/// </summary>
public class CameraDrag : MonoBehaviour {

    public static CameraDrag instance;

    public float minX = 0f;
    public float maxX = 20f;

    /// <summary>
    /// World units per second; kept while disabled, so Main sets it to 0 before a game.
    /// </summary>
    [HideInInspector]
    public float speed;

    bool isEnabled;
    bool isDragging;
    Vector3 lastTouchPos;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!isEnabled) return;

        Transform cam = Camera.main.transform;
        float x = cam.position.x;

        if (Input.GetMouseButton(0))
        {
            // Both points are taken with the current camera, so the finger stays on the same spot.
            if (isDragging)
            {
                float delta = Utils.getTouchPos(lastTouchPos).x - Utils.getTouchPos(Input.mousePosition).x;
                x += delta;
                speed = delta / Time.deltaTime;
            }
            lastTouchPos = Input.mousePosition;
            isDragging = true;
        }
        else
        {
            // After release the glide loses 95 % of its speed per second.
            isDragging = false;
            x += speed * Time.deltaTime;
            speed *= Mathf.Pow(0.05f, Time.deltaTime);
        }

        if (x <= minX || x >= maxX)
            speed = 0f;

        cam.position = new Vector3(Mathf.Clamp(x, minX, maxX), cam.position.y, cam.position.z);
    }

    public static void setEnable(bool enable)
    {
        instance.isEnabled = enable;
        instance.isDragging = false;
    }

    /// <summary>
    /// Forgets the last touch, so a button release is not read as a drag or a fling.
    /// </summary>
    public static void resetTouchPositions()
    {
        instance.isDragging = false;
        instance.speed = 0f;
    }

    public static void setGameObjectActive(bool active)
    {
        instance.gameObject.SetActive(active);
    }
}
