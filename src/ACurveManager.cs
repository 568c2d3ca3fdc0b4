/*
 * Singleton holding two shared curves: riseAndFall goes from 0 to 1 at the midpoint and back to 0,
 * while easeInOut runs from 0 to 1.
 */
using UnityEngine;

// Shared curves, evaluated for t in 0..1.
public class ACurveManager : MonoBehaviour
{
    public static ACurveManager ins;

    public AnimationCurve riseAndFall = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
    public AnimationCurve easeInOut = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

    private void Awake()
    {
        ins = this;
    }
}
