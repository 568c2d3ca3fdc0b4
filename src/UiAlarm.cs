using UnityEngine;

// Warning that is shown while on (e.g. outside the safety zone).
public class UiAlarm : MonoBehaviour
{
    public bool isOn { get { return gameObject.activeSelf; } }

    public void Toggle(bool _isOn)
    {
        gameObject.SetActive(_isOn);
    }
}
