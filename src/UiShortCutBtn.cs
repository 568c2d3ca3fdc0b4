using UnityEngine;

// Shortcut button of one equipment slot: shows the slot's item.
public class UiShortCutBtn : MonoBehaviour
{
    public SlotItem si;
    public Sprite icon;
    public int quantity;

    public void Init(Slot _slot)
    {
        si = _slot.si;
        if (si)
        {
            si.shortCutBtn = this;
            icon = si.icon;
            quantity = ActorStatic.GetQuantity(si.s);
        }
        else
        {
            icon = null;
            quantity = 0;
        }
    }
}
