/*
 * Base class for inventory items. Using one applies a clone of each on-use buff to the item's
 * owner. Hold keeps the item at the local user's pawn, at its pickup offset, and sets it as
 * UiControl's holding pickup until state leaves Installing/PauseInstalling. The repair price falls
 * linearly as condition rises. It also defines the item state and type enums and two serializable
 * data classes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class Thing : SlotItem
{
    [FoldoutGroup("Thing")] public bool canStack;
    [FoldoutGroup("Thing")] public int btnIndex;
    [FoldoutGroup("Thing")] public Type type;
    [FoldoutGroup("Thing")] public Grade grade;

    /// <summary>
    /// Hold's loop runs only while this is Installing or PauseInstalling. Setting any other value
    /// ends the loop and clears the held pickup.
    /// </summary>
    [HideInInspector] public State state = State.Ready;
    
    // Read from the current `s`: a prefab never runs Awake, and InitInstance swaps `s` for the owner's.
    protected StatS con => StatStatic.Get(s.stats, StatType.Condition);

    protected override void Awake()
    {
        base.Awake();
    }

    public override float GetRepairPrice(int lv)
    {
        // Blends from the buy price at condition 0 down to 0 at condition 1, then takes 80%. For
        // example, a buy price of 100 at con.c 0.25 gives 75 × 0.8 = 60. Mathf.Lerp clamps con.c
        // to the range 0 to 1.
        return Mathf.Lerp(GetBuyPrice(lv), 0, con.c) * 0.8f;
    }

    public override SlotItem Use(Controllable _ctrl, bool _isOn, Actor _to = null, int _idx = 0)
    {
        if(buffRsOnUse != null)
        {
            for(int i = 0; i < buffRsOnUse.Count; i++)
            {
                print("buff on use.....");
                // Applies a Clone of each listed buff rather than the listed buff itself, with the
                // owner cast to Controllable as target.
                var buff = (Buff)buffRsOnUse[i].buff.Clone();
                buff.Apply(null, (Controllable)s.owner, buffRsOnUse[i], 1);
            }
        }
        
        return this;
    }

    public virtual void Hold()
    {
        StartCoroutine("IEnum_hold");
    }

    // Follows the owner at its pickup offset and is the HUD's held item while it is being installed.
    protected System.Collections.IEnumerator IEnum_hold()
    {
        // Follows the local user's pawn, not the item's owner.
        var pawn = User.ins.pawn;
        state = State.Installing;
        UiControl.ins.holdingPickup = this;

        // PauseInstalling keeps the item following too.
        while (state == State.Installing || state == State.PauseInstalling)
        {
            transform.position = pawn.tr.position + pawn.tr.rotation * pawn.pickupPosOffset;
            transform.rotation = pawn.tr.rotation;
            yield return null;
        }

        UiControl.ins.holdingPickup = null;
    }

    public virtual void OnAppliedAtBtn(Controllable _ctrl, int _btnIdx)
    {

    }

    public virtual void OnClearedFromBtn(Controllable _ctrl)
    {

    }

    public enum State
    {
        Ready, Crafting, Installing, PauseInstalling
    }

    public enum Type
    {
        Vulcan,
        Missile,
        Spread,
        AmorPiercing,
        Hand,
        Pistol,
        AutomaticRifle,
        ManualRifle,
        OneHandWeapon,
        Squirt,
        GLauncher,
        Grenade,
        Melee,
        Knife,
        Flash,
        Rpg,
        Bow,
        CrossBow,
        FpsFist,
        FpsMelee,
        FpsKnife,
        FpsThrow,
        Ammo,
        Money,
        RawMaterial,
        GroundInstall,
        WallInstall,
        Food,
        Liquid,
        Container,
        Arrow,
        Hammer,
        All,
        None
    }

    [System.Serializable]
    public class SurvivalStat
    {
        public bool canUseAsFuel;
        public float fireTime = 3;
        public float craftDuration, installDuration, liquidCapa;
        public List<SlotItemS> tools, rawMaterials, burned;
        public List<SlotItemS> requiredSkills;
        public List<StatS> requiredStats;
    }

    [System.Serializable]
    public class InitDataPickup
    {
        public float mass;
    }

}
