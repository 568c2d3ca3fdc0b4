/*
 * A lootable store of items that players and AI can take from. Start fills thingSs either from the
 * inspector's thingInfos, when isNetSync is false, or from JSON in the Photon instantiation data;
 * a synced container with no such data switches itself off. Opening it goes through
 * OnInteractionStart, which refuses during Waiting/Finish or while someone else holds it, and
 * otherwise marks it unavailable. OnAction then opens the transaction panel, and its callback
 * releases the container and pushes the contents. Availability and contents move through
 * Rpc_syncIsAvailable and Rpc_syncThings, sent as RPCs when synced and called directly otherwise.
 * GetThingsForAI hands weapons and ammo to an AI within its mass limit, and Transact wraps
 * Transaction.Transact and rebinds ammo on the receiver's weapons.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class Container : Actor, ITransactable
{
    /// <summary>
    /// False while someone has the container open; it is only written by Rpc_syncIsAvailable, which
    /// also stores its inverse in the Interactable's isOnInteracting.
    /// </summary>
    public bool isAvailable = true;
    /// <summary>
    /// When false the container sends no RPCs: contents come from thingInfos, and the sync methods
    /// call the Rpc_ handlers locally instead.
    /// </summary>
    public bool isNetSync = true;
    public bool isResetBySceneSetter = true;

    /// <summary>
    /// TryAddMass rejects any addition that would push curThingsMass above this value.
    /// </summary>
    [SerializeField] private float massCapa = 99999;
    /// <summary>
    /// Read only on the non-synced path in Start, where each entry becomes one runtime item.
    /// </summary>
    public List<ThingInfo> thingInfos;
    /// <summary>
    /// Runtime contents. Each Rpc_syncThings replaces this list with a new object, and GetSiSs
    /// hands it out by reference.
    /// </summary>
    public List<SlotItemS> thingSs;

    private Interactable interatable;
    /// <summary>
    /// Changed only through TryAddMass; Start and Rpc_syncThings fill thingSs without adding to it.
    /// </summary>
    private float curThingsMass;

    protected override void Awake()
    {
        base.Awake();

        // Cached here because every sync path and both OnDisable and OnDestroy read it.
        pView = GetComponent<PhotonView>();
        interatable = GetComponentInChildren<Interactable>();

        // Empties any serialized contents so that the non-synced path in Start, which only
        // appends, starts from an empty list.
        thingSs.Clear();
    }

    private void Start()
    {
        // Start runs after every Awake, so interatable is already cached when the handler is
        // subscribed.
        GameManager.ins.OnSceneActorSpawn(this);
        interatable.e_onInteractStart += OnInteractionStart;

        if (!isNetSync)
        {
            for (int i = 0; i < thingInfos.Count; i ++)
            {
                var info = thingInfos[i];
                // Works on a Duplicate of the Thing's s rather than on that object itself, then
                // sets its owner to this container, reloads p from its path, initialises stats and
                // applies the entry's quantity.
                var siS = info.thing.s.Duplicate();

                siS.owner = this;
                siS.p = Resources.Load<SlotItem>(siS.path);
                
                StatStatic.InitStatSs(siS);
                
                ActorStatic.SetQuantity(siS, info.quantity);

                thingSs.Add(siS);
            }
        }
        else
        {
            if (pView.instantiationData != null)
            {
                // Contents come as JSON in the first slot of the instantiation data. After
                // deserialising, p is reloaded from each item's path and owner is pointed back at
                // this container.
                thingSs = JsonConvert.DeserializeObject<List<SlotItemS>>((string)pView.instantiationData[0]);

                for (int i = 0; i < thingSs.Count; i++)
                {
                    thingSs[i].owner = this;
                    thingSs[i].p = Resources.Load<SlotItem>(thingSs[i].path);

                    StatStatic.InitStatSs(thingSs[i]);
                }
            }
            else
            {
                // A synced container with no instantiation data has no source of contents and is
                // switched off. This also triggers OnDisable.
                gameObject.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        // Only the PhotonView's owner reports removal, so the report comes from that client rather
        // than from every client.
        if (pView.isMine)
        {
            GameManager.ins.OnSceneActorDestoryed(this);
        }
    }

    public override void OnDestroy()
    {
        if (pView.isMine)
        {
            GameManager.ins.OnSceneActorDestoryed(this);
        }
    }

    /// <summary>
    /// Locks the container in Waiting and Finish and unlocks it in Ready, in both cases without
    /// resending contents. Any other state leaves it as it is.
    /// </summary>
    public override void OnGameStateChaged(GameManager.State _state)
    {
        switch (_state)
        {
            case GameManager.State.Waiting:
            case GameManager.State.Finish:

                ToggleInNetwork(false, false);

                break;

            case GameManager.State.Ready:

                ToggleInNetwork(true, false);

                break;
        }
    }

    public bool AddSiS(SlotItemS _siS)
    {
        // Appends _siS as is, with no mass check and no change of owner.
        thingSs.Add(_siS);

        return false;
    }

    /// <summary>
    /// Walks the contents once and moves weapons and ammo into _to's list while _to accepts their
    /// mass. A weapon is skipped if _to already holds one with the same path and lv. If a weapon is
    /// too heavy, the AI's weaker weapon, when GetWeakerWeapon finds one, is moved back here and
    /// the walk stops. Ammo that doesn't fit also stops it. Items of other kinds stay put.
    /// </summary>
    public void GetThingsForAI(ITransactable _to, float _massMax)
    {
        // Does nothing while the container is held by a player.
        if (!isAvailable) { return; }

        var toAiThingSs = _to.GetSiSs();

        for (int j = 0; j < thingSs.Count; j++)
        {
            var fromSiS = thingSs[j];

            if (fromSiS.p is WeaponBase)
            {
                var duplicatedSiS = toAiThingSs.Find(x => x.path == fromSiS.path && x.lv == fromSiS.lv);

                if (duplicatedSiS == null)
                {
                    if (_to.TryAddMass(ActorStatic.GetMass(fromSiS)))
                    {
                        fromSiS.owner = (Actor)_to;
                        toAiThingSs.Add(fromSiS);
                        thingSs.Remove(fromSiS);
                        // Undoes the shift caused by Remove so the item that slid into slot j is
                        // examined next. For example, removing index 2 of 5 moves the old index 3
                        // to 2, and the loop's j++ brings it back to 2.
                        j--;
                    }
                    else
                    {
                        // Assumes _to is an Actor with an Ai component. The weapon that didn't fit
                        // is passed in for comparison.
                        var weakerWeaponS = ((Actor)_to).GetComponent<Ai>().GetWeakerWeapon((WeaponBase)(fromSiS.p));

                        if (weakerWeaponS != null)
                        {
                            // The weaker weapon moves the other way: owner is set to this
                            // container, _to's mass drops by its weight and this container's mass
                            // rises. The rejected fromSiS stays here.
                            weakerWeaponS.owner = this;

                            toAiThingSs.Remove(weakerWeaponS);
                            _to.TryAddMass(-ActorStatic.GetMass(weakerWeaponS));
                            TryAddMass(ActorStatic.GetMass(weakerWeaponS));

                            thingSs.Add(weakerWeaponS);
                        }
                        // Ends the walk at the first weapon that doesn't fit, whether or not a
                        // swap happened, so later items are not visited.
                        break;
                    }
                }
            }

            else if (fromSiS.p is Ammo)
            {
                // Ammo has no duplicate check. Every piece that fits is moved, and the first that
                // doesn't ends the walk.
                if (_to.TryAddMass(ActorStatic.GetMass(fromSiS)))
                {
                    fromSiS.owner = (Actor)_to;
                    toAiThingSs.Add(fromSiS);
                    thingSs.Remove(fromSiS);
                    j--;
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the match is past Waiting/Finish and the container is free. In that
    /// case it marks the container unavailable everywhere before returning.
    /// </summary>
    public bool OnInteractionStart()
    {
        switch (GameManager.ins.state)
        {
            case GameManager.State.Waiting:
            case GameManager.State.Finish:

                Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Not available now.", "지금은 사용할 수 없습니다."), 2f, false, true);
                
                return false;

            default:

                if (isAvailable)
                {
                    ToggleInNetwork(false);

                    return true;
                }
                else
                {
                    Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Occupied by other player. try again later.", "다른 플레이어가 사용 중 입니다. 잠시 후 다시 시도하세요"), 2f, false, true);
                    return false;
                }
        }
    }

    public void OnAction()
    {
        // The callback passed to ToggleOn releases the container and, because _isSyncThing
        // defaults to true, can also push the current contents.
        UiPlayer.ins.ToggleOn(UiPlayer.Type.Transaction, this, () =>
        {
            ToggleInNetwork(true);
        });
    }

    /// <summary>
    /// Sends availability to all clients by RPC when synced, or calls the handler directly
    /// otherwise. Contents are then sent only if _isSyncThing is set and the isAvailable field
    /// reads true at that point; the field is checked, not the argument.
    /// </summary>
    public void ToggleInNetwork(bool _isAvailable, bool _isSyncThing = true)
    {
        if (isNetSync)
        {
            pView.RPC("Rpc_syncIsAvailable", PhotonTargets.All, _isAvailable);
        }
        else
        {
            Rpc_syncIsAvailable(_isAvailable);
        }

        if (isAvailable && _isSyncThing) { Sync_things(); }
    }

    /// <summary>
    /// Serialises the whole list each time, and receivers replace their list instead of merging
    /// into it.
    /// </summary>
    public void Sync_things()
    {
        if (isNetSync)
        {
            pView.RPC("Rpc_syncThings", PhotonTargets.All, JsonConvert.SerializeObject(thingSs));
        }
        else
        {
            Rpc_syncThings(JsonConvert.SerializeObject(thingSs));
        }
    }

    /// <summary>
    /// Sends this client's availability and contents to every other client, not only to the one
    /// that called.
    /// </summary>
    [PunRPC]
    private void Rpc_requestSync()
    {
        pView.RPC("Rpc_syncIsAvailable", PhotonTargets.Others, isAvailable);
        pView.RPC("Rpc_syncThings", PhotonTargets.Others, JsonConvert.SerializeObject(thingSs));
    }

    [PunRPC]
    private void Rpc_syncIsAvailable(bool _isAvailable)
    {
        // Keeps the Interactable's busy flag as the inverse of isAvailable.
        interatable.isOnInteracting = !_isAvailable;
        isAvailable = _isAvailable;
    }

    [PunRPC]
    private void Rpc_syncThings(string _data)
    {
        // Creates a new list object, so lists obtained earlier from GetSiSs no longer follow the
        // container.
        thingSs = JsonConvert.DeserializeObject<List<SlotItemS>>(_data);

        for (int j = 0; j < thingSs.Count; j++)
        {
            var siS = thingSs[j];

            siS.p = Resources.Load<SlotItem>(siS.path);
            siS.owner = this;
            StatStatic.InitStatSs(siS);
        }
    }

    /// <summary>
    /// Returns the live list, which GetThingsForAI and any caller edit in place.
    /// </summary>
    public List<SlotItemS> GetSiSs()
    {
        return thingSs;
    }

    public string GetName()
    {
        return JLang.ToStr(fullName);
    }

    /// <summary>
    /// Returns empty text rather than a figure; GetMass below does the same.
    /// </summary>
    public string GetGold()
    {
        return string.Empty;
    }

    public string GetMass()
    {
        return string.Empty;
    }

    /// <summary>
    /// Moves the item through Transaction.Transact. If the mass cap wasn't exceeded and the item is
    /// Ammo, every WeaponA/WeaponB slot weapon on _to that uses this ammo is bound to the stack
    /// that received it: siSToBeStacked when the item merged into an existing stack, otherwise
    /// siSToBeMoved. Assumes _to is a Controllable.
    /// </summary>
    public TransactionInfo Transact(ITransactable _to, SlotItemS _siS, int _qunatity)
    {
        var info = Transaction.Transact(this, _to, _siS, _qunatity);

        if (!info.isExceedMassCapa && _siS.p is Ammo)
        {
            var toSlots = ((Controllable)_to).slots;

            for (int i = 0; i < toSlots.Count; i ++)
            {
                var toSlot = toSlots[i];

                switch (toSlot.type)
                {
                    case Slot.Type.WeaponA:
                    case Slot.Type.WeaponB:

                        if(toSlot.si != null)
                        {
                            var toWeapon = (WeaponBase)(toSlot.si);

                            if (toWeapon.ammo == _siS.p)
                            {
                                if (info.siSToBeStacked != null)
                                {
                                    toWeapon.SetAmmoS(info.siSToBeStacked);
                                }
                                else
                                {
                                    toWeapon.SetAmmoS(info.siSToBeMoved);
                                }

                                // Shortcut buttons are refreshed only for the local player; i is
                                // the slot's index.
                                if(((Controllable)_to).isLocal)
                                {
                                    UiShortCutManager.ins.UpdateShortcut(i);
                                }
                            }
                        }
                        break;
                }
            }
        } 


        return info;
    }

    /// <summary>
    /// A rejected call leaves the total unchanged, and a negative _mass lowers it. For example,
    /// with a cap of 100 and 95 held, adding 5 reaches exactly 100 and passes, while adding 6
    /// fails.
    /// </summary>
    public bool TryAddMass(float _mass)
    {
        if (_mass + curThingsMass > massCapa) { return false; }

        curThingsMass += _mass;
        return true;
    }
}
