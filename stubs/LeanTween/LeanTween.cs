// Stand-in for the LeanTween library: the tweens that the Tween*.cs components start, driven by the
// engine stand-in's frame loop. A tween waits its delay, then eases its property from its from-value to
// its target over its time (linear, or along an AnimationCurve), sets the target and calls its completion.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vector4 = System.Numerics.Vector4;

/// <summary>
/// Only two ease types exist here; real LeanTween's LeanTweenType also has the easeIn and easeOut
/// families and others.
/// </summary>
public enum LeanTweenType
{
    linear,
    animationCurve,
}

public enum LeanTweenLoopType
{
    once,
}

public class LTDescr
{
    public int id;
    internal float time, delay, passed;
    internal bool ignoreTimeScale, begun, hasFrom;
    internal Vector4 from, to;
    internal Func<Vector4> read = () => Vector4.Zero;
    internal Action<Vector4> write = v => { };
    internal AnimationCurve curve;
    internal Action onComplete;
    internal Action<float> onUpdate;

    public LTDescr setFrom(Vector3 from) { this.from = new Vector4(from.x, from.y, from.z, 0); hasFrom = true; return this; }
    public LTDescr setFrom(float from) { this.from = new Vector4(from, 0, 0, 0); hasFrom = true; return this; }
    public LTDescr setFromColor(Color from) { this.from = new Vector4(from.r, from.g, from.b, from.a); hasFrom = true; return this; }
    public LTDescr setTime(float time) { this.time = time; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setIgnoreTimeScale(bool ignoreTimeScale) { this.ignoreTimeScale = ignoreTimeScale; return this; }
    /// <summary>
    /// The ease type is ignored and any curve is cleared, so every type eases linearly here; real
    /// LeanTween applies the named easing function.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType) { curve = null; return this; }
    public LTDescr setEase(AnimationCurve easeCurve) { curve = easeCurve; return this; }
    // Replaces the completion set before.
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    // The loop type "once" plays once, whatever the repeat count says.
    public LTDescr setLoopType(LeanTweenLoopType loopType) => this;
    public LTDescr setLoopOnce() => this;
    /// <summary>
    /// The count is ignored here; real LeanTween plays the tween that many times, or endlessly for
    /// -1.
    /// </summary>
    public LTDescr setRepeat(int repeat) => this;

    // Returns false once the tween has ended.
    internal bool Advance()
    {
        passed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        // The sum of frame steps may fall a hair short of the time.
        float at = passed + 1e-4f;
        if (at < delay)
        {
            return true;
        }
        if (!begun)
        {
            begun = true;
            from = hasFrom ? from : read();
        }
        float t = time > 0 ? Math.Min(1, (at - delay) / time) : 1;
        Vector4 value = t < 1 ? Vector4.Lerp(from, to, curve != null ? curve.Evaluate(t) : t) : to;
        write(value);
        onUpdate?.Invoke(value.X);
        return t < 1;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LeanTween()
    {
        EngineHost.FrameTick += Update;
        EngineHost.Cleared += () => tweens.Clear();
    }

    static void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            EngineHost.Guard(() =>
            {
                if (tweens.Contains(tween) && !tween.Advance())
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            });
        }
    }

    static LTDescr Add(float time, Vector4 to, Func<Vector4> read, Action<Vector4> write)
    {
        var tween = new LTDescr { id = ++lastId, time = time, to = to, read = read, write = write };
        tweens.Add(tween);
        return tween;
    }

    static Vector4 V(Vector3 v) => new Vector4(v.x, v.y, v.z, 0);
    static Vector3 V3(Vector4 v) => new Vector3(v.X, v.Y, v.Z);
    static Vector4 C(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    static Color C(Vector4 v) => new Color(v.X, v.Y, v.Z, v.W);

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        Add(time, V(to), () => V(gameObject.transform.position), v => gameObject.transform.position = V3(v));

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) =>
        Add(time, V(to), () => V(gameObject.transform.localPosition), v => gameObject.transform.localPosition = V3(v));

    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time) =>
        Add(time, V(to), () => V(rectTransform.anchoredPosition3D), v => rectTransform.anchoredPosition3D = V3(v));

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) =>
        Add(time, V(to), () => V(gameObject.transform.eulerAngles), v => gameObject.transform.eulerAngles = V3(v));

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(time, V(to), () => V(gameObject.transform.localScale), v => gameObject.transform.localScale = V3(v));

    // The colour of each Graphic (Image, RawImage, Text) on the object.
    public static LTDescr color(RectTransform rectTransform, Color to, float time) =>
        Add(time, C(to), () => C(rectTransform.GetComponent<Graphic>().color), v => Array.ForEach(rectTransform.gameObject.components.OfType<Graphic>().ToArray(), g => g.color = C(v)));

    public static LTDescr colorText(RectTransform rectTransform, Color to, float time) =>
        Add(time, C(to), () => C(rectTransform.GetComponent<Text>().color), v => rectTransform.GetComponent<Text>().color = C(v));

    public static LTDescr alpha(RectTransform rectTransform, float to, float time) =>
        Add(time, new Vector4(to, 0, 0, 0), () => new Vector4(rectTransform.GetComponent<Graphic>().color.a, 0, 0, 0),
            v => Array.ForEach(rectTransform.gameObject.components.OfType<Graphic>().ToArray(), g => g.color = new Color(g.color.r, g.color.g, g.color.b, v.X)));

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time) =>
        Add(time, new Vector4(to, 0, 0, 0), () => new Vector4(rectTransform.GetComponent<Text>().color.a, 0, 0, 0), v =>
        {
            Text text = rectTransform.GetComponent<Text>();
            text.color = new Color(text.color.r, text.color.g, text.color.b, v.X);
        });

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) =>
        Add(time, new Vector4(to, 0, 0, 0), () => new Vector4(canvasGroup.alpha, 0, 0, 0), v => canvasGroup.alpha = v.X);

    // The Image's sprite steps through the frames over the tween's time.
    public static LTDescr play(RectTransform rectTransform, Sprite[] sprites) =>
        Add(0, new Vector4(sprites.Length, 0, 0, 0), () => Vector4.Zero,
            v => rectTransform.GetComponent<Image>().sprite = sprites[Math.Min((int)v.X, sprites.Length - 1)]);

    // A plain value, handed to setOnUpdate's callback each frame.
    public static LTDescr value(GameObject gameObject, float from, float to, float time) =>
        Add(time, new Vector4(to, 0, 0, 0), () => Vector4.Zero, v => { }).setFrom(from);

    public static LTDescr delayedCall(float delayTime, Action callback) =>
        Add(delayTime, Vector4.Zero, () => Vector4.Zero, v => { }).setOnComplete(callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) => delayedCall(delayTime, callback);

    // Ends the tween without its completion.
    public static void cancel(int uniqueId) => tweens.RemoveAll(t => t.id == uniqueId);
}
