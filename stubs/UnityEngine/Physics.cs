// Stand-in for UnityEngine.Physics and RaycastHit (Unity engine is not available here): real ray and sphere casts against the scene's colliders.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        // Nearest hit among the active colliders whose layer is in the mask. Triggers are hit (Unity's default);
        // a collider the cast starts inside is not hit, as in Unity. point is the contact on the collider's surface.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0
                    && collider.Cast(origin, dir, radius, out float distance, out Vector3 normal)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + dir * distance - normal * radius, normal = normal, distance = distance, collider = collider };
                    found = true;
                }
            }
            return found;
        }
    }
}
