/*
 * Checks using items. It covers socketing a dash skill in the Skill tab, buy and sell prompts,
 * placing an installable, eating and skill cooldowns, repair price, finding ammo in a pawn's or a
 * ride's things, mass and containment helpers, coupons and save tools. Toast returns the toast
 * text only while its panel is active, so leftover text reads as null. Dash and SkillTab build the
 * skill and open the tab that the socket facts share.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ItemsUseTests
{
    static string Toast() => Jui.ins.pn_toast.activeSelf ? Jui.ins.txt_toast.text : null;

    // A dash skill in the pawn's things: an animation, 1 s cooldown.
    static SlotItemS Dash(Pawn _pawn, int _uiSlotIdx, Thing.Type _required = Thing.Type.Vulcan)
    {
        var skill = SceneBuilder.Prefab<Skill>("dash", false, "dash");
        skill.fullName = skill.description = new JLang.LongData("Dash", "Dash");
        skill.skills = new Skill.Base[] { new Skill.PlayAnimation { ani = "Dash" } };
        skill.requiredThingTypes = new List<Thing.Type> { _required };
        // The only stat is a 1 s CoolTime, which later reads as stats[0].
        var siS = DemoScene.NewSiS("dash", 0, _uiSlotIdx, 1, DemoScene.NewStat(StatType.CoolTime, 1));
        siS.p = skill;
        _pawn.s.thingSs.Add(siS);
        return siS;
    }

    // The Skill tab's rows, one per slot (the equipped rifle's first, two sockets), and its dash icon.
    static (UiSkillLi[], UiSlotItem) SkillTab(DemoScene _sc, Thing.Type _required)
    {
        var siS = Dash(_sc.pawn, 1000, _required);
        // Two empty socket strings give the equipped rifle's row two socket slots.
        _sc.pawn.slots[0].si.s.socketeds.AddRange(new[] { "", "" });
        _sc.uiPlayer.ToggleOn(UiPlayer.Type.Skill, null);
        return (_sc.uiPlayer.r.root_uiSkillLis.GetComponentsInChildren<UiSkillLi>(), _sc.uiPlayer.usis.Find(x => x.siS == siS));
    }

    [Fact]
    public void SkillDropIsSocketedOnceAndDragOffClears()
    {
        var (rows, icon) = SkillTab(TestScene.New(), Thing.Type.Vulcan);
        Assert.Equal(2, rows.Length);
        var slots = rows[0].slots;
        var sockets = rows[0].si.s.socketeds;
        // The same icon dropped on slot 0 and then slot 1 ends only in slot 1, leaving sockets ""
        // and "dash".
        slots[0].OnDrop(TestScene.Drop(icon));
        slots[1].OnDrop(TestScene.Drop(icon));
        Assert.Equal(new[] { "", "dash" }, sockets);
        Assert.Null(slots[0].siS);
        var drag = new PointerEventData();
        // Dragging off a socket and ending with no drop empties it again.
        slots[1].OnBeginDrag(drag);
        slots[1].OnEndDrag(drag);
        Assert.Equal(new[] { "", "" }, sockets);
        Assert.Null(slots[1].siS);
    }

    // The second slot is emptied before the tab opens, so its row has no item.
    [Fact]
    public void SkillMovesSlotToSlotAndWrongItemsRefuse()
    {
        var sc = TestScene.New();
        sc.pawn.TryRemoveSiFromSlotByUiPlayer(sc.pawn.slots[1].si.s);
        var (rows, icon) = SkillTab(sc, Thing.Type.Bow);
        var li = rows[0];
        var slots = li.slots;
        var sockets = li.si.s.socketeds;
        // A Bow requirement against the equipped item's type is refused. After the row's item
        // becomes a Bow, the drop on slot 1 is taken.
        slots[0].OnDrop(TestScene.Drop(icon));
        Assert.Equal("Invalid equipment type", Toast());
        ((Thing)li.si).type = Thing.Type.Bow;
        slots[1].OnDrop(TestScene.Drop(icon));
        // The drop on slot 0 moves it; the end of the drag keeps it.
        var drag = new PointerEventData();
        slots[1].OnBeginDrag(drag);
        slots[0].OnDrop(drag);
        slots[1].OnEndDrag(drag);
        Assert.Equal(new[] { "dash", "" }, sockets);
        Assert.Null(slots[1].siS);
        // A row whose slot holds no item refuses the skill with a toast.
        rows[1].slots[1].OnDrop(TestScene.Drop(icon));
        Assert.Equal("Equip a item in the inventory tap first.", Toast());
        // The rifle's icon is no skill: ignored.
        slots[1].OnDrop(TestScene.Drop(sc.uiPlayer.usis[0]));
        Assert.Equal(new[] { "dash", "" }, sockets);
    }

    [Fact]
    public void TradeAsksThePriceOrRefusesAndUseHoldsAnInstallable()
    {
        var sc = TestScene.New();
        var ui = sc.uiPlayer;
        ui.ToggleOn(UiPlayer.Type.Transaction, sc.container);
        var tent = ui.usis.Find(x => x.siS.path == "tent");
        // TryTransaction returns true when it opens a price popup (buy 50G, sell 210G). At 49
        // gold, buying the 50G tent returns false with a toast.
        Assert.True(ui.TryTransaction(sc.container, sc.pawn, tent));
        Assert.Equal("It will cost 50G. Do you want to proceed?", Jui.ins.txt_popup.text);
        Assert.True(ui.TryTransaction(sc.pawn, sc.container, ui.usis.Find(x => x.siS.path == "rifle")));
        Assert.Equal("Do you want to sell it at 210G?", Jui.ins.txt_popup.text);
        sc.pawn.s.gold = 49;
        Assert.False(ui.TryTransaction(sc.container, sc.pawn, tent));
        Assert.Equal("Not enough gold.", Toast());

        ui.selectedUSI = tent;
        // Use on the selected tent holds an Installable in Installing state. With the pawn at
        // (5,0,0), one step puts it at (5,1,1).
        ui.Use();
        var held = (Installable)UiControl.ins.holdingPickup;
        Assert.Equal(Thing.State.Installing, held.state);
        sc.pawn.tr.position = new Vector3(5, 0, 0);
        Engine.Step(0.02f);
        Assert.Equal(new Vector3(5, 1, 1), held.transform.position);
    }

    [Fact]
    public void EatingCoolsDownAndTheLastBiteClearsTheSlot()
    {
        var sc = TestScene.New();
        var pawn = sc.pawn;
        var bread = (Eatable)pawn.slots[1].si;
        pawn.hp.c = 50;
        // At hp 50, the first press heals nothing. After 3.1 s, two presses heal only once, to 70.
        sc.uiControl.Toggle_btn1_0(true);
        Assert.Equal(50, pawn.hp.c);
        Engine.Run(3.1f);
        sc.uiControl.Toggle_btn1_0(true);
        sc.uiControl.Toggle_btn1_0(true);
        Assert.Equal(70, pawn.hp.c);
        Engine.Run(3.1f);
        // A press after another 3.1 s heals to 90 and uses the last bread, which then leaves the
        // things, its slot and its shortcut, and the object is destroyed.
        sc.uiControl.Toggle_btn1_0(true);
        Engine.Step(0.02f);
        Assert.Equal(90, pawn.hp.c);
        Assert.DoesNotContain(bread.s, pawn.s.thingSs);
        Assert.Null(pawn.slots[1].si);
        Assert.Null(UiShortCutManager.ins.shortCutBtns[1].si);
        Assert.True(bread == null);
    }

    [Fact]
    public void SkillAnimatesAndIsBlockedWhileCooling()
    {
        var sc = TestScene.New();
        var pawn = sc.pawn;
        var siS = Dash(pawn, 1);
        // With dash in slot 1, a press plays "Dash". After 0.3 s the CoolTime stat reads 0.6, and
        // a press then leaves the pawn in Idle.
        pawn.slots[1].SetSlotItemInThisSlot(pawn, siS, null);
        sc.uiControl.Toggle_btn1_0(true);
        Assert.Equal("Dash", pawn.anim.currentState);
        pawn.anim.CrossFade("Idle", 0);
        Engine.Run(0.3f);
        Assert.Equal(0.6f, siS.stats[0].c, 3);
        sc.uiControl.Toggle_btn1_0(true);
        Assert.Equal("Idle", pawn.anim.currentState);
        // After another 0.8 s, the slot's skill object is inactive and a press plays "Dash" again.
        Engine.Run(0.8f);
        Assert.False(pawn.slots[1].si.gameObject.activeSelf);
        sc.uiControl.Toggle_btn1_0(true);
        Assert.Equal("Dash", pawn.anim.currentState);
    }

    [Fact]
    public void RepairPriceFollowsTheItemsCondition()
    {
        var rifle = (Thing)TestScene.New().pawn.slots[0].si;
        // The price is 0 at full condition and 480 at condition 0.
        Assert.Equal(0, rifle.GetRepairPrice(2));
        StatStatic.Get(rifle.s.stats, StatType.Condition).c = 0;
        Assert.Equal(480, rifle.GetRepairPrice(2));
    }

    [Fact]
    public void WeaponsFindTheirAmmoInAPawnsOrARidesThings()
    {
        var sc = TestScene.New();
        var pawn = sc.pawn;
        var weapon = (WeaponBase)pawn.slots[0].si;
        var rounds = pawn.s.thingSs.Find(x => x.path == "ammo");
        Assert.Same(rounds, weapon.ammoS);
        var inMag = ActorStatic.Get(weapon.s.datas, ActorData.Type.AmmoInMag);
        inMag.val = 25;
        // InitInstance brings an AmmoInMag of 25 down to 10, matching MagCapa 10.
        weapon.InitInstance(pawn, weapon.s);
        Assert.Equal(10, inMag.val);
        ActorStatic.SetQuantity(rounds, 0);
        // HasAmmo stays true while the magazine holds rounds even with none in the bag, and turns
        // false once both are 0.
        Assert.True(weapon.HasAmmo());
        inMag.val = 0;
        Assert.False(weapon.HasAmmo());
        sc.ammo.s.p = sc.ammo;
        Assert.True(pawn.HasAmmo((Ammo)sc.ammo));
        pawn.s.thingSs.Remove(rounds);
        // pawn.HasAmmo turns false once the rounds entry is gone from its things.
        Assert.False(pawn.HasAmmo((Ammo)sc.ammo));

        var ride = SceneBuilder.Prefab<PhotonView>("ride").gameObject.AddComponent<Ride>();
        ride.slots.Add(new Slot { type = Slot.Type.WeaponA });
        ride.s.thingSs.AddRange(new[] { sc.rifle.s.Duplicate(), DemoScene.NewSiS("ammo", 0.1f, 1000, 7) });
        // The ride is built with a WeaponA slot, a rifle copy and 7 rounds, then instantiated and
        // stepped so the rifle equips and links the ride's rounds.
        ride = Object.Instantiate(ride);
        Engine.Step(0.02f);
        weapon = (WeaponBase)ride.slots[0].si;
        Assert.Same(ride.s.thingSs[1], weapon.ammoS);
        Assert.True(weapon.HasAmmo());
        // GetAmmoOf(pawn) finds nothing for the pawn, and clearing ammoS makes HasAmmo false.
        Assert.Null(weapon.GetAmmoOf(pawn));
        weapon.SetAmmoS(null);
        Assert.False(weapon.HasAmmo());
    }

    [Fact]
    public void TotalMassAndContainment()
    {
        var sc = TestScene.New();
        var things = sc.pawn.s.thingSs;
        // The pawn's things weigh 4.5 in total.
        Assert.Equal(4.5f, things.GetTotalMass(), 3);
        var needed = new List<SlotItemS> { things[1].Duplicate(), things[0].Duplicate() };
        // Copies in a different order still count as contained; a level change on one copy makes
        // it no match.
        Assert.True(needed.IsContaineBy(things));
        needed[1].lv = 1;
        Assert.False(needed.IsContaineBy(things));
    }

    [Fact]
    public void ACouponAddsItsSkinOnce()
    {
        TestScene.New();
        var coupons = SceneBuilder.Add<CouponManager>("CouponManager");
        // Coupon 12345678 maps to skin 3. Type opens the coupon popup, fills the input and
        // confirms.
        coupons.coupons.Add(12345678, new Coupon { skinId = 3 });
        void Type(string _number)
        {
            coupons.TryCoupon();
            Jui.ins.inputField.text = _number;
            Jui.ins.OnClick_yes();
        }
        Type("12345678");
        Assert.Equal("The skin is added to your character.", Toast());
        Type("12345678");
        Assert.Equal("You have the skin already.", Toast());
        // The second use is refused as already owned, the saved "userS" lists skin 3 once, and an
        // unknown number is refused.
        Assert.Contains("\"skins\":[3]", PlayerPrefs.GetString("userS"));
        Type("1234");
        Assert.Equal("Invalid coupon number.", Toast());
    }

    [Fact]
    public void SaveToolsRefillReplaceAndDelete()
    {
        var sc = TestScene.New();
        var tools = SceneBuilder.Add<GameUtility>("GameUtility");
        SceneBuilder.Set(tools, "user", User.ins);
        SceneBuilder.Set(tools, "pawn", sc.pawn);
        SceneBuilder.Set(tools, "thingss", new List<List<SlotItem>> { new List<SlotItem> { sc.rifle, sc.tent } });
        // UpdateThings is non-public, so it is called by reflection after the private fields are
        // set.
        typeof(GameUtility).GetMethod("UpdateThings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tools, null);
        // The user's first pawn state becomes a separate object whose things are rifle, ammo,
        // bread and tent.
        tools.ReplacePawnS0OfUser();
        Assert.NotSame(sc.pawn.s, User.ins.s.pawnSs[0]);
        Assert.Equal(new[] { "rifle", "ammo", "bread", "tent" }, User.ins.s.pawnSs[0].thingSs.ConvertAll(x => x.path));
        User.ins.SaveAllAndSync();
        // After saving, DeleteAllSaves removes the "userS" key.
        tools.DeleteAllSaves();
        Assert.False(PlayerPrefs.HasKey("userS"));
    }
}
