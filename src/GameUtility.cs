/*
 * Odin inspector buttons let a developer copy item data from a template into the pawn's saved
 * items, replace the user's first saved pawn with a copy of the pawn, or wipe all PlayerPrefs.
 * UpdateThings sends the first template list into UpdateSiSs, which merges it into pawn.s.thingSs
 * in place.
 */
using System.Collections.Generic;
using UnityEngine;
using JDefine;
using Sirenix.OdinInspector;

public class GameUtility : MonoBehaviour{
    [SerializeField] User user;
    [SerializeField] Pawn pawn;

    [SerializeField] List<List<SlotItem>> thingss;
    [SerializeField] List<List<SlotItem>> skillss;

    [Button]
    void UpdateThings(){
        UpdateSiSs(thingss[0], pawn.s.thingSs);
    }

    [Button]
	public void ReplacePawnS0OfUser(){
        user.s.pawnSs[0] = pawn.s.Duplicate();
    }

    [Button]
    public void DeleteAllSaves(){
        PlayerPrefs.DeleteAll();
    }

    void UpdateSiSs(List<SlotItem> _sis, List<SlotItemS> _toSiSs){
        for(int i = 0; i < _sis.Count; i++){
            SlotItem si = _sis[i];
            // A saved entry matches a template item when its path equals the item's name.
            SlotItemS toSiS = _toSiSs.Find(x => x.path == si.name);
            if(toSiS != null){
                print(toSiS.path);
                // The matched entry is replaced by a fresh copy of the template that keeps the
                // saved lv and uiSlotIdx, so template changes take effect while progress is kept.
                SlotItemS s = si.s.Duplicate();
                s.lv = toSiS.lv;
                s.uiSlotIdx = toSiS.uiSlotIdx;

                // The saved BtnIdx value is copied only when the template copy has a BtnIdx entry.
                if(ActorStatic.Get(s.datas, ActorData.Type.BtnIdx) != null){
                    ActorStatic.Get(s.datas, ActorData.Type.BtnIdx).val = ActorStatic.Get(toSiS.datas, ActorData.Type.BtnIdx).val;
                }

                _toSiSs[_toSiSs.IndexOf(toSiS)] = s;
            }
            else{
                // Template items with no saved match are added as new copies.
                _toSiSs.Add(si.s.Duplicate());
            }
        }
    }
}
