/*
 * Singleton holding the local controllable, a PhotonView and the game state. Setting state to a
 * new value notifies every actor registered through OnSceneActorSpawn. Setting photonT on the
 * master also sends it to the other clients, whose Rpc_syncPhotonT writes the field directly so
 * the value isn't sent again. Rpc_startPlaying moves the state to Ready and hides the waiting UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager ins;

    public Controllable localCtrl;
    [HideInInspector] public PhotonView pView;
    public List<Record> records = new List<Record>();

    private float _photonT;
    private State _state;
    private List<Actor> sceneActors = new List<Actor>();

    // Every registered scene actor hears about a change of state.
    public State state
    {
        get { return _state; }
        set
        {
            // Repeated assignments are ignored, so actors only hear actual changes.
            if (_state == value) { return; }
            _state = value;

            for (int i = 0; i < sceneActors.Count; i++)
            {
                sceneActors[i].OnGameStateChaged(_state);
            }
        }
    }

    // The master's timer reaches the other clients by RPC.
    public float photonT
    {
        get { return _photonT; }
        set
        {
            _photonT = value;
            if (PhotonNetwork.isMasterClient) { pView.RPC("Rpc_syncPhotonT", PhotonTargets.Others, value); }
        }
    }

    private void Awake()
    {
        ins = this;
        pView = GetComponent<PhotonView>();
    }

    public void OnSceneActorSpawn(Actor _actor)
    {
        // Duplicates are ignored so that an actor isn't notified twice.
        if (!sceneActors.Contains(_actor)) { sceneActors.Add(_actor); }
    }

    public void OnSceneActorDestoryed(Actor _actor)
    {
        sceneActors.Remove(_actor);
    }

    public List<Controllable> GetExposedCtrls()
    {
        // Searches the whole scene on each call instead of using the registered actors.
        return new List<Controllable>(FindObjectsOfType<Controllable>()).FindAll(x => x.isExposeInPlayerList);
    }

    [PunRPC]
    private void Rpc_syncPhotonT(float _t)
    {
        _photonT = _t;
    }

    [PunRPC]
    private void Rpc_startPlaying()
    {
        state = State.Ready;
        UiWaiting.ins.ToggleOff();
    }

    public enum State
    {
        None,
        Waiting,
        Ready,
        Finish
    }

    [Serializable]
    public class Record
    {
        public int ownerPId;
    }
}
