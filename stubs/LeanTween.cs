// A small working replacement for the LeanTween tweening library (not the library itself), written
// from the calls in src/: each tween runs with the frames from the value at its start to its
// target under its ease, lands exactly on the target and then calls its onComplete; a ping-pong
// tween goes back and forth until cancelled; cancel drops an object's tweens without completing them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeOutSine, easeOutExpo, easeInOutSine, easeInOutCubic }

public class LTDescr
{
    internal GameObject m_target;
    internal float m_duration, m_passed;
    internal Action<float> m_apply;
    internal Action m_onComplete;
    internal LeanTweenType m_ease;
    internal bool m_pingPong, m_back, m_cancelled;

    public LTDescr setOnComplete(Action onComplete) { m_onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType ease) { m_ease = ease; return this; }
    public LTDescr setLoopPingPong() { m_pingPong = true; return this; }

    float Ease(float t)
    {
        switch (m_ease)
        {
            case LeanTweenType.easeOutSine: return MathF.Sin(t * MathF.PI / 2);
            case LeanTweenType.easeOutExpo: return 1 - MathF.Pow(2, -10 * t);
            case LeanTweenType.easeInOutSine: return (1 - MathF.Cos(t * MathF.PI)) / 2;
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2;
            default: return t;
        }
    }

    /// <summary>Advances one frame; true once the tween is over.</summary>
    internal bool Step(float deltaTime)
    {
        m_passed += deltaTime;
        // Frame times add up in floats, so a hair short of the end counts as the end.
        float t = m_passed + 1e-5f >= m_duration ? 1 : m_passed / m_duration;
        float e = t >= 1 ? 1 : Ease(t);
        m_apply(m_back ? 1 - e : e);
        if (t < 1)
            return false;
        if (m_pingPong)
        {
            m_back = !m_back;
            m_passed -= m_duration;
            return false;
        }
        m_onComplete?.Invoke();
        return true;
    }
}

public static class LeanTween
{
    internal static List<LTDescr> s_tweens = new List<LTDescr>();

    internal static void Update(float deltaTime)
    {
        foreach (LTDescr tween in s_tweens.ToList())
            if (!tween.m_cancelled && tween.Step(deltaTime))
                tween.m_cancelled = true;
        s_tweens.RemoveAll(t => t.m_cancelled);
    }

    static LTDescr Add(GameObject target, float duration, Action<float> apply)
    {
        var tween = new LTDescr { m_target = target, m_duration = duration, m_apply = apply };
        s_tweens.Add(tween);
        return tween;
    }

    static float Lerp(float a, float b, float t) => a * (1 - t) + b * t;
    static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a * (1 - t) + b * t;

    public static void cancel(GameObject gameObject) =>
        s_tweens.ForEach(t => t.m_cancelled |= ReferenceEquals(t.m_target, gameObject));

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(null, delayTime, t => { }).setOnComplete(callback);

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = tr.m_euler;
        return Add(gameObject, time, t => tr.m_euler = Lerp(from, to, t));
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) =>
        rotateLocal(gameObject, new Vector3(gameObject.transform.m_euler.x, gameObject.transform.m_euler.y, to), time);

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.position.y;
        return Add(gameObject, time, t => tr.position = new Vector3(tr.position.x, Lerp(from, to, t), tr.position.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localPosition.y;
        return Add(gameObject, time, t => tr.localPosition.y = Lerp(from, to, t));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = tr.localPosition;
        return Add(gameObject, time, t => tr.localPosition = Lerp(from, to, t));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = tr.localScale;
        return Add(gameObject, time, t => tr.localScale = Lerp(from, to, t));
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localScale.y;
        return Add(gameObject, time, t => tr.localScale.y = Lerp(from, to, t));
    }

    /// <summary>Tweens the SpriteRenderer's colour, else the Renderer's material colour.</summary>
    public static LTDescr color(GameObject gameObject, Color to, float time) => TweenColor(gameObject, time, from => to);

    public static LTDescr alpha(GameObject gameObject, float to, float time) =>
        TweenColor(gameObject, time, from => new Color(from.r, from.g, from.b, to));

    static LTDescr TweenColor(GameObject gameObject, float time, Func<Color, Color> target)
    {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        Renderer renderer = gameObject.GetComponent<Renderer>();
        Color from = sprite != null ? sprite.color : renderer.material.color;
        Color to = target(from);
        return Add(gameObject, time, t =>
        {
            if (sprite != null)
                sprite.color = Color.Lerp(from, to, t);
            else
                renderer.material.color = Color.Lerp(from, to, t);
        });
    }
}
