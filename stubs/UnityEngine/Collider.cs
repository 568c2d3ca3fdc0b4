// Stand-in for UnityEngine.Collider, BoxCollider and CapsuleCollider (Unity engine is not available here): real shapes for Physics casts.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        // Sweeps a sphere of radius sweep (0 = a ray) from origin along the unit vector dir: distance travelled to the
        // first contact and the surface normal there. False on a miss or when the cast starts inside the shape.
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float sweep, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        internal static Vector3 AxisVector(int axis, float value) => new Vector3(axis == 0 ? value : 0f, axis == 1 ? value : 0f, axis == 2 ? value : 0f);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        // Slab test in the box's rotated frame, extents scaled by lossyScale. A swept sphere is a ray against the box
        // grown by the radius on every side (square corners instead of rounded ones).
        internal override bool Cast(Vector3 origin, Vector3 dir, float sweep, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform tr = transform;
            Vector3 scale = tr.lossyScale;
            Vector3 local = tr.InverseTransformDirection(origin - tr.position - tr.rotation * Vector3.Scale(center, scale));
            Vector3 localDir = tr.InverseTransformDirection(dir);
            Vector3 extents = Vector3.Scale(size, scale);
            float near = float.NegativeInfinity, far = float.PositiveInfinity, side = 0f;
            int hitAxis = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                float half = Math.Abs(Axis(extents, axis)) * 0.5f + sweep;
                float o = Axis(local, axis), d = Axis(localDir, axis);
                if (d == 0f)
                {
                    if (Math.Abs(o) > half) return false;
                    continue;
                }
                float toMin = (-half - o) / d, toMax = (half - o) / d;
                if (Math.Min(toMin, toMax) > near)
                {
                    near = Math.Min(toMin, toMax);
                    hitAxis = axis;
                    side = d > 0f ? -1f : 1f;
                }
                far = Math.Min(far, Math.Max(toMin, toMax));
            }
            if (near > far || near < 0f) return false;
            distance = near;
            normal = tr.rotation * AxisVector(hitAxis, side);
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1; // axis: 0 = X, 1 = Y, 2 = Z

        // Exact ray against the capsule (the segment between the end-sphere centres swept by the radius: a cylinder
        // and two spheres); a swept sphere grows the radius. Scaled like Unity: the radius by the larger side scale.
        internal override bool Cast(Vector3 origin, Vector3 dir, float sweep, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform tr = transform;
            Vector3 scale = tr.lossyScale;
            float r = radius * Math.Max(Math.Abs(Axis(scale, (direction + 1) % 3)), Math.Abs(Axis(scale, (direction + 2) % 3)));
            float length = Math.Max(0f, height * Math.Abs(Axis(scale, direction)) - 2f * r);
            r += sweep;
            Vector3 axisDir = tr.rotation * AxisVector(direction, 1f);
            Vector3 start = tr.position + tr.rotation * Vector3.Scale(center, scale) - axisDir * (length * 0.5f);
            Vector3 m = origin - start;
            if ((m - axisDir * Math.Clamp(Vector3.Dot(m, axisDir), 0f, length)).magnitude <= r) return false;
            float best = float.PositiveInfinity;
            Vector3 dirSide = dir - axisDir * Vector3.Dot(dir, axisDir), mSide = m - axisDir * Vector3.Dot(m, axisDir);
            float a = Vector3.Dot(dirSide, dirSide), b = Vector3.Dot(mSide, dirSide), disc = b * b - a * (Vector3.Dot(mSide, mSide) - r * r);
            if (a > 1e-12f && disc >= 0f)
            {
                float t = (-b - (float)Math.Sqrt(disc)) / a, along = Vector3.Dot(m + dir * t, axisDir);
                if (t >= 0f && along >= 0f && along <= length)
                {
                    best = t;
                    normal = (mSide + dirSide * t).normalized;
                }
            }
            for (int end = 0; end < 2; end++)
            {
                Vector3 fromCentre = origin - (start + axisDir * (length * end));
                float half = Vector3.Dot(fromCentre, dir), q = half * half - Vector3.Dot(fromCentre, fromCentre) + r * r;
                if (q < 0f) continue;
                float t = -half - (float)Math.Sqrt(q);
                if (t >= 0f && t < best)
                {
                    best = t;
                    normal = (fromCentre + dir * t).normalized;
                }
            }
            distance = best;
            return best < float.PositiveInfinity;
        }
    }
}
