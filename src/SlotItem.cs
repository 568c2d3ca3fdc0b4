/*
 * Base for equippable items. It holds display, requirement and option data plus a SlotItemS, binds
 * to an owner through InitInstance, and derives shop prices from the price stat's c and a level.
 * Use does nothing here and returns the item itself.
 */
using System.Collections.Generic;
using UnityEngine;

// Odin-serialized, as Skill's polymorphic sub-skills (Skill.Base[]) need to survive Instantiate.
public class SlotItem : Sirenix.OdinInspector.SerializedMonoBehaviour
{
    public JLang.LongData fullName, description;
    public Sprite icon;
    public Slot.Type slotType;
    public bool canDragUSI = true;
    public SlotItemS s = new SlotItemS();
    public Requirement requirement = new Requirement();
    public List<Option> optionsOnPossess = new List<Option>(), optionsOnEquip = new List<Option>();
    public List<BuffR> buffRsOnUse = new List<BuffR>();

    [HideInInspector] public PhotonView pView;
    [HideInInspector] public Slot slot;
    [HideInInspector] public UiShortCutBtn shortCutBtn;

    protected virtual void Awake()
    {
    }

    // Keeps the owner's very SlotItemS, so removing `s` from the owner's list removes this item.
    public virtual SlotItem InitInstance(Controllable _ctrl, SlotItemS _s)
    {
        s = _s;
        s.owner = _ctrl;

        return this;
    }

    public virtual SlotItem Use(Controllable _ctrl, bool _isOn, Actor _to = null, int _idx = 0)
    {
        return this;
    }

    public virtual float GetBuyPrice(int _lv)
    {
        // Each level adds half the base price; for example, c 100 at lv 2 gives 100 × 2 = 200.
        return s.price.c * (1f + 0.5f * _lv);
    }

    public virtual float GetSellPrice(int _lv)
    {
        // Selling returns 70%, so the 200 buy price at lv 2 sells for 140.
        return GetBuyPrice(_lv) * 0.7f;
    }

    public virtual float GetUpgradePrice(int _lv)
    {
        // Costs half the next level's buy price; for example, lv 2 to 3 with c 100 costs 0.5 × 250
        // = 125.
        return GetBuyPrice(_lv + 1) * 0.5f;
    }

    public virtual float GetRepairPrice(int _lv)
    {
        return 0f;
    }

    [System.Serializable]
    public class Requirement
    {
        public List<Mastery> masteries = new List<Mastery>();
    }
}
