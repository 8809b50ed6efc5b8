// Stand-in for the LeanTween tween library: tweens advanced by LeanTween.update() (called by Host.step each frame).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stub knows sixteen ease types; LeanTween's enum has more, such as easeInBack, easeOutBounce,
/// easeSpring and punch, which cannot be named here.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeOutQuart, easeOutCirc, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeOutBack }

public class LTDescr
{
    internal GameObject go; internal bool hasGo, dead, started;
    internal float time, delay, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear; internal AnimationCurve curve;
    internal Func<Action<float>> begin; internal Action<float> apply, onUpdate; internal Action onComplete;

    public LTDescr setEase(LeanTweenType t) { ease = t; curve = null; return this; }
    public LTDescr setEase(AnimationCurve c) { curve = c; return this; }
    public LTDescr setDelay(float d) { delay = d; return this; }
    public LTDescr setOnUpdate(Action<float> a) { onUpdate = a; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }

    internal float eased(float r)
    {
        if (curve != null) return curve.Evaluate(r);
        float u = 1 - r;
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return r * r;
            case LeanTweenType.easeOutQuad: return 1 - u * u;
            case LeanTweenType.easeInOutQuad: return r < .5f ? 2 * r * r : 1 - 2 * u * u;
            case LeanTweenType.easeInCubic: return r * r * r;
            case LeanTweenType.easeOutCubic: return 1 - u * u * u;
            case LeanTweenType.easeInOutCubic: return r < .5f ? 4 * r * r * r : 1 - 4 * u * u * u;
            case LeanTweenType.easeOutQuart: return 1 - u * u * u * u;
            case LeanTweenType.easeOutCirc: return MathF.Sqrt(Math.Max(0f, 1 - u * u));
            case LeanTweenType.easeInSine: return 1 - MathF.Cos(r * MathF.PI / 2);
            case LeanTweenType.easeOutSine: return MathF.Sin(r * MathF.PI / 2);
            case LeanTweenType.easeInOutSine: return (1 - MathF.Cos(r * MathF.PI)) / 2;
            case LeanTweenType.easeInExpo: return r <= 0 ? 0 : MathF.Pow(2, 10 * r - 10);
            case LeanTweenType.easeOutExpo: return r >= 1 ? 1 : 1 - MathF.Pow(2, -10 * r);
            case LeanTweenType.easeOutBack: const float s = 1.70158f; return 1 + (s + 1) * u * u * -u + s * u * u;
            default: return r;
        }
    }
}

/// <summary>
/// Unlike LeanTween there is no init and no cap on the number of tweens; every call just adds to
/// this list.
/// </summary>
public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr add(GameObject go, float time, Func<Action<float>> begin)
    {
        var d = new LTDescr { go = go, hasGo = (object)go != null, time = time, begin = begin };
        tweens.Add(d);
        return d;
    }
    static float lerp(float a, float b, float r) => a + (b - a) * r;
    static Vector3 lerp(Vector3 a, Vector3 b, float r) => a + (b - a) * r;
    // Start angle shifted by whole turns so the tween takes the short way round.
    static float near(float from, float to) => to + ((from - to) % 360 + 540) % 360 - 180;

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr d = null;
        return d = add(go, time, () => r => d.onUpdate?.Invoke(lerp(from, to, r)));
    }
    public static LTDescr delayedCall(float delay, Action cb) => delayedCall(null, delay, cb);
    public static LTDescr delayedCall(GameObject go, float delay, Action cb) => add(go, delay, null).setOnComplete(cb);

    public static LTDescr move(GameObject go, Vector3 to, float time) =>
        add(go, time, () => { var t = go.transform; var f = t.position; return r => t.position = lerp(f, to, r); });
    public static LTDescr moveY(GameObject go, float to, float time) =>
        add(go, time, () => { var t = go.transform; float f = t.position.y; return r => { var p = t.position; p.y = lerp(f, to, r); t.position = p; }; });
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) =>
        add(go, time, () => { var t = go.transform; var f = t.localPosition; return r => t.localPosition = lerp(f, to, r); });
    public static LTDescr moveLocalX(GameObject go, float to, float time) =>
        add(go, time, () => { var t = go.transform; float f = t.localPosition.x; return r => { var p = t.localPosition; p.x = lerp(f, to, r); t.localPosition = p; }; });
    public static LTDescr moveLocalY(GameObject go, float to, float time) =>
        add(go, time, () => { var t = go.transform; float f = t.localPosition.y; return r => { var p = t.localPosition; p.y = lerp(f, to, r); t.localPosition = p; }; });
    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        add(go, time, () => { var t = go.transform; var f = t.localScale; return r => t.localScale = lerp(f, to, r); });
    public static LTDescr scaleY(GameObject go, float to, float time) =>
        add(go, time, () => { var t = go.transform; float f = t.localScale.y; return r => { var s = t.localScale; s.y = lerp(f, to, r); t.localScale = s; }; });
    public static LTDescr scaleZ(GameObject go, float to, float time) =>
        add(go, time, () => { var t = go.transform; float f = t.localScale.z; return r => { var s = t.localScale; s.z = lerp(f, to, r); t.localScale = s; }; });
    public static LTDescr rotate(GameObject go, Vector3 to, float time) =>
        add(go, time, () =>
        {
            var t = go.transform; var e = t.eulerAngles; var f = new Vector3(near(e.x, to.x), near(e.y, to.y), near(e.z, to.z));
            return r => t.eulerAngles = lerp(f, to, r);
        });
    public static LTDescr rotateX(GameObject go, float to, float time) =>
        add(go, time, () => { var t = go.transform; float f = near(t.localEulerAngles.x, to); return r => { var e = t.localEulerAngles; e.x = lerp(f, to, r); t.localEulerAngles = e; }; });
    public static LTDescr rotateZ(GameObject go, float to, float time) =>
        add(go, time, () => { var t = go.transform; float f = near(t.localEulerAngles.z, to); return r => { var e = t.localEulerAngles; e.z = lerp(f, to, r); t.localEulerAngles = e; }; });
    public static LTDescr color(GameObject go, Color to, float time) =>
        add(go, time, () =>
        {
            var sr = go.GetComponent<SpriteRenderer>();
            // Only a SpriteRenderer is tinted here: on an object without one the tween still runs
            // its time and completes but changes nothing, whereas LeanTween also colours the
            // material of other renderers.
            if (sr == null) return null;
            var f = sr.color;
            return r => sr.color = f + (to - f) * r;
        });
    public static LTDescr alphaCanvas(CanvasGroup cg, float to, float time) =>
        add(cg.gameObject, time, () => { float f = cg.alpha; return r => cg.alpha = lerp(f, to, r); });

    public static void cancel(GameObject go)
    {
        foreach (var d in tweens) if (d.hasGo && (object)d.go == go) d.dead = true;
        tweens.RemoveAll(d => d.dead);
    }
    public static void cancelAll()
    {
        foreach (var d in tweens) d.dead = true;
        tweens.Clear();
    }

    // Advances every running tween by Time.deltaTime; tweens added meanwhile start next frame.
    public static void update()
    {
        float dt = Time.deltaTime;
        foreach (var d in tweens.ToArray())
        {
            if (d.dead) continue;
            if (d.hasGo && d.go == null) { d.dead = true; continue; }
            d.elapsed += dt;
            if (d.elapsed < d.delay) continue;
            if (!d.started) { d.started = true; d.apply = d.begin?.Invoke(); }
            float r = d.time <= 0 ? 1 : Math.Min(1f, (d.elapsed - d.delay) / d.time);
            d.apply?.Invoke(d.eased(r));
            if (d.dead || r < 1) continue;
            d.dead = true;
            d.onComplete?.Invoke();
        }
        tweens.RemoveAll(d => d.dead);
    }
}

