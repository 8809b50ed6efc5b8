// Stand-in for the Unity engine's Camera (UnityEngine.Camera): Camera.main and the screen/viewport/world
// projections, worked out from the camera transform (position + right/up/forward) and Screen.width/height.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f;

        // First enabled camera on an active object, in creation order.
        public static Camera main { get { var l = Host.all<Camera>(); return l.Count > 0 ? l[0] : null; } }

        // World units per pixel at depth z (vertical).
        float unitsPerPixel(float z) =>
            (orthographic ? orthographicSize : z * System.MathF.Tan(fieldOfView * System.MathF.PI / 360f)) * 2f / System.Math.Max(1, Screen.height);

        static float dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        // Screen point (pixels, z = depth along the view direction) to world point.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Transform t = transform;
            float k = unitsPerPixel(p.z);
            return t.position + t.right * ((p.x - Screen.width * 0.5f) * k) + t.up * ((p.y - Screen.height * 0.5f) * k) + t.forward * p.z;
        }

        // World point to screen pixels; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Transform t = transform;
            Vector3 d = p - t.position;
            float z = dot(d, t.forward), k = unitsPerPixel(z);
            if (k == 0f) k = 1e-6f;
            return new Vector3(Screen.width * 0.5f + dot(d, t.right) / k, Screen.height * 0.5f + dot(d, t.up) / k, z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / System.Math.Max(1, Screen.width), s.y / System.Math.Max(1, Screen.height), s.z);
        }

        // Ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), d = orthographic ? transform.forward : o - transform.position;
            return new Ray(o, d * (1f / System.MathF.Sqrt(System.Math.Max(dot(d, d), 1e-12f))));
        }
    }
}
