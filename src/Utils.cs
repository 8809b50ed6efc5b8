using UnityEngine;
using System.Globalization;

/// <summary>
/// Small helpers for colours, input and ranges.
/// </summary>
public class Utils {

    /// <summary>
    /// "rrggbb" or "rrggbbaa"; without alpha the colour is opaque.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        float a = hex.Length == 8 ? hexByte(hex, 6) : 1f;
        return new Color(hexByte(hex, 0), hexByte(hex, 2), hexByte(hex, 4), a);
    }

    static float hexByte(string hex, int start)
    {
        return byte.Parse(hex.Substring(start, 2), NumberStyles.HexNumber) / 255f;
    }

    public static bool checkInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Screen point to the world point on the z = 0 plane seen by the main camera.
    /// </summary>
    public static Vector3 getTouchPos(Vector3 coords)
    {
        float dist = -Camera.main.transform.position.z;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(coords.x, coords.y, dist));
        return new Vector3(worldPos.x, worldPos.y, 0f);
    }

    /// <summary>
    /// Visible world width and height of the main camera on the z = 0 plane.
    /// </summary>
    public static Vector2 getScreenSize()
    {
        Vector3 min = getTouchPos(Vector3.zero);
        Vector3 max = getTouchPos(new Vector3(Screen.width, Screen.height, 0f));
        return new Vector2(max.x - min.x, max.y - min.y);
    }

    /// <summary>
    /// Maps value from inMin..inMax to outMin..outMax, e.g. 0.75 of 0.5..1 to 0..1 gives 0.5.
    /// </summary>
    public static float convertRange(float inMin, float inMax, float outMin, float outMax, float value)
    {
        return outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);
    }

    public static float getPercent(float max, float value)
    {
        return value / max * 100f;
    }

    public static float getSizeFromPercent(float percent, float size)
    {
        return size * percent / 100f;
    }
}
