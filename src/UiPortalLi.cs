using UnityEngine;
using UnityEngine.UI;

// Stage row of UiStageSelect: title, rooms and players.
public class UiPortalLi : MonoBehaviour
{
    public Text txt_title;
    public Text txt_cnt;
    [HideInInspector] public Stage stage;

    public void UpdateUi(Stage _stage, bool _b)
    {
        stage = _stage;
        txt_title.text = JLang.ToStr(stage.title);
        UpdateRoomAndPlayerCnt(0, 0);
    }

    // The row's button: chooses its stage.
    public void OnClick_select()
    {
        UiStageSelect.ins.e_onStageSelected.Invoke(stage);
    }

    public void UpdateRoomAndPlayerCnt(int _roomCnt, int _playerCnt)
    {
        txt_cnt.text = JLang.Get("Rooms ", "방 ") + _roomCnt + " / " + JLang.Get("Players ", "인원 ") + _playerCnt;
    }
}
