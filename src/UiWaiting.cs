/*
 * Runs the multiplayer waiting screen. Start builds one player slot per stage player limit and
 * keeps each slot's "root" child as a spawn point, then disables the component until ToggleOn.
 * While enabled, Update ticks once a second: the master client counts down GameManager.ins.photonT
 * and then shows a start button, while other clients only show text based on photonT.
 * AddToWaitingList spawns a networked ride at the next free slot, and the start button closes the
 * room and tells every client by RPC to begin playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Newtonsoft.Json;
using JDefine;

public class UiWaiting : MonoBehaviour{
    public static UiWaiting ins;

    [SerializeField] Camera cam;
    [SerializeField] Transform uiRoot;
    [SerializeField] Transform[] roots;

    [SerializeField] Text txt_stageTitle;
    [SerializeField] Text txt_waitingState;

    [SerializeField] string sortingLayerOnToggleOn;

    [SerializeField] GameObject btnGo_forceStart;

    public float waitingTime = 10f;

    [SerializeField] GameObject playerLIP;
	[SerializeField] Transform root_playerLIs;
	List<GameObject> inss_playerLI = new List<GameObject>();	//instance

    [SerializeField] List<Controllable> ctrls;

    bool isRoomClosed;
    
    void Awake(){
        ins = this;
    }

    void Start(){
        // The array is rebuilt here, so any roots set in the inspector are replaced.
        roots = new Transform[Stage.ins.maxPlayerCnt];
        for(int i = 0; i < Stage.ins.maxPlayerCnt; i++){
            GameObject inssPlayerLI = Instantiate(playerLIP);
            inssPlayerLI.SetActive(true);
            // Each slot's "root" child gives the position and rotation where AddToWaitingList
            // spawns a player.
            roots[i] = JMethod.AttachTo(_ins: inssPlayerLI, _attTo: root_playerLIs, _pos: Vector3.zero, _rot: Vector3.zero, _scale: Vector3.one).Find("root");
            inss_playerLI.Add(inssPlayerLI);
        }
        btnGo_forceStart.SetActive(false);
        playerLIP.SetActive(false);
        // Update stays off until ToggleOn turns it on.
        enabled = false;
    }

    public void ToggleOn(Stage _stage){
        GameManager.ins.state = GameManager.State.Waiting;

        if(PhotonNetwork.isMasterClient){
            // Only the master client sets the countdown; the other branch of Update only reads it.
            GameManager.ins.photonT = waitingTime;
        }
        txt_stageTitle.text = JLang.ToStr(_stage.title);
        enabled = true;
    }

    public void ToggleOff(){
        uiRoot.gameObject.SetActive(false);
        cam.gameObject.SetActive(false);
        enabled = false;
    }

    public void Update_(){

    }

    float t;
    void Update(){
        t += Time.deltaTime;
        // Update runs its work once per second, so photonT counts in seconds: from 10 the master
        // shows 10 down to 0, and on the next tick the start prompt appears, about 11 seconds in
        // all.
        if(t < 1f){ return; }
        t = 0f;

        if(!PhotonNetwork.inRoom){
            return;
        }

        if(PhotonNetwork.isMasterClient){
                string txt = "Waiting opponents... You can start game in " + GameManager.ins.photonT;
                string txt_kor = "상대를 기다리는 중... " + GameManager.ins.photonT + "초 후에 게임을 시작할 수 있습니다.";
                txt_waitingState.text = JLang.Get(txt, txt_kor);

                GameManager.ins.photonT--;
                if(GameManager.ins.photonT < 0){
                    // The value is pinned at -1 so that other clients, seeing a value of 0 or
                    // below, show the waiting-for-start message.
                    GameManager.ins.photonT = -1f;

                    txt = "You are room manager. press start when ready.";
                    txt_kor = "당신이 방장입니다. 준비되면 시작버튼을 눌러주세요.";
                    txt_waitingState.text = JLang.Get(txt, txt_kor);
                    btnGo_forceStart.SetActive(true);
                    // Turning the component off ends the countdown ticks; they resume only when
                    // ToggleOn turns it back on.
                    enabled = false;
                }
        }
        else{
            if(GameManager.ins.photonT > 0){
                string txt = "Game start in " + GameManager.ins.photonT;
                string txt_kor = GameManager.ins.photonT + "초 후에 게임이 시작됩니다.";
                txt_waitingState.text = JLang.Get(txt, txt_kor);
            }
            else{
                string txt = "Waiting before a room manager press start button...";
                string txt_kor = "방장이 시작버튼을 누르는 것을 기다리고 있습니다.";
                txt_waitingState.text = JLang.Get(txt, txt_kor);
            }    
        }
    }

    public Controllable AddToWaitingList(RideS _rideS, bool isSceneObject = false){
        // The slot is the number of Controllables in the scene with isExposeInPlayerList set: with
        // two already present, the new ride goes to roots[2] with startingIdx 2. That number must
        // stay below maxPlayerCnt, because roots has only that many entries.
        ctrls = FindObjectsOfType<Controllable>().ToList().FindAll(x => x.isExposeInPlayerList);
        int cnt = ctrls.Count;
        Transform root = roots[cnt];

        // The ride data is sent as JSON instantiation data, so every client receives it with the
        // spawned object.
        string sp = JsonConvert.SerializeObject(_rideS);
        GameObject go = null;
        if(isSceneObject){
            // Scene objects belong to the room rather than to the calling player.
            go = PhotonNetwork.InstantiateSceneObject(_rideS.path, root.position, root.rotation, 0, new object[] {sp});
        }
        else{
            go = PhotonNetwork.Instantiate(_rideS.path, root.position, root.rotation, 0, new object[] {sp});
        }
        Controllable ctrl = go.GetComponent<Controllable>();
        ctrl.startingIdx = cnt;
        // startingIdx is set locally first, then sent by RPC to all clients, this one included.
        ctrl.pView.RPC("Rpc_syncStartingIdx", PhotonTargets.All, cnt);

        return ctrl;
    }

    public void OnClick_forceGameStart(){
        // Closing the room stops new players from joining before play starts on every client.
        PhotonNetwork.room.IsOpen = false;
        GameManager.ins.pView.RPC("Rpc_startPlaying", PhotonTargets.All);
    }
}
