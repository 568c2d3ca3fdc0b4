// Stand-in for UnityEngine.MonoBehaviour (Unity engine is not available here): coroutines, print, Unity messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartByName(methodName, Array.Empty<object>());
        public Coroutine StartCoroutine(string methodName, object value) => StartByName(methodName, new[] { value });

        // Resolved on the runtime type, private methods and base classes included.
        Coroutine StartByName(string methodName, object[] args)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, args.Length);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, (IEnumerator)Messages.Invoke(method, this, args), methodName);
        }

        public void StopCoroutine(string methodName) => Stop(c => c.methodName == methodName);

        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);

        internal void StopAll() => Stop(c => true);

        void Stop(Predicate<Coroutine> match) => Engine.coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, this) && match(c));
    }

    // Unity messages and named coroutines by reflection, cached per type.
    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            if (cache.TryGetValue((type, name, parameterCount), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length == parameterCount);
            }
            return cache[(type, name, parameterCount)] = found;
        }

        internal static object Invoke(MethodInfo method, object target, object[] args) =>
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal static void Send(Behaviour target, string name)
        {
            MethodInfo method = Find(target.GetType(), name, 0);
            if (method != null && Invoke(method, target, null) is IEnumerator routine && target is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
            }
        }
    }
}
