using UnityEngine;

/// <summary>
/// Reads move and look input: keyboard axes and mouse, or on Android touches (the left half of
/// the screen is a joystick from where it was touched, the right half looks by its drag).
/// </summary>
public class JInput : MonoBehaviour
{
    public float moveSensitivity = 1f;
    public float lookSensitivity = 1f;

    [HideInInspector] public Vector2 move;
    [HideInInspector] public Vector2 look;

    Vector2 touchLStartPos;

    public void Init(UiControl _uiControl)
    {
        move = Vector2.zero;
        look = Vector2.zero;
    }

    public void UpdateInput(float _delT)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            move = Vector2.zero;
            look = Vector2.zero;
            Touch[] touches = Input.touches;
            for (int i = 0; i < touches.Length; i++)
            {
                Touch touch = touches[i];
                if (touch.position.x < Screen.width * 0.5f)
                {
                    if (touch.phase == TouchPhase.Began) { touchLStartPos = touch.position; }
                    // A 50 px drag from the touch-down point gives full speed.
                    move = Vector2.ClampMagnitude((touch.position - touchLStartPos) * 0.02f, 1f);
                }
                else
                {
                    look = touch.deltaPosition * 0.5f;
                }
            }
        }
        else
        {
            move = Vector2.ClampMagnitude(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")), 1f);
            look = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        }
        move *= moveSensitivity;
        look *= lookSensitivity;
    }
}
