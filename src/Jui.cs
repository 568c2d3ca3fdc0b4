/*
 * Drives the scene's message widgets through one shared instance: a timed toast, one modal popup
 * that can also show an input field or a slider, and a coroutine that steps through dialog lines.
 * Every popup variant goes through OpenPopup, which stores the yes and no callbacks. The button
 * handlers pass the matching callback to ClosePopup, which clears both before running it. Awake
 * must run before any Show call, since it sets ins and hides every panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toasts, popups (yes/no, input field, slider) and dialogs, on the widgets the scene gives.
/// </summary>
public class Jui : MonoBehaviour
{
    public static Jui ins;

    public GameObject pn_toast;
    public Text txt_toast;
    public GameObject pn_popup;
    public Text txt_popup;
    public InputField inputField;
    public Slider slider;
    public GameObject pn_dialog;
    public Text txt_dialog;
    public GameObject pn_select;

    /// <summary>
    /// Written only when the slider popup is confirmed, rounded to a whole number; for example, a
    /// slider at 3.6 gives 4.
    /// </summary>
    [HideInInspector] public float sliderVal;

    /// <summary>
    /// Callbacks of the popup that is open now; a new OpenPopup overwrites them without running the
    /// old ones.
    /// </summary>
    Action onYes;
    Action onNo;
    /// <summary>
    /// Pending hide coroutine, kept so that a new toast can cancel the old timer and get its full
    /// duration.
    /// </summary>
    Coroutine routine_toast;
    /// <summary>
    /// Set by OnClick_dialog to end the current line's wait early, and reset at the start of each
    /// line.
    /// </summary>
    bool isDialogSkipped;

    private void Awake()
    {
        ins = this;

        pn_toast.SetActive(false);
        pn_popup.SetActive(false);
        pn_dialog.SetActive(false);
        pn_select.SetActive(false);
    }

    public void ShowToast(Type _type, string _msg, float _duration, bool _a = false, bool _b = true)
    {
        txt_toast.text = _msg;
        txt_toast.color = _type == Type.Error ? Color.red : Color.white;
        Debug.Log("[" + _type + "] " + _msg);

        pn_toast.SetActive(true);
        // Without this stop, a toast shown 1 s before an older one expires would be hidden by the
        // older timer.
        if (routine_toast != null) { StopCoroutine(routine_toast); }
        routine_toast = StartCoroutine(IEnum_hideToast(_duration));
    }

    IEnumerator IEnum_hideToast(float _duration)
    {
        yield return new WaitForSeconds(_duration);
        pn_toast.SetActive(false);
        routine_toast = null;
    }

    public void ShowPopupYesNo(string _msg, Action _onYes, Action _onNo = null)
    {
        OpenPopup(_msg, false, false, _onYes, _onNo);
    }

    public void ShowInputField(string _msg, InputField.ContentType _contentType, int _characterLimit, int _b, Action<string> _onConfirm, Action _onCancel)
    {
        inputField.contentType = _contentType;
        inputField.characterLimit = _characterLimit;
        inputField.text = string.Empty;
        // The text is read when the yes button is pressed, not now, so the confirm callback gets
        // what the player typed.
        OpenPopup(_msg, true, false, () => _onConfirm(inputField.text), _onCancel);
    }

    // The slider picks 1..max; sliderVal holds the pick when _onConfirm runs.
    public void ShowPopupSlide(string _msg, int _max, Action _onConfirm, Action _onCancel)
    {
        slider.minValue = 1;
        slider.maxValue = _max;
        slider.value = _max;
        OpenPopup(_msg, false, true, () =>
        {
            sliderVal = Mathf.Round(slider.value);
            _onConfirm();
        }, _onCancel);
    }

    void OpenPopup(string _msg, bool _isInput, bool _isSlide, Action _onYes, Action _onNo)
    {
        txt_popup.text = _msg;
        Debug.Log("[Popup] " + _msg);
        inputField.gameObject.SetActive(_isInput);
        slider.gameObject.SetActive(_isSlide);
        onYes = _onYes;
        onNo = _onNo;
        pn_popup.SetActive(true);
    }

    // Yes / confirm button.
    public void OnClick_yes()
    {
        ClosePopup(onYes);
    }

    // No / cancel button.
    public void OnClick_no()
    {
        ClosePopup(onNo);
    }

    void ClosePopup(Action _callback)
    {
        // Both callbacks are cleared before the chosen one runs, so that callback can open a new
        // popup without its callbacks being wiped.
        pn_popup.SetActive(false);
        onYes = null;
        onNo = null;
        // A null callback, such as the default _onNo of ShowPopupYesNo, just closes the popup.
        if (_callback != null) { _callback(); }
    }

    public void HideSelectPopup()
    {
        pn_select.SetActive(false);
    }

    // Each line stays up to _duration seconds, or until OnClick_dialog; then _onEnd runs.
    public IEnumerator IEnum_showDialog(List<JLang.LongData> _dials, Action _onEnd, float _duration)
    {
        pn_dialog.SetActive(true);
        for (int i = 0; i < _dials.Count; i++)
        {
            txt_dialog.text = JLang.ToStr(_dials[i]);
            Debug.Log("[Dialog] " + txt_dialog.text);
            isDialogSkipped = false;
            float t = 0f;
            // The wait adds up frame deltas, so with _duration 2 at 60 fps a line stays about 120
            // frames; a skip takes effect on the next frame.
            while (t < _duration && !isDialogSkipped)
            {
                t += Time.deltaTime;
                yield return null;
            }
        }
        pn_dialog.SetActive(false);
        if (_onEnd != null) { _onEnd(); }
    }

    public void OnClick_dialog()
    {
        isDialogSkipped = true;
    }

    public enum Type
    {
        Notice,
        Error
    }
}
