// Stand-in for UnityEngine.Time (Unity engine is not available here): frame times set by Engine.Step.
namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.now;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }
}
