/*
 * A Thing subtype for weapons. InitInstance caches stats and data from s, binds the owner's audio
 * source and PhotonView, and looks for the owner's inventory stack whose path matches the ammo
 * prefab. It takes p_shot from that stack's Ammo, or from the ammo prefab if there is no stack.
 * SetAmmoS lets Container.Transact rebind the stack after a transfer, and HasAmmo checks both the
 * stack and the magazine. WeaponStatic adds a check for whether a Pawn holds a given Ammo.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class WeaponBase : Thing
{
    [FoldoutGroup("WeaponBase")] public Thing ammo;
    [FoldoutGroup("WeaponBase")] public Shot overridePShot;
    [FoldoutGroup("WeaponBase")] public AudioClip ac_fire, ac_reload, ac_ready, ac_hide, ac_aim;
    [FoldoutGroup("WeaponBase")] public List<BuffS> buffSsOnHit;

    [FoldoutGroup("WeaponBase")] public float offensePoint;
    [FoldoutGroup("WeaponBase")] public float defensePoint;

    [HideInInspector] public SlotItemS ammoS;

    protected StatS power, atkInterval, atkRange, magCapa, knockBack, crtChance, crtRate, accuracyFactor;
    protected ActorData ammoQuantity, ammoInMag;
    protected Shot p_shot;
    protected AudioSource aSource_shot;

    public override SlotItem InitInstance(Controllable _owner, SlotItemS _s)
    {
        base.InitInstance(_owner, _s);
        
        aSource_shot = _owner.aSource;
        // Writes the owner into s so that later reads of s.owner see the equipping controller.
        s.owner = _owner;
        pView = _owner.pView;

        power = StatStatic.Get(s.stats, StatType.Power);
        atkInterval = StatStatic.Get(s.stats, StatType.AtkInterval);
        atkRange = StatStatic.Get(s.stats, StatType.AtkRange);
        magCapa = StatStatic.Get(s.stats, StatType.MagCapa);
        knockBack = StatStatic.Get(s.stats, StatType.KnockBack);
        crtChance = StatStatic.Get(s.stats, StatType.CrtChance);
        crtRate = StatStatic.Get(s.stats, StatType.CrtRate);
        accuracyFactor = StatStatic.Get(s.stats, StatType.AccuracyFactor);
        
        ammoS = null;

        if (_owner is Pawn)
        {
            if (ammo)
            {
                // Only Pawn and Ride owners have their inventory searched by path; any other owner
                // gets no stack.
                ammoS = ((Pawn)_owner).s.thingSs.Find(x => x.path == ammo.s.path);
            }
        }
        else if(_owner is Ride)
        {
            if (ammo)
            {
                ammoS = ((Ride)_owner).s.thingSs.Find(x => x.path == ammo.s.path);
            }
        }

        if (ammoS != null)
        {
            p_shot = ((Ammo)ammoS.p).p_shot;

            // After the path match, the stack is looked up again by p through GetAmmoOf.
            ammoS = GetAmmoOf(_owner);
            ammoQuantity = ActorStatic.Get(ammoS.datas, ActorData.Type.Quantity);
        }
        else if(ammo)
        {
            p_shot = ((Ammo)ammo).p_shot;
        }

        ammoInMag = ActorStatic.Get(s.datas, ActorData.Type.AmmoInMag);

        if(ammoInMag != null)
        {
            // The magazine count is clamped to the current MagCapa stat. For example, 30 loaded
            // with a capacity of 20 becomes 20.
            ammoInMag.val = Mathf.Min(StatStatic.Get(s.stats, StatType.MagCapa).c, ammoInMag.val);
        }

        return this;
    }

    /// <summary>
    /// True when the bound stack or the magazine holds rounds; with no stack bound, only the
    /// magazine counts. Expects AmmoInMag data to be present.
    /// </summary>
    public bool HasAmmo()
    {
        if(ammoQuantity != null)
        {
            return ammoQuantity.val > 0 || ammoInMag.val > 0;
        }
        else
        {
            return ammoInMag.val > 0;
        }
    }
        
    /// <summary>
    /// A null argument unbinds the stack and clears ammoQuantity, so HasAmmo then checks the
    /// magazine alone.
    /// </summary>
    public void SetAmmoS(SlotItemS _siS)
    {
        ammoS = _siS;

        if (ammoS != null)
        {
            ammoQuantity = ActorStatic.Get(ammoS.datas, ActorData.Type.Quantity);
        }
        else
        {
            ammoQuantity = null;
        }
    }

    /// <summary>
    /// Matches by p against the currently bound ammoS, so ammoS must already be set. Returns null
    /// for owners that are neither Pawn nor Ride.
    /// </summary>
    public SlotItemS GetAmmoOf(Controllable _ctrl)
    {
        if (_ctrl is Pawn)
        {
            return ((Pawn)_ctrl).s.thingSs.Find(x => x.p == ammoS.p);
        }
        else if(_ctrl is Ride)
        {
            print(_ctrl.name + "/" + ammoS.p.name);

            return ((Ride)_ctrl).s.thingSs.Find(x => x.p == ammoS.p);
        }

        return null;
    }
}

public static class WeaponStatic
{
    public static bool HasAmmo(this Pawn _pawn, Ammo _ammo)
    {
        // Compares each item's p with the Ammo's s.p.
        return _pawn.s.thingSs.Exists(x => x.p == _ammo.s.p);
    }
}
