// Stand-in for the Unity engine's physics (UnityEngine.Physics2D / Physics and their bodies, colliders,
// joints and collision data): ray queries against plain collider shapes of live objects; no simulation.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    // Velocity holder: forces change velocity (F / mass * fixedDeltaTime); nothing moves the transform.
    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        Vector2 v;
        /// <summary>
        /// gravityScale and drag are only stored, and nothing in this class reads them, whereas
        /// Unity applies both to the body on each physics step.
        /// </summary>
        public float gravityScale = 1f, drag, angularVelocity, mass = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType { get => type; set { type = value; if (value == RigidbodyType2D.Static) { v = new Vector2(0, 0); angularVelocity = 0; } } }
        public bool isKinematic { get => type == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 velocity { get => v; set { if (type != RigidbodyType2D.Static) v = value; } }
        bool free => type == RigidbodyType2D.Dynamic && simulated;
        /// <summary>
        /// Velocity changes at once here, by f times fixedDeltaTime over mass: a force x of 10 with
        /// mass 2 and a 0.02 step adds 0.1. Unity's AddForce only stores the force and changes
        /// velocity in the next physics step.
        /// </summary>
        public void AddForce(Vector2 f) { if (free) v = new Vector2(v.x + f.x * Time.fixedDeltaTime / mass, v.y + f.y * Time.fixedDeltaTime / mass); }
        public void AddRelativeForce(Vector2 f) { Vector3 r = transform.right, u = transform.up; AddForce(new Vector2(r.x * f.x + u.x * f.y, r.y * f.x + u.y * f.y)); }
        public void AddTorque(float t) { if (free) angularVelocity += t * Time.fixedDeltaTime / mass; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        /// <summary>
        /// Velocity changes the moment this is called, where Unity applies the force in the next
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 f) { float k = Time.fixedDeltaTime / mass; velocity = new Vector3(velocity.x + f.x * k, velocity.y + f.y * k, velocity.z + f.z * k); }
        public void AddRelativeForce(Vector3 f) { Transform t = transform; AddForce(Ray3.Along(t, f.x, f.y, f.z)); }
    }

    public class PhysicMaterial { public float staticFriction = 0.6f, dynamicFriction = 0.6f; }

    public struct JointMotor2D { public float motorSpeed; }
    public class HingeJoint2D : Behaviour { public JointMotor2D motor; public bool useMotor; }
    public class WheelJoint2D : Behaviour { public JointMotor2D motor; }

    // Collision data the host builds to send OnCollisionEnter2D/Exit2D and OnCollisionEnter.
    public class Collision2D
    {
        public Collider2D collider;
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Transform transform => collider != null ? collider.transform : null;
    }
    public struct ContactPoint { public Vector3 point; }
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Collision(Collider collider, params ContactPoint[] contacts) { this.collider = collider; this.contacts = contacts; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    // Shapes are tested in the collider's frame (transform right/up/forward); sizes scale with lossyScale.
    // cast: distance along the unit ray to the shape (-1 on a miss); o, d and n are in that frame.
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract float cast(float[] o, float[] d, Vector3 s, float[] n);
        internal float cast(Vector2 o, Vector2 d, out Vector2 n)
        {
            Transform t = transform;
            Vector3 p = t.position, r = t.right, u = t.up, s = t.lossyScale;
            float x = o.x - p.x, y = o.y - p.y;
            float[] lo = { x * r.x + y * r.y - offset.x * s.x, x * u.x + y * u.y - offset.y * s.y }, ld = { d.x * r.x + d.y * r.y, d.x * u.x + d.y * u.y }, ln = new float[2];
            float dist = cast(lo, ld, s, ln);
            n = new Vector2(r.x * ln[0] + u.x * ln[1], r.y * ln[0] + u.y * ln[1]);
            return dist;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override float cast(float[] o, float[] d, Vector3 s, float[] n) =>
            Ray3.Box(o, d, new[] { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2 }, true, n);
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float cast(float[] o, float[] d, Vector3 s, float[] n) =>
            Ray3.Ball(o, d, radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), true, n);
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { var b = t.GetComponent<Rigidbody>(); if (b != null) return b; } return null; } }
        internal abstract float cast(float[] o, float[] d, Vector3 s, float[] n);
        internal float cast(Vector3 o, Vector3 d, out Vector3 n)
        {
            Transform t = transform;
            Vector3 p = t.position, s = t.lossyScale, w = new Vector3(o.x - p.x, o.y - p.y, o.z - p.z);
            Vector3[] ax = { t.right, t.up, t.forward };
            float[] lo = new float[3], ld = new float[3], ln = new float[3];
            float[] c = { center.x * s.x, center.y * s.y, center.z * s.z };
            for (int i = 0; i < 3; i++) { lo[i] = Ray3.Dot(w, ax[i]) - c[i]; ld[i] = Ray3.Dot(d, ax[i]); }
            float dist = cast(lo, ld, s, ln);
            n = Ray3.Along(t, ln[0], ln[1], ln[2]);
            return dist;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override float cast(float[] o, float[] d, Vector3 s, float[] n) =>
            Ray3.Box(o, d, new[] { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2 }, false, n);
    }

    // Ray/shape math on centre-relative coordinates; d is unit length (or zero: a point query).
    static class Ray3
    {
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        internal static Vector3 Along(Transform t, float x, float y, float z)
        {
            Vector3 r = t.right, u = t.up, f = t.forward;
            return new Vector3(r.x * x + u.x * y + f.x * z, r.y * x + u.y * y + f.y * z, r.z * x + u.z * y + f.z * z);
        }
        // A start inside counts as a hit at 0 (normal against the ray) only when inside is set (2D rule).
        internal static float Box(float[] o, float[] d, float[] h, bool inside, float[] n)
        {
            float lo = 0, hi = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < o.Length; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h[i]) return -1; continue; }
                float a = (-h[i] - o[i]) / d[i], b = (h[i] - o[i]) / d[i];
                if (a > b) (a, b) = (b, a);
                if (a > lo) { lo = a; axis = i; }
                if (b < hi) hi = b;
                if (lo > hi) return -1;
            }
            if (axis < 0) { if (!inside) return -1; for (int i = 0; i < n.Length; i++) n[i] = -d[i]; return 0; }
            n[axis] = d[axis] > 0 ? -1 : 1;
            return lo;
        }
        internal static float Ball(float[] o, float[] d, float r, bool inside, float[] n)
        {
            float b = 0, c = -r * r;
            for (int i = 0; i < o.Length; i++) { b += o[i] * d[i]; c += o[i] * o[i]; }
            if (c <= 0) { if (!inside) return -1; for (int i = 0; i < n.Length; i++) n[i] = -d[i]; return 0; }
            if (b > 0 || b * b - c < 0) return -1;
            float t = -b - MathF.Sqrt(b * b - c);
            for (int i = 0; i < n.Length; i++) n[i] = (o[i] + d[i] * t) / r;
            return t;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    // Nearest hit over enabled colliders on active objects whose layer is in layerMask (triggers included).
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers)
        {
            float len = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = len > 0 ? new Vector2(direction.x / len, direction.y / len) : new Vector2(0, 0);
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in Host.all<Collider2D>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.cast(origin, d, out Vector2 n);
                if (t < 0 || t > distance || t >= hit.distance) continue;
                hit = new RaycastHit2D { collider = c, distance = t, normal = n, point = new Vector2(origin.x + d.x * t, origin.y + d.y * t) };
            }
            if (hit.collider == null) hit.distance = 0;
            return hit;
        }
    }
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 o = ray.origin, d = ray.direction;
            float len = MathF.Sqrt(Ray3.Dot(d, d));
            if (len > 0) d = new Vector3(d.x / len, d.y / len, d.z / len);
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (var c in Host.all<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.cast(o, d, out Vector3 n);
                if (t < 0 || t > maxDistance || t >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { collider = c, distance = t, normal = n, point = new Vector3(o.x + d.x * t, o.y + d.y * t, o.z + d.z * t) };
            }
            if (hitInfo.collider == null) hitInfo.distance = 0;
            return hitInfo.collider != null;
        }
    }
}
