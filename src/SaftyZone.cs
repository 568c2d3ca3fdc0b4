using UnityEngine;

// The battle royale safe zone: a circle of radius around tr.
public class SaftyZone : MonoBehaviour
{
    public static SaftyZone ins;

    [HideInInspector] public Transform tr;
    public float radius = 100f;

    private void Awake()
    {
        ins = this;
        tr = transform;
    }
}
