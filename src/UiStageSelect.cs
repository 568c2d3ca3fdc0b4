/*
 * Runs a singleton stage-selection popup. Opening it turns off local input through UiControl,
 * clears the old list and clones the hidden template p_uiPortalLi once for each stage. Opening
 * from a stage list also starts a coroutine that, once a second, counts the Photon rooms and
 * players for each listed stage. ToggleOff and the close button reverse this: they restore input
 * and stop that coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using JDefine;

public class UiStageSelect : MonoBehaviour{
    public static UiStageSelect ins;
    public UnityEvent<Stage> e_onStageSelected;

    [HideInInspector] public bool isOn;

    [SerializeField] GameObject popupRoot;
    [SerializeField] Transform root_uiPortalLis;
    [SerializeField] UiPortalLi p_uiPortalLi;
	List<UiPortalLi> i_uiPortalLis;	//instance

    void Awake(){
        i_uiPortalLis = new List<UiPortalLi>();
        ins = this;
        // The popup starts hidden; ins is set here, so other scripts can reach it once Awake has
        // run.
        popupRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// This overload and Toggle(bool) only change visibility; they leave local input and room
    /// polling as they are.
    /// </summary>
    public void Toggle(){
        isOn = !isOn;
        popupRoot.SetActive(isOn);
    }

    public void Toggle (bool _isOn){
        isOn = _isOn;
        popupRoot.SetActive(isOn);
    }

    public void ToggleOn(List<Stage> _stages){
        if(UiControl.ins){
            // Local input stays off until ToggleOff turns it back on.
            UiControl.ins.isUpdateLocalInput = false;
        }
        
        isOn = true;
        popupRoot.SetActive(true);
        // The template is turned on while cloning, so the clones start active, and turned off
        // again after the loop.
        p_uiPortalLi.gameObject.SetActive(true);
        // Old list items are destroyed first, so opening the popup again replaces the list instead
        // of adding to it.
        JMethod.DestroyAndClear(i_uiPortalLis);

        for(int i = 0; i < _stages.Count; i++){
            UiPortalLi uiPortalLi = Instantiate(p_uiPortalLi);
            JMethod.AttachTo(uiPortalLi.gameObject, root_uiPortalLis, Vector3.zero, Vector3.zero, Vector3.one);
            uiPortalLi.UpdateUi(_stages[i], false);
            i_uiPortalLis.Add(uiPortalLi);
        }
        p_uiPortalLi.gameObject.SetActive(false);
        
        // It is started by name so that StopCoroutine with the same string in ToggleOff can stop
        // it.
        StartCoroutine("IEnum_checkRooms");
    }

    /// <summary>
    /// This overload does not start the room polling, so counts stay at whatever UpdateUi set.
    /// </summary>
    public void ToggleOn(Portal _portal){
        if(UiControl.ins){
            UiControl.ins.isUpdateLocalInput = false;
        }

        isOn = true;
        popupRoot.SetActive(true);
        p_uiPortalLi.gameObject.SetActive(true);
        JMethod.DestroyAndClear(i_uiPortalLis);

        for(int i = 0; i < _portal.stages.Count; i++){
            UiPortalLi uiPortalLi = Instantiate(p_uiPortalLi);
            JMethod.AttachTo(uiPortalLi.gameObject, root_uiPortalLis, Vector3.zero, Vector3.zero, Vector3.one);
            uiPortalLi.UpdateUi(_portal.stages[i], false);
            i_uiPortalLis.Add(uiPortalLi);
        }
        p_uiPortalLi.gameObject.SetActive(false);
    }

    public void ToggleOff(){
        isOn = false;
        popupRoot.SetActive(false);
        if(UiControl.ins){
            UiControl.ins.isUpdateLocalInput = true;
        }

        StopCoroutine("IEnum_checkRooms");
    }

    IEnumerator IEnum_checkRooms(){
        while(true){
            List<RoomInfo> allRoomInfos = PhotonNetwork.GetRoomList().ToList();
            for(int i = 0; i < i_uiPortalLis.Count; i++){
                // Rooms count toward an item when their "stage" custom property equals the item's
                // stage name: two such rooms with 3 and 2 players give a room count of 2 and a
                // player count of 5.
                List<RoomInfo> i_roomInfos = allRoomInfos.FindAll(x => (string)x.CustomProperties["stage"] == i_uiPortalLis[i].stage.name);
                int playerCnt = 0;
                if(i_roomInfos.Count > 0){
                    for(int j = 0; j < i_roomInfos.Count; j++){
                        playerCnt += i_roomInfos[j].PlayerCount;
                    }
                }
                i_uiPortalLis[i].UpdateRoomAndPlayerCnt(_roomCnt: i_roomInfos.Count, _playerCnt: playerCnt);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Closing goes through ToggleOff, so input comes back and polling stops.
    /// </summary>
    public void OnClick_close(){
        ToggleOff();
    }
}
