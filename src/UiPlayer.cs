/*
 * Runs the player panel for inventory, trade, crafting, skills, character and riding. Init builds
 * one slot row per equipped slot of the player and binds the unequipped area. ToggleOn then
 * creates an item widget for each of the player's items and, when a counterpart is given, for each
 * of its items, and places them in slots keyed by index. SetInvenType shows the sub-panels for the
 * chosen mode and filters the widgets. SelectInitUiSlotItem restores or picks a selection and
 * passes it to the detail view. Slot keys 0..n-1 are equipped slots, 1000 is the player's
 * unequipped area and 2000 is the counterpart's area.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using System;
using UnityEngine.Events;

public class UiPlayer : SerializedMonoBehaviour
{
    /// <summary>
    /// The modes that SetInvenType switches on. Modes with no case in that switch, such as Upgrade,
    /// leave the sub-panels unchanged.
    /// </summary>
    public enum Type {
        Invetory = 0,
        Safe = 1,
        Transaction = 2,
        RepairAndUpgrade = 3,
        Craft = 4,
        Upgrade= 5,
        Skill = 6,
        Character = 7,
        Learn = 8,
        Ride = 9,
    }

    [Serializable] public class R {
        public GameObject root;
    
        public GameObject root_others;
        public GameObject root_craft;
        public GameObject root_equiped;
        public GameObject root_equipedSkills;
        public GameObject root_unequiped;
        public GameObject root_journal;
        public GameObject root_stat;
        
        public GameObject openBtn;
        public GameObject closeBtn;
        public Text txt_othersName;
        public Text txt_playersName;
        public Text txt_playerGold;
        public Text txt_othersGold;
        public Text txt_playerInvenWeight;
        public Text txt_playerSkillGold;
        public UiSlotItem p_itemSlot;
        public UiSlotLi p_slotLi;
        public ScrollRect sr_uiSlotLis;
        public Transform root_uiSlotLis;
        public UiSkillLi p_uiSkillLi;
        public ScrollRect sr_uiSkillLis;
        public Transform root_uiSkillLis;
    }

    public static UiPlayer ins;

    public R r;
    /// <summary>
    /// Keys 1000 and 2000 must already be in the serialized dictionary, because they are indexed
    /// without a check. Keys 0..n-1 are added or replaced by SetSubpopup_equiped.
    /// </summary>
    public Dictionary<int, UiSlot> uiSlots;
    public Type type;
    ITransactable player;
    ITransactable other;
    /// <summary>
    /// These widgets are rebuilt on every ToggleOn and destroyed on ToggleOff.
    /// </summary>
    [HideInInspector] public List<UiSlotItem> usis = new List<UiSlotItem>();

    public UiSlotItem selectedUSI;
    /// <summary>
    /// The last selected item state is kept across rebuilds, so reopening the panel can select the
    /// same item again.
    /// </summary>
    SlotItemS selectedSlotItmeS;
    public bool canDragUSI;
    List<UiSlotLi> uiSlotLis = new List<UiSlotLi>();
    List<UiSkillLi> uiSkillLis = new List<UiSkillLi>();
    Action actOnToggleOff;

    protected virtual void Awake() {
        // The slot row prefab is a template in the scene, so it is hidden and only its clones are
        // shown.
        r.p_slotLi.gameObject.SetActive(false);

        ins = this;
    }

    /// <summary>
    /// Must run before ToggleOn, which reads player and the equipped slot keys that are filled
    /// here.
    /// </summary>
    public void Init(ITransactable _player) {
        player = _player;
        SetSubpopup_equiped();
        SetSubpopup_unequiped();
    }

    /// <summary>
    /// Input is paused while the panel is open. ToggleOff resumes it and calls the callback passed
    /// here.
    /// </summary>
    public void ToggleOn(Type _type, ITransactable _other, Action _actOnToggleOff = null) {
        if (App.ins.isShowBannerOnInvenOpen) {
            App.ins.ToggleBanner(true);
        }
        if (UiControl.ins) {
            UiControl.ins.isUpdateLocalInput = false;
        }

        actOnToggleOff = _actOnToggleOff;
        other = _other;
        r.closeBtn.SetActive(true);
        r.root.gameObject.SetActive(true);
        usis.DestroyAndClear();
        var itemInfos = player.GetSiSs();
        for (int i = 0; i < itemInfos.Count; i++) {
            int uisIdx = itemInfos[i].uiSlotIdx;
            // During a trade, items in equipped slots (index below 1000) whose item allows
            // dragging are shown in the unequipped area instead. Items whose slot key is missing
            // get no widget.
            if(other!=null && uisIdx<1000 && itemInfos[i].p.canDragUSI) {
                uisIdx = 1000;
            }

            if (uiSlots.ContainsKey(uisIdx)) {
                var uisr = uiSlots[uisIdx];
                var itemInfo = itemInfos[i];
                UiSlotItem usi = Instantiate(r.p_itemSlot);
                usi.Init(itemInfo, uisr);
                usis.Add(usi);
            }
        }
        if (other != null) {
            // The counterpart becomes the owner of slot 2000 for this session, so drops there go
            // to it.
            uiSlots[2000].uiSlotOwner = other;
            var otherItemInfos = other.GetSiSs();
            for (int i = 0; i < otherItemInfos.Count; i++) {
                var itemInfo = otherItemInfos[i];
                var usi = Instantiate(r.p_itemSlot);
                usi.gameObject.AttachTo(uiSlots[2000].uiSlotItemRoot, Vector2.zero);
                usi.Init(itemInfo, uiSlots[2000]);
                usis.Add(usi);
            }
        }
        for (int i = 0; i < usis.Count; i++) {
            var usi = usis[i];
            // usi is declared inside the loop, so each lambda captures its own widget rather than
            // the last one.
            usi.del_onClick = () => { SelectUiSlotItem(usi); };
        }
        SetInvenType(_type);
        UpdateUI();
    }

    /// <summary>
    /// The callback runs before the widgets are destroyed, and the state is saved once the panel is
    /// closed.
    /// </summary>
    public void ToggleOff(bool isHideTab) {
        if (App.ins.isShowBannerOnInvenOpen) {
            App.ins.ToggleBanner(false);
        }
        if (UiControl.ins) {
            UiControl.ins.isUpdateLocalInput = true;
        }
        if (actOnToggleOff != null) {
            actOnToggleOff();
        }
        usis.DestroyAndClear();
        r.root.gameObject.SetActive(false);
        r.closeBtn.SetActive(false);
        User.ins.SaveAllAndSync();
    }

    public void ToggleOpenBtn(bool _isOn) {
        r.openBtn.SetActive(_isOn);
    }

    /// <summary>
    /// Each case sets which sub-panels are visible, through ToggleSubPopup's seven flags in the
    /// order craft, equipped, others, equipped skills, unequipped, journal, stat.
    /// </summary>
    public void SetInvenType(Type _type) {
        this.type = _type;
        switch (_type) {
            case Type.Invetory:
                canDragUSI = true;
                for (int i = 0; i < usis.Count; i++) {
                    // Inventory and Skill split the same widget list: Inventory hides skills, and
                    // Skill shows only skills.
                    bool isActive = !(usis[i].siS.p is Skill);
                    usis[i].gameObject.SetActive(isActive);
                }
                for (int i = 0; i < uiSlotLis.Count; i++) {
                    // Mainhand and passive skill slot rows are hidden in Inventory mode.
                    bool isActive = !(uiSlotLis[i].slot.type == Slot.Type.Mainhand || uiSlotLis[i].slot.type == Slot.Type.PassiveSkill);
                    uiSlotLis[i].gameObject.SetActive(isActive);
                }
                // 1 is the top of the scroll view's normalized range.
                r.sr_uiSlotLis.verticalNormalizedPosition = 1;
                ToggleSubPopup(false, true, false, false, true, false, false);
                SelectInitUiSlotItem();
                break;
            case Type.Safe:
            case Type.Transaction:
                canDragUSI = true;
                ToggleSubPopup(false, false, true, false, true, false, false);
                SetSubPopup_others();
                SelectInitUiSlotItem();
                break;
            case Type.Craft:
                canDragUSI = true;
                ToggleSubPopup(true, false, false, false, true, false, false);
                SelectInitUiSlotItem();
                break;
            case Type.RepairAndUpgrade:
                canDragUSI = true;
                ToggleSubPopup(false, true, false, false, true, false, false);
                SelectInitUiSlotItem();
                break;
            case Type.Skill:
                canDragUSI = true;
                for (int i = 0; i < usis.Count; i++) {
                    bool isActive = (usis[i].siS.p is Skill);
                    usis[i].gameObject.SetActive(isActive);
                }
                r.sr_uiSlotLis.verticalNormalizedPosition = 1;
                ToggleSubPopup(false, false, false, true, true, false, false);
                // Assumes the player is a Controllable; the cast throws otherwise.
                SetSubpopup_skill(((Controllable)player).slots);
                SelectInitUiSlotItem();
                break;
            case Type.Character:
                canDragUSI = true;
                // Character mode shows journal and stats and updates the detail view from the
                // player directly, without selecting an item.
                ToggleSubPopup(false, false, false, false, false, true, true);
                SetSubPopup_journal((Pawn)player);
                UiSlotItemDetail.ins.UpdateUi((Controllable)player);
                break;
            case Type.Learn:
                canDragUSI = true;
                ToggleSubPopup(false, false, true, false, false, false, false);
                SetSubPopup_others();
                SelectInitUiSlotItem();
                break;
            case Type.Ride:
                // Ride is the only mode that turns dragging off.
                canDragUSI = false;
                ToggleSubPopup(false, true, false, false, false, false, true);
                SelectInitUiSlotItem();
                break;
            default:
                break;
        }
    }

    public void UpdateUI() {
        r.txt_playersName.text = player.GetName();
        r.txt_playerGold.text = player.GetGold();
        r.txt_playerInvenWeight.text = player.GetMass();
    }

    //  Private

    void SetSubpopup_equiped() {
        // The rows from an earlier Init are destroyed before rebuilding, so calling it again does
        // not duplicate them.
        for (int i = 0; i < uiSlotLis.Count; i++) {
            Destroy(uiSlotLis[i].gameObject);
        }
        uiSlotLis.Clear();

        var ctrl = (Controllable)player;
        for (int i = 0; i < ctrl.slots.Count; i++) {
            var slot = ctrl.slots[i];
            var uiSlotLi = Instantiate(r.p_slotLi);
            uiSlotLi.gameObject.SetActive(true);
            var uiSlot = uiSlotLi.uiSlot;
            // The row's slot is put in uiSlots under the same index as the player's slot,
            // replacing any earlier entry.
            if(uiSlots.ContainsKey(i)) {
                uiSlots[i] = uiSlot;
            } else {
                uiSlots.Add(i, uiSlot);
            }
            uiSlotLi.gameObject.AttachTo(r.root_uiSlotLis, Vector3.zero, Vector3.zero, Vector3.one);
            uiSlotLi.Init(i, slot);
            uiSlotLis.Add(uiSlotLi);
            uiSlot.Init(ctrl, ctrl.slots[i], uiSlotLi);
        }
    }

    void SetSubpopup_unequiped() {
        // Binds slot 1000 to the player with no slot and no row.
        uiSlots[1000].Init((Controllable)player, null, null);
    }

    void SetSubPopup_others() {
        r.txt_othersName.text = other.GetName();
        r.txt_othersGold.text = other.GetGold();
    }

    void SetSubpopup_skill(List<Slot> _slots) {
        uiSkillLis.DestroyAndClear();

        for (int i = 0; i < _slots.Count; i++) {
            var uiSkillLi = Instantiate(r.p_uiSkillLi);
            uiSkillLi.gameObject.AttachTo(r.root_uiSkillLis, Vector3.zero, Vector3.zero, Vector3.one);
            uiSkillLi.Init(_slots[i].si);
            uiSkillLis.Add(uiSkillLi);
        }
    }

    void SetSubPopup_stat(List<StatS> stats) {
        UiStat.ins.SetUiStatListItems((Pawn)player, stats);
    }

    void SetSubPopup_journal(Pawn pawn) {
        UiQuest.ins.SetUiQuestLis(pawn);
    }

    /// <summary>
    /// Each flag switches one sub-panel root on or off, and every call sets all seven.
    /// </summary>
    void ToggleSubPopup(bool _craft,bool _equiped, bool _other, bool _equipedSkills, bool _unequiped, bool _journal, bool _stat) {
        r.root_craft.SetActive(_craft);
        r.root_equiped.SetActive(_equiped);
        r.root_others.SetActive(_other);
        r.root_equipedSkills.SetActive(_equipedSkills);
        r.root_unequiped.SetActive(_unequiped);
        r.root_journal.SetActive(_journal);
        r.root_stat.SetActive(_stat);
    }


    public void Sell() {
        // Moves the selected widget's transform into the counterpart's slot area.
        selectedUSI.rectTr.SetParent(uiSlots[2000].uiSlotItemRoot);
    }

    public void Use() {
        var p = selectedUSI.siS.p;
        if (p is Installable) {
            // The installable appears at the pawn's position plus its pickup offset, rotated by
            // the pawn's facing.
            var installable = Instantiate((Installable)p, User.ins.pawn.tr.position + User.ins.pawn.tr.rotation*User.ins.pawn.pickupPosOffset, User.ins.pawn.tr.rotation);
            installable.InitInstance(User.ins.pawn, selectedUSI.siS);
            installable.Hold();
        } else if (p is Eatable) {
            print("eat...");
        }
    }

    public void Dump() {
        print("dump"); 
    }

    /// <summary>
    /// The previous item is looked up first, filtered by the kind the mode shows. If that fails,
    /// the first matching widget is used. Modes other than Inventory, Skill and Transaction leave
    /// the selection null.
    /// </summary>
    void SelectInitUiSlotItem() {
        selectedUSI = null;
        if (selectedSlotItmeS != null) {
            switch (type) {
                case Type.Invetory:
                    selectedUSI = usis.Find(x => x.siS == selectedSlotItmeS && x.siS.p is Thing);
                    break;
                case Type.Skill:
                    selectedUSI = usis.Find(x => x.siS == selectedSlotItmeS && x.siS.p is Skill);
                    break;
                case Type.Transaction:
                    selectedUSI = null;
                    break;
                default:
                    break;
            }
        }

        if (selectedUSI == null) {
            switch (type) {
                case Type.Invetory:
                    selectedUSI = usis.Find(x => x.siS.p is Thing);
                    break;
                case Type.Skill:
                    selectedUSI = usis.Find(x => x.siS.p is Skill);
                    break;
                case Type.Transaction:
                    // With no widgets, the selection stays null.
                    selectedUSI = usis.Count > 0 ? usis[0] : null;
                    break;
                default:
                    break;
            }
        }

        // A null selection makes SelectUiSlotItem return at once, so the detail view keeps its old
        // content.
        SelectUiSlotItem(selectedUSI);
    }

    void SelectUiSlotItem(UiSlotItem _usi) {
        if (_usi == null) {
            return;
        }
        selectedUSI = _usi;
        selectedSlotItmeS = _usi.siS;
        // All widgets are deselected first, so only one is ever shown as selected.
        for (int i = 0; i < usis.Count; i++) {
            usis[i].Select(false);
        }
        selectedUSI.Select(true);
        UiSlotItemDetail.ins.UpdateUi(type, selectedUSI);
    }

    public bool TryTransaction(ITransactable _seller, ITransactable _buyer, UiSlotItem _uiSlotItem) {
        print("TryTransaction");
        var siS_For_Self = _uiSlotItem.siS;
        // Whether this is a purchase depends on whether the buyer is the local controller.
        // Otherwise the local player is selling.
        if ((Actor)_buyer == GameManager.ins.localCtrl) {
            float basePrice = siS_For_Self.price.c;
            if(HasEnoughMoney(basePrice)) {
                string message1 = "It will cost " + basePrice.ToString("N0") + "G. Do you want to proceed?";
                string message2 = basePrice.ToString("N0") + "G가 소모됩니다. 계속 진행하시겠습니까?";
                Jui.ins.ShowPopupYesNo(JLang.Get(message1, message2), () => {
                },
                () => {
                    _uiSlotItem.transform.SetParent(uiSlots[2000].uiSlotItemRoot);
                    siS_For_Self.uiSlotIdx = 2000;
                }
                );
                return true;
            } else {
                Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Not enough gold.", "소지금이 부족합니다."), 1.5f);
                return false;
            }
        } else {
            // The sell price is 70% of the base price. A base of 200 gives 140, shown as "140" by
            // the N0 format.
            float basePrice = siS_For_Self.price.c*0.7f;
            string message1 = "Do you want to sell it at " + basePrice.ToString("N0") + "G?";
            string message2 = basePrice.ToString("N0") + "G에 판매합니다. 계속 진행하시겠습니다.";
            Jui.ins.ShowPopupYesNo(JLang.Get(message1, message2), () => {
                User.ins.SaveAllAndSync();
            });
            return true;
        }
    }

    public void TryUpgrade() {
        // The upgrade price depends on the selected item's level. This throws if nothing has been
        // selected yet.
        var basePrice = selectedSlotItmeS.p.GetUpgradePrice(selectedSlotItmeS.lv);
        if (HasEnoughMoney(basePrice)) {
            var text = JLang.Get("Do you want to buy it?", "이 아이템을 업그레이드하겠습니까?")+"\n"+basePrice+"G";
            Jui.ins.ShowPopupYesNo(text, () => {
                print("upgrade!");
            }, () => {
                print("cancel...");
            });
        } else {
            Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Not enough gold.", "소지금이 부족합니다."), 1.5f);
        }
    }

    /// <summary>
    /// Checks the local controller's gold, not the player field. The price may equal the gold: a
    /// price of 100 with 100 gold passes.
    /// </summary>
    bool HasEnoughMoney(float _price) {
        return _price <= ((Pawn)GameManager.ins.localCtrl).s.gold;
    }
}
