/*
 * An equipment slot that places an item in itself, creating the item from its prefab under the
 * controllable when none is given. For the local controllable, it also links the item to the
 * matching shortcut button.
 */
using UnityEngine;

[System.Serializable]
public class Slot
{
    public Type type;
    public int maxLv;
    public SlotItem si;

    public void SetSlotItemInThisSlot(Controllable _ctrl, SlotItemS _siS, SlotItem _si)
    {
        if (!_si)
        {
            _si = Object.Instantiate(_siS.p, _ctrl.tr.position, _ctrl.tr.rotation);
            _si.transform.SetParent(_ctrl.tr);
        }

        si = _si.InitInstance(_ctrl, _siS);
        si.slot = this;

        if (_ctrl.isLocal)
        {
            // The button index is this slot's index in the controllable's slot list, so
            // shortCutBtns must be in the same order.
            si.shortCutBtn = UiShortCutManager.ins.shortCutBtns[_ctrl.slots.IndexOf(this)];
        }
    }

    public enum Type
    {
        None, Mainhand, WeaponA, WeaponB, Consumable, ActiveSkill, PassiveSkill
    }
}
