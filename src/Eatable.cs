/*
 * A Thing that, on each accepted use, applies Thing's on-use buffs, restarts its cool time and
 * spends one from its Quantity data. When a Pawn uses up the last unit, the item is taken out of
 * the pawn's list, its slot and shortcut button are cleared, and the object is destroyed.
 */
using UnityEngine;

public class Eatable : Thing
{
    public float minConditionCanBeRotten = 0.5f;


    private StatS coolTime;
    private ActorData quantity;

    public override SlotItem InitInstance(Controllable _pawn, SlotItemS _usableS)
    {
        base.InitInstance(_pawn, _usableS);

        coolTime = StatStatic.Get(s.stats, StatType.CoolTime);
        quantity = ActorStatic.Get(s.datas, ActorData.Type.Quantity);

        if(coolTime == null)
        {
            print("Eatable must have coolTime");
        }

        gameObject.SetActive(false);

        return this;
    }

    public override SlotItem Use(Controllable _ctrl, bool _isOn, Actor _to = null, int _idx = 0)
    {
        // Use is ignored while coolTime.c is above zero, and each accepted use sets it back to
        // coolTime.m.
        if (coolTime.c > 0) { return this; }

        base.Use(_ctrl, _isOn, null, 0);

        coolTime.c = coolTime.m;
        quantity.val--;

        if(quantity.val <= 0 && _ctrl is Pawn)
        {
            var pawn = (Pawn)_ctrl;
            pawn.s.thingSs.Remove(s);
            slot.si = null;
            shortCutBtn.Init(slot);
            Destroy(gameObject);
        }

        return this;
    }
}
