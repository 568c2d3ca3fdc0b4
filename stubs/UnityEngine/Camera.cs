// Stand-in for UnityEngine Camera, Canvas, CanvasGroup, CanvasRenderer (Unity engine is not available here): real perspective projection, UI values kept.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float[] layerCullDistances { get; set; } = new float[32];

        // Full-screen perspective camera: x, y in pixels from the bottom-left, z = distance along forward (negative behind).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform tr = transform;
            Vector3 local = tr.InverseTransformDirection(position - tr.position);
            float height = Screen.height;
            float width = Screen.width;
            float tanHalfFov = MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);
            float x = local.x / (local.z * tanHalfFov * (width / height));
            float y = local.y / (local.z * tanHalfFov);
            return new Vector3((x + 1f) * 0.5f * width, (y + 1f) * 0.5f * height, local.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;

        public float alpha { get => alphaValue; set => alphaValue = Math.Clamp(value, 0f, 1f); }
    }

    public sealed class CanvasRenderer : Component
    {
        Color colorValue = Color.white;

        public void SetAlpha(float alpha) { colorValue.a = alpha; }
        public float GetAlpha() { return colorValue.a; }
        public void SetColor(Color color) { colorValue = color; }
        public Color GetColor() { return colorValue; }
    }
}