// A chain of cubic Bezier segments, four points each (start, end handle, start handle, end), walked by arc length.
public class LTBezierPath
{
    public bool orientToPath, orientToPath2d;
    readonly Vector3[] pts;
    readonly float[] len; // cumulative length at each sample
    const int K = 24;     // samples per segment

    public LTBezierPath(Vector3[] pts)
    {
        this.pts = pts ?? new Vector3[0];
        int n = this.pts.Length / 4;
        len = new float[n * K + 1];
        Vector3 prev = at(0);
        for (int i = 1; i < len.Length; i++)
        {
            Vector3 p = at(i / (float)K), d = p - prev;
            len[i] = len[i - 1] + MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            prev = p;
        }
    }

    // s runs 0..segments; segment i uses pts[4i..4i+3].
    Vector3 at(float s)
    {
        int n = pts.Length / 4;
        if (n == 0) return pts.Length > 0 ? pts[0] : new Vector3(0, 0, 0);
        int i = Math.Min((int)s, n - 1); float t = s - i, u = 1 - t;
        Vector3 a = pts[4 * i], hb = pts[4 * i + 1], ha = pts[4 * i + 2], b = pts[4 * i + 3];
        return a * (u * u * u) + ha * (3 * u * u * t) + hb * (3 * u * t * t) + b * (t * t * t);
    }

    public Vector3 point(float ratio)
    {
        float total = len[len.Length - 1];
        if (total <= 0) return at(0);
        float target = Math.Clamp(ratio, 0f, 1f) * total;
        int lo = 0, hi = len.Length - 1;
        while (hi - lo > 1) { int m = (lo + hi) / 2; if (len[m] < target) lo = m; else hi = m; }
        float seg = len[hi] - len[lo], f = seg > 0 ? (target - len[lo]) / seg : 0;
        return at((lo + f) / K);
    }

    public void placeLocal2d(Transform transform, float ratio)
    {
        Vector3 p = point(ratio);
        transform.localPosition = p;
        if (!orientToPath2d) return;
        Vector3 d = ratio + 0.001f <= 1 ? point(ratio + 0.001f) - p : p - point(ratio - 0.001f);
        if (d.x == 0 && d.y == 0) return;
        var e = transform.localEulerAngles;
        e.z = MathF.Atan2(d.y, d.x) * 180 / MathF.PI;
        transform.localEulerAngles = e;
    }
}

// Scene component holding a Bezier path's points, in LTBezierPath order.
public class LeanTweenPath : MonoBehaviour
{
    public Vector3[] vec3;
}
