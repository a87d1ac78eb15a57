/*
 * Starts position, scale and alpha tweens on a GameObject through one shared call shape. Every
 * shorter overload fills in defaults and forwards to one of the three full methods at the bottom.
 * Each full method calls the tweener's static Begin, sets easing method, curve and delay on the
 * returned component, and attaches a finish callback only when a receiver is given. Defaults are
 * zero delay, EaseOut easing, a straight linear curve from (0,0) to (1,1), no receiver and an
 * empty callback name. The class keeps no state of its own, and callers reach it through
 * Singleton<TweenManager>.Instance.
 */
using UnityEngine;

public class TweenManager : Singleton<TweenManager>
{
    private void Start()
    {

    }
    
    private void Update()
    {
        
    }

    /// <summary>
    /// Simplest overloads take only duration and target. Argument order matters because several
    /// overloads take consecutive floats. TABegin(go, 1f, 0.5f) means duration 1 and alpha 0.5,
    /// while TABegin(go, 0.3f, 0.3f, 0f) means duration 0.3, delay 0.3 and alpha 0, so the third
    /// argument changes meaning as arguments are added.
    /// </summary>
    public void TPBegin(GameObject go, float duration, Vector3 pos)
    {
        TPBegin(go, duration, 0f, pos, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TSBegin(GameObject go, float duration, Vector3 scale)
    {
        TSBegin(go, duration, 0f, scale, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TABegin(GameObject go, float duration, float alpha)
    {
        TABegin(go, duration, 0f, alpha, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    /// <summary>
    /// Same defaults, but receiver and finish are passed on so the full method can hook the finish
    /// callback; with a null receiver the finish name is dropped.
    /// </summary>
    public void TPBegin(GameObject go, float duration, Vector3 pos, GameObject receiver, string finish)
    {
        TPBegin(go, duration, 0f, pos, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TSBegin(GameObject go, float duration, Vector3 scale, GameObject receiver, string finish)
    {
        TSBegin(go, duration, 0f, scale, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TABegin(GameObject go, float duration, float alpha, GameObject receiver, string finish)
    {
        TABegin(go, duration, 0f, alpha, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    /// <summary>
    /// In delay-taking overloads the float after duration is the start delay, passed through
    /// unchanged with EaseOut easing and the linear curve.
    /// </summary>
    public void TPBegin(GameObject go, float duration, float delay, Vector3 pos)
    {
        TPBegin(go, duration, delay, pos, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TSBegin(GameObject go, float duration, float delay, Vector3 scale)
    {
        TSBegin(go, duration, delay, scale, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TABegin(GameObject go, float duration, float delay, float alpha)
    {
        TABegin(go, duration, delay, alpha, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TPBegin(GameObject go, float duration, float delay, Vector3 pos, GameObject receiver, string finish)
    {
        TPBegin(go, duration, delay, pos, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TSBegin(GameObject go, float duration, float delay, Vector3 scale, GameObject receiver, string finish)
    {
        TSBegin(go, duration, delay, scale, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TABegin(GameObject go, float duration, float delay, float alpha, GameObject receiver, string finish)
    {
        TABegin(go, duration, delay, alpha, UITweener.Method.EaseOut, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    /// <summary>
    /// The caller picks the easing method, delay stays 0, and the curve is still the default
    /// straight line.
    /// </summary>
    public void TPBegin(GameObject go, float duration, Vector3 pos, UITweener.Method method)
    {
        TPBegin(go, duration, 0f, pos, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TSBegin(GameObject go, float duration, Vector3 scale, UITweener.Method method)
    {
        TSBegin(go, duration, 0f, scale, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TABegin(GameObject go, float duration, float alpha, UITweener.Method method)
    {
        TABegin(go, duration, 0f, alpha, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TPBegin(GameObject go, float duration, Vector3 pos, UITweener.Method method, GameObject receiver, string finish)
    {
        TPBegin(go, duration, 0f, pos, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TSBegin(GameObject go, float duration, Vector3 scale, UITweener.Method method, GameObject receiver, string finish)
    {
        TSBegin(go, duration, 0f, scale, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TABegin(GameObject go, float duration, float alpha, UITweener.Method method, GameObject receiver, string finish)
    {
        TABegin(go, duration, 0f, alpha, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TPBegin(GameObject go, float duration, float delay, Vector3 pos, UITweener.Method method)
    {
        TPBegin(go, duration, delay, pos, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TSBegin(GameObject go, float duration, float delay, Vector3 scale, UITweener.Method method)
    {
        TSBegin(go, duration, delay, scale, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TABegin(GameObject go, float duration, float delay, float alpha, UITweener.Method method)
    {
        TABegin(go, duration, delay, alpha, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), null, string.Empty);
    }

    public void TPBegin(GameObject go, float duration, float delay, Vector3 pos, UITweener.Method method, GameObject receiver, string finish)
    {
        TPBegin(go, duration, delay, pos, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TSBegin(GameObject go, float duration, float delay, Vector3 scale, UITweener.Method method, GameObject receiver, string finish)
    {
        TSBegin(go, duration, delay, scale, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    public void TABegin(GameObject go, float duration, float delay, float alpha, UITweener.Method method, GameObject receiver, string finish)
    {
        TABegin(go, duration, delay, alpha, method, AnimationCurve.Linear(0f, 0f, 1f, 1f), receiver, finish);
    }

    /// <summary>
    /// Curve overloads switch the method to UITweener.Method.Linear instead of EaseOut, so the
    /// supplied curve is not combined with EaseOut easing.
    /// </summary>
    public void TPBegin(GameObject go, float duration, Vector3 pos, AnimationCurve curve)
    {
        TPBegin(go, duration, 0f, pos, UITweener.Method.Linear, curve, null, string.Empty);
    }
    
    public void TSBegin(GameObject go, float duration, Vector3 scale, AnimationCurve curve)
    {
        TSBegin(go, duration, 0f, scale, UITweener.Method.Linear, curve, null, string.Empty);
    }

    public void TABegin(GameObject go, float duration, float alpha, AnimationCurve curve)
    {
        TABegin(go, duration, 0f, alpha, UITweener.Method.Linear, curve, null, string.Empty);
    }

    /// <summary>
    /// Curve overloads with receiver, delay or both follow the same pattern: Method.Linear plus the
    /// given curve, with every other argument passed straight through.
    /// </summary>
    public void TPBegin(GameObject go, float duration, Vector3 pos, AnimationCurve curve, GameObject receiver, string finish)
    {
        TPBegin(go, duration, 0f, pos, UITweener.Method.Linear, curve, receiver, finish);
    }

    public void TSBegin(GameObject go, float duration, Vector3 scale, AnimationCurve curve, GameObject receiver, string finish)
    {
        TSBegin(go, duration, 0f, scale, UITweener.Method.Linear, curve, receiver, finish);
    }

    public void TABegin(GameObject go, float duration, float alpha, AnimationCurve curve, GameObject receiver, string finish)
    {
        TABegin(go, duration, 0f, alpha, UITweener.Method.Linear, curve, receiver, finish);
    }

    public void TPBegin(GameObject go, float duration, float delay, Vector3 pos, AnimationCurve curve)
    {
        TPBegin(go, duration, delay, pos, UITweener.Method.Linear, curve, null, string.Empty);
    }

    public void TSBegin(GameObject go, float duration, float delay, Vector3 scale, AnimationCurve curve)
    {
        TSBegin(go, duration, delay, scale, UITweener.Method.Linear, curve, null, string.Empty);
    }

    public void TABegin(GameObject go, float duration, float delay, float alpha, AnimationCurve curve)
    {
        TABegin(go, duration, delay, alpha, UITweener.Method.Linear, curve, null, string.Empty);
    }

    public void TPBegin(GameObject go, float duration, float delay, Vector3 pos, AnimationCurve curve, GameObject receiver, string finish)
    {
        TPBegin(go, duration, delay, pos, UITweener.Method.Linear, curve, receiver, finish);
    }

    public void TSBegin(GameObject go, float duration, float delay, Vector3 scale, AnimationCurve curve, GameObject receiver, string finish)
    {
        TSBegin(go, duration, delay, scale, UITweener.Method.Linear, curve, receiver, finish);
    }

    public void TABegin(GameObject go, float duration, float delay, float alpha, AnimationCurve curve, GameObject receiver, string finish)
    {
        TABegin(go, duration, delay, alpha, UITweener.Method.Linear, curve, receiver, finish);
    }

    /// <summary>
    /// All TPBegin overloads end here. TweenPosition.Begin starts the tween on go toward pos over
    /// duration, and the returned component then gets method, curve and delay. For example,
    /// TPBegin(go, 0.5f, 1f, pos) arrives here with delay 1, EaseOut, the linear curve, a null
    /// receiver and an empty finish name.
    /// </summary>
    public void TPBegin(GameObject go, float duration, float delay, Vector3 pos, UITweener.Method method, AnimationCurve curve, GameObject receiver, string finish)
    {
        TweenPosition tp = TweenPosition.Begin(go, duration, pos);
        tp.method = method;
        tp.animationCurve = curve;
        tp.delay = delay;

        // The callback is assigned only for a non-null receiver. With null, eventReceiver and
        // callWhenFinished are not assigned here and finish is ignored.
        if (receiver != null)
        {
            tp.eventReceiver = receiver;
            tp.callWhenFinished = finish;
        }
    }

    /// <summary>
    /// Scale version of the position method: TweenScale.Begin toward scale, followed by the same
    /// method, curve, delay and callback handling. UICountDown's TSBegin(gameObject, 1.0f,
    /// Vector3.one * 0.5f) reaches here with delay 0 and EaseOut.
    /// </summary>
    public void TSBegin(GameObject go, float duration, float delay, Vector3 scale, UITweener.Method method, AnimationCurve curve, GameObject receiver, string finish)
    {
        TweenScale ts = TweenScale.Begin(go, duration, scale);
        ts.method = method;
        ts.animationCurve = curve;
        ts.delay = delay;

        if (receiver != null)
        {
            ts.eventReceiver = receiver;
            ts.callWhenFinished = finish;
        }
    }

    /// <summary>
    /// Alpha version, where TweenAlpha.Begin fades go toward alpha. UICountDown's
    /// TABegin(gameObject, 0.3f, 0.3f, 0f) arrives with duration 0.3, delay 0.3 and target 0, so
    /// the fade starts 0.3 seconds after the call and ends at 0.6.
    /// </summary>
    public void TABegin(GameObject go, float duration, float delay, float alpha, UITweener.Method method, AnimationCurve curve, GameObject receiver, string finish)
    {
        TweenAlpha ta = TweenAlpha.Begin(go, duration, alpha);
        ta.method = method;
        ta.animationCurve = curve;
        ta.delay = delay;

        if (receiver != null)
        {
            ta.eventReceiver = receiver;
            ta.callWhenFinished = finish;
        }
    }
}
