/*
 * Keeps one scene-wide instance of itself, scaled to a 720-pixel-high reference, and uses per-type
 * prefab templates to spawn screen marks for controllers. Templates are hidden at startup.
 * OnLocalCtrlSpawned binds the canvas to the local camera and resets every controller's mark.
 * AddUiMark clones a template under this transform and hands it the current camera.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class UiMarkManager : SerializedMonoBehaviour {
    public static UiMarkManager ins;
    public UiMark.Mode mode;
    public bool showLocalCtrlMark;
    public bool showEnemyMarkAlways;
    public Dictionary<UiMark.Type, UiMark> uiMarkPrefabs;
    [HideInInspector] public Camera cam;
    Transform tr;
    Canvas cv;

    // Private

    void Awake() {
        cv = GetComponentInParent<Canvas>();
        tr = this.transform;
        // The scale follows screen height only. A 1080-pixel-high screen gives 1080 / 720 = 1.5 on
        // x and y, while z stays at 1.
        var ratio = Screen.height / 720f;
        tr.localScale = new Vector3(ratio, ratio, 1);
       
        // Prefabs are only cloned, so they are switched off here and stay invisible.
        foreach (var m in uiMarkPrefabs) {
            m.Value.gameObject.SetActive(false);
        }

        ins = this;
    }

    //  Public

    public void OnLocalCtrlSpawned(Camera _cam, float _canvasPlaneDist) {
        cam = _cam;
        cv.worldCamera = _cam;
        cv.planeDistance = _canvasPlaneDist;
        // Every controller in the scene is reset, so marks made before the camera existed are
        // rebuilt against it.
        var ctrls = FindObjectsOfType<UiMarkController>();
        for (int i = 0; i < ctrls.Length; i++) {
            ctrls[i].SetMark(false);
        }
    }

    /// <summary>
    /// Returns null when no prefab is registered for the type. Callers must handle a missing mark.
    /// </summary>
    public UiMark AddUiMark(UiMarkController _ctrl, UiMark.Type _type, bool _isShowAlways = false) {
        if (uiMarkPrefabs.ContainsKey(_type)) {
            var mark = Instantiate(uiMarkPrefabs[_type]);
            mark.gameObject.SetActive(true);
            mark.gameObject.AttachTo(tr, Vector2.zero);
            mark.Init(cam, _ctrl, mode, _isShowAlways);
            return mark;
        } else {
            return null;
        }
    }
}
