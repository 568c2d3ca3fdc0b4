// Stand-in for UnityEngine Animator, AnimationCurve, Keyframe (Unity engine is not available here): parameters and state kept, curves evaluated linearly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        // Host side: the state last cross-faded to.
        public string currentState { get; private set; }

        // Root motion of the current frame, set by the host.
        public Vector3 deltaPosition { get; set; }

        // Same name, same id (ids are handed out in order of first use).
        public static int StringToHash(string name)
        {
            if (!hashes.TryGetValue(name, out int id))
            {
                hashes[name] = id = hashes.Count + 1;
            }
            return id;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1)
        {
            currentState = stateName;
        }

        public void SetFloat(int id, float value) { floats[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public float GetFloat(int id) { return floats.GetValueOrDefault(id); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] sortedKeys;

        public AnimationCurve(params Keyframe[] keys)
        {
            sortedKeys = (Keyframe[])keys.Clone();
            Array.Sort(sortedKeys, (a, b) => a.time.CompareTo(b.time));
        }

        // Keys made with Keyframe(time, value) have flat tangents, so Unity eases between them (a cubic
        // Hermite with zero tangents); outside the keys the first or last value holds.
        public float Evaluate(float time)
        {
            Keyframe[] k = sortedKeys;
            if (k.Length == 0)
            {
                return 0f;
            }
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            for (int i = 1; i < k.Length; i++)
            {
                if (time < k[i].time)
                {
                    float t = (time - k[i - 1].time) / (k[i].time - k[i - 1].time);
                    return k[i - 1].value + (k[i].value - k[i - 1].value) * t * t * (3f - 2f * t);
                }
            }
            return k[k.Length - 1].value;
        }
    }
}
