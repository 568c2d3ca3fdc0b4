/*
 * Base for actors that carry items and take input. Awake caches audio, the animator and the mark
 * controller. Start links each item state to its prefab, equips states whose uiSlotIdx is below
 * 1000 and, when this is the local actor, hands itself to the controls, the player panel and the
 * marks. Update counts down the cooldowns of equipped things, and input yaws and moves the actor.
 * The slot methods keep slots, the item list and the shortcut buttons in step, while subclasses
 * supply the item list through GetSiSs.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Controllable : Actor, ITransactable
{
    public bool isExposeInPlayerList = true;
    public float massCapa = 100;
    public float moveSpeed = 3, turnSpeed = 120;
    public float jumpHeight = 1.5f, evadeDistance = 2, dashDistance = 5;
    public StatS hp = new StatS { c = 100, m = 100 };
    public StatS stamina = new StatS { c = 100, m = 100 };
    public List<Slot> slots = new List<Slot>();
    public Cam cam;
    public float canvasPlaneDist;

    [HideInInspector] public int startingIdx;
    [HideInInspector] public UiControl control;
    [HideInInspector] public UiMark uiMark;
    [HideInInspector] public UiMarkController uiMarkCtrl;
    [HideInInspector] public AudioSource aSource;
    [HideInInspector] public Animator anim;
    [HideInInspector] public Vector3 lastCheckPoint;

    /// <summary>
    /// True only once GameManager.ins.localCtrl has been set to this actor, which DemoScene does
    /// before activation.
    /// </summary>
    public bool isLocal
    {
        get { return GameManager.ins.localCtrl == this; }
    }

    protected override void Awake()
    {
        base.Awake();

        aSource = GetComponent<AudioSource>();
        // Found among the children, so the model child must exist by the time Awake runs.
        anim = GetComponentInChildren<Animator>();
        uiMarkCtrl = GetComponentInChildren<UiMarkController>();
    }

    // Items are linked to their prefabs first, so weapons find their ammo when equipped.
    protected virtual void Start()
    {
        // The start position is the checkpoint that ToLastCheckPoint returns to.
        lastCheckPoint = tr.position;

        var siSs = GetSiSs();

        for (int i = 0; i < siSs.Count; i++)
        {
            siSs[i].owner = this;
            // p is looked up by the state's path, the name its prefab was registered under.
            siSs[i].p = Resources.Load<SlotItem>(siSs[i].path);
            StatStatic.InitStatSs(siSs[i]);
        }

        for (int i = 0; i < siSs.Count; i++)
        {
            if (siSs[i].uiSlotIdx < 1000)
            {
                // uiSlotIdx indexes slots directly, so every value below 1000 must be a valid slot
                // index. For example, the demo rifle at 0 goes into WeaponA and the bread at 1
                // into Consumable.
                slots[siSs[i].uiSlotIdx].SetSlotItemInThisSlot(this, siSs[i], null);

                if (isLocal)
                {
                    UiShortCutManager.ins.UpdateShortcut(siSs[i].uiSlotIdx);
                }
            }
        }

        // The local controllable takes the controls, the player panel and the marks.
        if (isLocal)
        {
            if (UiControl.ins)
            {
                UiControl.ins.Init(this, cam);
                UiControl.ins.OnAfterCtrlSSetted();
            }
            if (UiPlayer.ins) { UiPlayer.ins.Init(this); }
            if (UiMarkManager.ins) { UiMarkManager.ins.OnLocalCtrlSpawned(cam.cam, canvasPlaneDist); }
        }
    }

    // Equipped things' cooldowns (CoolTime.c, set by Eatable.Use) run down; a Skill counts its own.
    protected virtual void Update()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            // Only Thing items count. c drops by the frame time while it is positive and can end
            // slightly below zero, e.g. 0.01 − 0.02 = −0.01.
            var coolTime = slots[i].si is Thing ? StatStatic.Get(slots[i].si.s.stats, StatType.CoolTime) : null;
            if (coolTime != null && coolTime.c > 0) { coolTime.c -= Time.deltaTime; }
        }
    }

    public void ApplyInput(Vector2 _move, Vector2 _look, float _delT)
    {
        // This only yaws the actor: look.x × turnSpeed degrees per second, e.g. 1 × 120 × 0.02 =
        // 2.4° per step.
        tr.rotation = tr.rotation * Quaternion.Euler(0, _look.x * turnSpeed * _delT, 0);
        // Movement uses local axes, so full forward at moveSpeed 3 moves 0.06 per 0.02 s step.
        tr.position += GetVelocity(_move, _delT) * _delT;
    }

    protected virtual Vector3 GetVelocity(Vector2 _move, float _delT)
    {
        return (tr.forward * _move.y + tr.right * _move.x) * moveSpeed;
    }

    public SlotItem ToggleBtnSlotItem(int _btnIdx, bool _isOn, Actor _to = null, int _idx = 0)
    {
        // _btnIdx is a slot index; an empty slot does nothing and returns null.
        var si = slots[_btnIdx].si;

        if (si)
        {
            si.Use(this, _isOn, _to, _idx);
        }

        return si;
    }

    public virtual void ToggleAccel(bool _isOn) { }
    public virtual void ToggleDecel(bool _isOn) { }
    public virtual void ToggleBoost(bool _isOn) { }
    public virtual void ToggleSprint(bool _isOn) { }
    public virtual void ToggleCrouch(bool _isOn) { }

    public void Jump()
    {
        tr.position += Vector3.up * jumpHeight;
    }

    public void Evade()
    {
        tr.position -= tr.forward * evadeDistance;
    }

    public void Dash()
    {
        tr.position += tr.forward * dashDistance;
    }

    public void ToLastCheckPoint()
    {
        tr.position = lastCheckPoint;
    }

    // The first equipped weapon takes rounds from its ammo stack up to its magazine capacity.
    public void Reload()
    {
        // Only the first slot that holds a WeaponBase is reloaded.
        var slot = slots.Find(x => x.si is WeaponBase);
        if (slot == null) { return; }

        var weapon = (WeaponBase)slot.si;
        if (weapon.ammoS == null) { return; }

        var inMag = ActorStatic.Get(weapon.s.datas, ActorData.Type.AmmoInMag);
        var stock = ActorStatic.GetQuantity(weapon.ammoS);
        // Loads the smaller of the free magazine space and the stock. For example, MagCapa 10 with
        // 3 in the magazine and 5 in stock loads 5, leaving 8 loaded and 0 in stock.
        var load = (int)Mathf.Min(StatStatic.Get(weapon.s.stats, StatType.MagCapa).c - inMag.val, stock);

        inMag.val += load;
        ActorStatic.SetQuantity(weapon.ammoS, stock - load);
    }

    // Hides or shows the model (the children); the actor itself stays active and listed.
    public void Toggle(bool _isOn)
    {
        foreach (Transform child in tr)
        {
            child.gameObject.SetActive(_isOn);
        }
    }

    public bool TryRemoveSiFromSlotByUiPlayer(SlotItemS _siS)
    {
        // The slot is found by state reference. The equipped instance is destroyed, the state
        // moves to the bag at 1000, and that slot's shortcut is refreshed. It returns false when
        // no slot holds the state.
        var idx = slots.FindIndex(x => x.si && x.si.s == _siS);
        if (idx < 0) { return false; }

        Destroy(slots[idx].si.gameObject);
        slots[idx].si = null;
        _siS.uiSlotIdx = 1000;

        if (isLocal)
        {
            UiShortCutManager.ins.UpdateShortcut(idx);
        }
        return true;
    }

    public void DumpSiS(SlotItemS _siS)
    {
        // Unequips the item first if it is equipped, then removes the state from the item list.
        TryRemoveSiFromSlotByUiPlayer(_siS);
        GetSiSs().Remove(_siS);
    }

    [PunRPC]
    protected void Rpc_syncStartingIdx(int _idx)
    {
        startingIdx = _idx;
    }

    public abstract List<SlotItemS> GetSiSs();

    public string GetName()
    {
        return JLang.ToStr(fullName);
    }

    public virtual string GetGold()
    {
        return string.Empty;
    }

    public string GetMass()
    {
        // Total item mass against capacity, with at most one decimal each, e.g. "4.5/100".
        return GetSiSs().GetTotalMass().ToString("0.#") + "/" + massCapa.ToString("0.#");
    }

    public TransactionInfo Transact(ITransactable _to, SlotItemS _siS, int _qunatity)
    {
        return Transaction.Transact(this, _to, _siS, _qunatity);
    }

    // The carried mass is the things' own, so this only tells whether _mass more fits.
    public bool TryAddMass(float _mass)
    {
        // For example, 4.5 carried with capacity 100 accepts at most 95.5 more.
        return _mass + GetSiSs().GetTotalMass() <= massCapa;
    }
}
