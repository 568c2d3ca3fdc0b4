// Stand-in for UnityEngine.Gizmos (Unity engine is not available here): drawn shapes are recorded, not shown.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        // size is the bounding box: a sphere of radius r is recorded with size (2r, 2r, 2r).
        public record struct Shape(string kind, Vector3 center, Vector3 size, Color color);

        // Host side: every shape drawn since the last Clear().
        public static readonly List<Shape> drawn = new List<Shape>();

        public static Color color { get; set; } = Color.white;

        public static void DrawCube(Vector3 center, Vector3 size) { drawn.Add(new Shape("Cube", center, size, color)); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { drawn.Add(new Shape("WireCube", center, size, color)); }
        public static void DrawSphere(Vector3 center, float radius) { drawn.Add(new Shape("Sphere", center, new Vector3(2f * radius, 2f * radius, 2f * radius), color)); }
        public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add(new Shape("WireSphere", center, new Vector3(2f * radius, 2f * radius, 2f * radius), color)); }

        public static void Clear() { drawn.Clear(); }
    }
}
