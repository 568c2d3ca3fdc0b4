/*
 * Lets the player set move and look sensitivity with two sliders. The values are stored in the
 * user's preference dictionary and pushed to each input scheme that exists. Start seeds the
 * defaults, applies them and hides the panel. Show reloads the sliders from the stored values.
 * Confirm applies, saves and hides, and Cancel only hides.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiOption : MonoBehaviour {
    [SerializeField] GameObject root;
    [SerializeField] Slider slider_moveSensitivity;
    [SerializeField] Slider slider_lookSensitivity;

	// Use this for initialization
	void Start () {
        // The dictionary may be missing or partly filled, for example in saves without these keys.
        // The defaults are 0.5 for move and 0.6 for look.
        if (User.ins.s.preferences == null) {
            User.ins.s.preferences = new Dictionary<Preference.Type, float>();
        }
        if (!User.ins.s.preferences.ContainsKey(Preference.Type.MoveSense)) {
            User.ins.s.preferences.Add(Preference.Type.MoveSense, 0.5f);
        }
        if (!User.ins.s.preferences.ContainsKey(Preference.Type.LookSense)) {
            User.ins.s.preferences.Add(Preference.Type.LookSense, 0.6f);
        }

        slider_moveSensitivity.value = User.ins.s.preferences[Preference.Type.MoveSense];
        slider_lookSensitivity.value = User.ins.s.preferences[Preference.Type.LookSense];
        // Any of the three input schemes can be null. Only the schemes that exist get the values.
        if (UiControl.ins.touch!=null) {
            UiControl.ins.touch.moveSensitivity = slider_moveSensitivity.value;
            UiControl.ins.touch.lookSensitivity = slider_lookSensitivity.value;
        }
        if (UiControl.ins.sensor != null) {
            UiControl.ins.sensor.moveSensitivity = slider_moveSensitivity.value;
            UiControl.ins.sensor.lookSensitivity = slider_lookSensitivity.value;
        }
        if (UiControl.ins.keyboardAndMouse != null) {
            UiControl.ins.keyboardAndMouse.moveSensitivity = slider_moveSensitivity.value;
            UiControl.ins.keyboardAndMouse.lookSensitivity = slider_lookSensitivity.value;
        }
        // Start only applies the stored sensitivities at launch, then hides the panel until Show
        // is called.
        Hide();
    }

    public void Show() {
        // The defaults are seeded again here, so Show never throws KeyNotFoundException, even if
        // the dictionary was replaced after Start.
        if (User.ins.s.preferences == null) {
            User.ins.s.preferences = new Dictionary<Preference.Type, float>();
        }
        if (!User.ins.s.preferences.ContainsKey(Preference.Type.MoveSense)) {
            User.ins.s.preferences.Add(Preference.Type.MoveSense, 0.5f);
        }
        if (!User.ins.s.preferences.ContainsKey(Preference.Type.LookSense)) {
            User.ins.s.preferences.Add(Preference.Type.LookSense, 0.6f);
        }
        // Loading from storage undoes any slider moves that were cancelled earlier, because Cancel
        // never writes them back.
        slider_moveSensitivity.value = User.ins.s.preferences[Preference.Type.MoveSense];
        slider_lookSensitivity.value = User.ins.s.preferences[Preference.Type.LookSense];
        root.SetActive(true);
    }

    public void Hide() {
        root.SetActive(false);
    }

    public void OnClick_confirm() {
        if (UiControl.ins.touch != null) {
            UiControl.ins.touch.moveSensitivity = slider_moveSensitivity.value;
            UiControl.ins.touch.lookSensitivity = slider_lookSensitivity.value;
        }
        if (UiControl.ins.sensor != null) {
            UiControl.ins.sensor.moveSensitivity = slider_moveSensitivity.value;
            UiControl.ins.sensor.lookSensitivity = slider_lookSensitivity.value;
        }
        if (UiControl.ins.keyboardAndMouse != null) {
            UiControl.ins.keyboardAndMouse.moveSensitivity = slider_moveSensitivity.value;
            UiControl.ins.keyboardAndMouse.lookSensitivity = slider_lookSensitivity.value;
        }
        // The indexer overwrites entries that Start or Show already created, and then the save
        // persists them.
        User.ins.s.preferences[Preference.Type.MoveSense] = slider_moveSensitivity.value;
        User.ins.s.preferences[Preference.Type.LookSense] = slider_lookSensitivity.value;
        User.ins.SaveAllAndSync();
        Hide();
    }

    /// <summary>
    /// The slider edits are thrown away; the next Show reloads the stored values.
    /// </summary>
    public void OnClick_cancle()
    {
        Hide();
    }
}
