// Stand-in for LeanTween (not available here): scale tweens (linear or punch) and delayed calls, run by the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.onTick += Tick;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject, from = gameObject.transform.localScale, to = to, time = time });
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(new LTDescr { time = delayTime, callback = callback });
    }

    static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }

    static void Tick()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.Advance(Time.deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }
}

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, passed;
    internal bool punch;
    internal Action callback;

    /// The scale goes out towards the target and back to the start (sin(pi * t)).
    public LTDescr setEasePunch()
    {
        punch = true;
        return this;
    }

    /// Moves the tween on by one frame; true once it is finished (or its object is destroyed).
    internal bool Advance(float deltaTime)
    {
        passed += deltaTime;
        bool done = passed >= time;
        if (callback != null)
        {
            if (done)
            {
                callback();
            }
            return done;
        }
        if (target == null)
        {
            return true;
        }
        float t = done ? 1f : passed / time;
        float curve = punch ? MathF.Sin(MathF.PI * t) : t;
        target.transform.localScale = done ? (punch ? from : to) : from + (to - from) * curve;
        return done;
    }
}
