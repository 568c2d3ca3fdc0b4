// Host side of the Unity stand-in (not Unity API): the scene list and the frame loop that drives messages and coroutines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        // Scene GameObjects and Components in creation order (prefabs are not in it).
        internal static readonly List<Object> scene = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int frame;
        internal static double now;

        // Extra per-frame work of other stand-ins, after coroutines.
        internal static event Action onTick;

        // One frame: Start (once), Update, coroutines, onTick, then pending Destroy()s.
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            now += Time.deltaTime;
            List<Object> behaviours = scene.FindAll(o => o is Behaviour);
            foreach (Behaviour b in behaviours)
            {
                if (b.running && !b.started)
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.running && b.started)
                {
                    Messages.Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready)
                {
                    c.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
            onTick?.Invoke();
            for (int i = 0; i < toDestroy.Count; i++)
            {
                Object.DestroyImmediate(toDestroy[i]);
            }
            toDestroy.Clear();
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (int n = (int)Math.Ceiling(seconds / deltaTime - 1e-4); n > 0; n--)
            {
                Step(deltaTime);
            }
        }

        // New scene: every scene object destroyed now, time back to 0, Resources cleared.
        public static void Reset()
        {
            scene.FindAll(o => o is GameObject).ForEach(Object.DestroyImmediate);
            coroutines.Clear();
            toDestroy.Clear();
            frame = 0;
            now = 0.0;
            Time.deltaTime = 0f;
            Resources.Clear();
        }

        // An asset: not in the scene, gets no messages; objects parented under it join it.
        public static GameObject NewPrefab(string name) => new GameObject(name, true);
    }
}
