/*
 * Runs a singleton profile popup that is hidden at startup unless isShowAtFirst is set.
 * Toggle(true) rebuilds the text from User.ins.csd every time it opens, so the nickname, level,
 * gold, kills and deaths are current when shown.
 */
using UnityEngine;
using UnityEngine.UI;
using JDefine;

public class UiUserProfile : MonoBehaviour{
    public static UiUserProfile ins;

    [SerializeField] bool isShowAtFirst;
    [SerializeField] Vector2 popupPos;
    [SerializeField] GameObject popupGo;
    [SerializeField] Text txt_profile;

    void Awake(){
        if(!isShowAtFirst){
            popupGo.SetActive(false);
        }
        ins = this;
    }

    public void UpdateUi(){
        string txt = string.Empty;
        txt += JLang.Get("Nick", "닉네임") + " : " + User.ins.csd.nick;
        txt += "\nLv : " + User.ins.csd.lv;
        // The "0" format prints gold with no decimal places.
        txt += "\nGold : " + User.ins.csd.gold.ToString("0");
        txt += "\nKills : " + User.ins.csd.kills;
        txt += "\nDeaths : " + User.ins.csd.deaths;
        txt_profile.text = txt;
    }

    public void Toggle(bool _isOn){
        popupGo.SetActive(_isOn);
        if(_isOn){
            UpdateUi();
        }
    }
}
