// Stand-in for UnityEngine.Resources (Unity engine is not available here): objects the host registers under a path.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // Host side (not Unity API): what Load(path) returns.
        public static void Register(string path, Object obj) => registered[path] = obj;

        internal static void Clear() => registered.Clear();

        public static T Load<T>(string path) where T : Object
        {
            registered.TryGetValue(path, out Object o);
            return o as T ?? (o as GameObject)?.GetComponent<T>();
        }
    }
}
