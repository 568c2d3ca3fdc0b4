using UnityEngine;

/// <summary>
/// Camera rig on the camera's GameObject: follows the controllable at offset (eye height for a
/// first-person rig, behind and above for a third-person one), turns with it and pitches with
/// look.
/// </summary>
public class Cam : MonoBehaviour
{
    public Vector3 offset = new Vector3(0f, 1.6f, 0f);
    [HideInInspector] public Transform camTr;
    [HideInInspector] public Camera cam;

    Controllable ctrl;
    float angX;

    private void Awake()
    {
        camTr = transform;
        cam = GetComponent<Camera>();
    }

    public void Init(Controllable _ctrl, JInput _input)
    {
        ctrl = _ctrl;
        angX = 0f;
        UpdateCam(false, Vector2.zero, Vector2.zero, 0f);
    }

    public void UpdateCam(bool _a, Vector2 _move, Vector2 _look, float _delT)
    {
        // Pitch is held within ±70° so the view cannot flip.
        angX = Mathf.Clamp(angX - _look.y * _delT * 300f, -70f, 70f);
        Quaternion ctrlRot = ctrl.tr.rotation;
        camTr.rotation = ctrlRot * Quaternion.Euler(angX, 0f, 0f);
        camTr.position = ctrl.tr.position + ctrlRot * offset;
    }
}
