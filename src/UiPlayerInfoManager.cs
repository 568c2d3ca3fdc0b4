/*
 * Opens and closes the player panel from a tab bar and remembers which tab is selected. At Start,
 * the panel root is hidden and each tab toggle is shown or hidden by its availability flag.
 * Opening calls UiPlayer.ToggleOn with the remembered mode and no counterpart.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiPlayerInfoManager : MonoBehaviour {
    [System.Serializable]
    public class ToggleInfo {
        public GameObject toggle;
        public bool isAvailable;
    }

    public GameObject tab;
    public static UiPlayerInfoManager ins;
    public bool isShowPlayerInfo;
    Pawn player;
    UiPlayer.Type uiInvenType;

    public List<ToggleInfo> toggleAvailables;


    //  Private

    void Awake() {
        ins = this;
    }

    void Start() {
        // Start runs after every Awake in the scene, so UiPlayer.ins is already set here.
        if (UiPlayer.ins.r.root.gameObject.activeSelf) {
            UiPlayer.ins.r.root.gameObject.SetActive(false);
        }
        if (tab) {
            for (int i = 0; i < toggleAvailables.Count; i++) {
                toggleAvailables[i].toggle.gameObject.SetActive(toggleAvailables[i].isAvailable);
            }
        }
    }

    //  Public

    public void Toggle_playerInfo(bool isOn) {
        isShowPlayerInfo = isOn;
        // tab is optional; without it only the panel toggles.
        if (tab) {
            tab.gameObject.SetActive(isShowPlayerInfo);
        }
        if (isShowPlayerInfo) {
            UiPlayer.ins.ToggleOn(uiInvenType, null);
        } else {
            UiPlayer.ins.ToggleOff(true);
        }
    }

    public void OnToggle_tabs(Toggle toggle) {
        // A toggle group also fires for the toggle that switches off, so those events are ignored.
        if (!toggle.isOn) {
            return;
        }
        switch (toggle.name) {
            case "tgl_inventory":
                uiInvenType = UiPlayer.Type.Invetory;
                break;
            case "tgl_craft":
                uiInvenType = UiPlayer.Type.Craft;
                break;
            case "tgl_skill":
                uiInvenType = UiPlayer.Type.Skill;
                break;
            case "tgl_character":
                uiInvenType = UiPlayer.Type.Character;
                break;
            // An unknown toggle name keeps the previous mode, which starts as Invetory, and that
            // mode is still applied below.
            default:
                break;
        }
        UiPlayer.ins.SetInvenType(uiInvenType);
    }
}
