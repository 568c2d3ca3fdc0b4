/*
 * Runs a singleton panel that rebuilds its stat rows from the p_uiStatLi template.
 * SetUiStatListItems shows the pawn's unspent skill points, destroys the previous rows, then adds
 * one row for each stat with its text and level, hiding the level-up button for StatType.None.
 * UpdateUiStatListItem adds a single "name : value" row to the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JDefine;

public class UiStat : MonoBehaviour{
    public static UiStat ins;

    public GameObject p_uiStatLi;
    public Transform uiStatLiRoot;

    [SerializeField] Text txt_availableStat;
    List<GameObject> i_uiStatLis;
    OnStatPointChanged onStatPointChanged;

    delegate void OnStatPointChanged(int statPoint);

    void Awake(){
        i_uiStatLis = new List<GameObject>();
        ins = this;
    }

    public void SetUiStatListItems(Pawn _pawn, List<StatS> stats){
        // Zero or negative points leave the label blank rather than showing "0 point".
        if(_pawn.s.skillPoint > 0){
            txt_availableStat.text = _pawn.s.skillPoint + " point";
        }
        else{
            txt_availableStat.text = string.Empty;
        }
        // Previous rows are destroyed first, so each call replaces the whole list.
        JMethod.DestroyAndClear(i_uiStatLis);

        for(int i = 0; i < stats.Count; i++){
            GameObject go = Instantiate(p_uiStatLi);
            i_uiStatLis.Add(go);

            Transform tr = JMethod.AttachTo(go, uiStatLiRoot, Vector2.zero);
            // The template needs children named txt_stat, txt_lv and btn_statUp; Transform.Find
            // returns null for a missing name, and the next call then throws.
            Text txt_stat = tr.Find("txt_stat").GetComponent<Text>();
            txt_stat.text = StatStatic.GetStatString(stats[i], 1);

            Text txt_lv = tr.Find("txt_lv").GetComponent<Text>();

            switch(stats[i].t){
                // Rows of type None show "-" with no level-up button; every other type shows its
                // level l.
                case StatType.None:
                    txt_lv.text = "-";
                    tr.Find("btn_statUp").gameObject.SetActive(false);
                    break;

                default:
                    txt_lv.text = stats[i].l.ToString();
                    break;
            }
        }
    }

    void UpdateUiStatListItem(Pawn pawn, string statName){
        GameObject go = Instantiate(p_uiStatLi);
        i_uiStatLis.Add(go);

        Transform tr = JMethod.AttachTo(go, uiStatLiRoot, Vector2.zero);
        Text txt_stat = tr.Find("txt_stat").GetComponent<Text>();
        txt_stat.text = statName + " : " + GetStatVal(pawn, statName);
    }

    int GetStatVal(Pawn pawn, string statName){
        return 0;
    }

    void SetStatVal(Pawn pawn, string statName, int deltaVal){
    }
}
