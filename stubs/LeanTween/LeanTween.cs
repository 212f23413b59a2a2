// Stand-in for the LeanTween library: tweens that interpolate over the engine stand-in's frames, with delay,
// ease, ignore-time-scale, on-start and on-complete honoured; delayedCall, value, move, moveLocal, scale,
// rotateY, alpha, cancel and pause. Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeInBack, easeInOutExpo, animationCurve }

public class LTBezierPath
{
    readonly Vector3[] pts;

    /// <summary>Groups of four points: start, control, control, end.</summary>
    public LTBezierPath(Vector3[] pts) { this.pts = pts; }

    public Vector3 point(float ratio)
    {
        int curves = Math.Max(1, pts.Length / 4);
        float scaled = Mathf.Clamp01(ratio) * curves;
        int i = Math.Min((int)scaled, curves - 1);
        float t = scaled - i, u = 1f - t;
        Vector3 a = pts[i * 4], b = pts[i * 4 + 1], c = pts[i * 4 + 2], d = pts[i * 4 + 3];
        return u * u * u * a + 3f * u * u * t * b + 3f * u * t * t * c + t * t * t * d;
    }
}

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal float time, delay, passed, overshoot = 1f;
    internal bool ignoreTimeScale, started, paused;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal AnimationCurve curve;
    internal Action begin;
    internal Action<float> apply;
    internal Action onStart, onComplete;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setEase(AnimationCurve curve) { ease = LeanTweenType.animationCurve; this.curve = curve; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { ignoreTimeScale = useEstimatedTime; return this; }
    public LTDescr setOvershoot(float overshoot) { this.overshoot = overshoot; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    internal float Eased(float r)
    {
        switch (ease)
        {
            case LeanTweenType.easeInBack:
                float s = 1.70158f * overshoot;
                return r * r * ((s + 1f) * r - s);
            case LeanTweenType.easeInOutExpo:
                if (r <= 0f || r >= 1f) return r;
                return r < 0.5f ? (float)Math.Pow(2, 20 * r - 10) / 2f : (2f - (float)Math.Pow(2, -20 * r + 10)) / 2f;
            case LeanTweenType.animationCurve:
                return curve != null ? curve.Evaluate(r) : r;
            default:
                return r;
        }
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int nextId;
    static bool hooked;

    static LeanTween()
    {
        StandIn.Engine.Resetting += () => { tweens.Clear(); hooked = false; };
    }

    static LTDescr Add(GameObject target, float time, Action begin, Action<float> apply)
    {
        if (!hooked) { Runtime.Updated += Tick; hooked = true; }
        var d = new LTDescr { id = ++nextId, target = target, time = time, begin = begin, apply = apply };
        tweens.Add(d);
        return d;
    }

    static void Tick()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            try { Step(d); }
            catch (Exception e) { tweens.Remove(d); Debug.LogException(e); }
        }
    }

    static void Step(LTDescr d)
    {
        {
            if (!tweens.Contains(d) || d.paused) return;
            if (!ReferenceEquals(d.target, null) && d.target == null) { tweens.Remove(d); return; }
            float dt = d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (d.delay > 0f) { d.delay -= dt; return; }
            if (!d.started)
            {
                d.started = true;
                if (d.begin != null) d.begin();
                if (d.onStart != null) d.onStart();
            }
            else d.passed += dt;
            float ratio = d.time <= 0f ? 1f : Mathf.Clamp01(d.passed / d.time);
            if (d.apply != null) d.apply(d.Eased(ratio));
            if (ratio < 1f) return;
            tweens.Remove(d);
            if (d.onComplete != null) d.onComplete();
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return Add(null, delayTime, null, null).setOnComplete(callback); }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) { return Add(gameObject, delayTime, null, null).setOnComplete(callback); }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, null, r => callOnUpdate(from + (to - from) * r));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.position, r => gameObject.transform.position = from + (to - from) * r);
    }

    public static LTDescr move(GameObject gameObject, Vector3[] to, float time) { return move(gameObject, new LTBezierPath(to), time); }

    public static LTDescr move(GameObject gameObject, LTBezierPath to, float time)
    {
        return Add(gameObject, time, null, r => gameObject.transform.position = to.point(r));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localPosition, r => gameObject.transform.localPosition = from + (to - from) * r);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localScale, r => gameObject.transform.localScale = from + (to - from) * r);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Add(gameObject, time, () => from = gameObject.transform.localEulerAngles.y, r =>
        {
            Vector3 e = gameObject.transform.localEulerAngles;
            gameObject.transform.localEulerAngles = new Vector3(e.x, from + (to - from) * r, e.z);
        });
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic[] graphics = rectTrans.GetComponents<Graphic>();
        var from = new float[graphics.Length];
        return Add(rectTrans.gameObject, time, () => { for (int i = 0; i < graphics.Length; i++) from[i] = graphics[i].color.a; }, r =>
        {
            for (int i = 0; i < graphics.Length; i++)
            {
                Color c = graphics[i].color;
                graphics[i].color = new Color(c.r, c.g, c.b, from[i] + (to - from[i]) * r);
            }
        });
    }

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(d => ReferenceEquals(d.target, gameObject)); }

    public static void cancel(int uniqueId) { tweens.RemoveAll(d => d.id == uniqueId); }

    public static void pause(int uniqueId) { foreach (LTDescr d in tweens) if (d.id == uniqueId) d.paused = true; }
}
