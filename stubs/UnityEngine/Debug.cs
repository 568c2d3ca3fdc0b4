// Stand-in for UnityEngine.Debug (Unity engine is not available here): log lines go to the console.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.Error.WriteLine(message ?? "Null");
    }
}
