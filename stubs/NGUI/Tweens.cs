// Stand-in for NGUI's tweens (NGUI is not available here): UITweener and TweenAlpha/Position/Scale/Rotation/Transform
// move their values linearly over the simulated clock in Update, then disable themselves and fire onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens here play once, linearly and with no start delay, and step on scaled Time.deltaTime;
/// NGUI's UITweener also offers looping and ping-pong styles, easing curves, a delay and unscaled
/// time.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [System.NonSerialized] float mFactor;
    [System.NonSerialized] bool mStarted;

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected virtual void Start() { Update(); }

    protected virtual void OnDisable() { mStarted = false; }

    // The first step after a (re)start adds no time.
    protected void Update()
    {
        float delta = mStarted ? Time.deltaTime : 0;
        mStarted = true;
        mFactor += duration == 0 ? 1 : delta / duration;
        if (mFactor >= 1)
        {
            mFactor = 1;
            OnUpdate(1, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
            OnUpdate(mFactor, false);
    }

    public void PlayForward()
    {
        if (!enabled)
        {
            mStarted = false;
            enabled = true;
        }
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = 0;
        OnUpdate(0, false);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.mStarted = false;
        tween.mFactor = 0;
        tween.duration = duration;
        tween.enabled = true;
        return tween;
    }

    // A tween begun with no duration jumps to its end at once.
    protected static void Finish(UITweener tween)
    {
        if (tween.duration > 0)
            return;
        tween.mFactor = 1;
        tween.OnUpdate(1, true);
        tween.enabled = false;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    /// <summary>
    /// Only a UIRect on the object or among its children is faded here; NGUI's TweenAlpha can also
    /// fade a SpriteRenderer or a material.
    /// </summary>
    UIRect Target { get { return GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(true); } }

    public float value
    {
        get { UIRect rect = Target; return rect != null ? rect.alpha : 1; }
        set { UIRect rect = Target; if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        Finish(tween);
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 v = Vector3.Lerp(from, to, factor);
        if (worldSpace)
            transform.position = v;
        else
            transform.localPosition = v;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        Finish(tween);
        return tween;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tween = Begin<TweenRotation>(go, duration);
        tween.from = go.transform.localRotation.eulerAngles;
        tween.to = rot.eulerAngles;
        Finish(tween);
        return tween;
    }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null)
            return;
        Transform start = from != null ? from : to;
        transform.position = Vector3.Lerp(start.position, to.position, factor);
        transform.localScale = Vector3.Lerp(start.localScale, to.localScale, factor);
        transform.rotation = Quaternion.Slerp(start.rotation, to.rotation, factor);
    }
}
