/*
 * Drives the player panel through UiPlayer.ins and its item detail panel. Helpers open a tab, drop
 * an icon on a numbered ui slot, and read private fields by reflection. Txt and Bits join the
 * texts or active flags of several objects into one string, such as "a|b" or "0101", so one
 * assertion checks a whole row. The facts cover the sub-panels each tab shows, the close callback
 * and save, equip, unequip, refuse and split drops, swapping equipped items, icon state and drag,
 * selection per tab, repair, upgrade and dump, detail buttons per tab and stage mode, and slot
 * rows.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using T = UiPlayer.Type;

// The player panel, its drop slots, item icons, the detail panel and the slot rows.
public class ItemsPanelTests
{
    static UiPlayer Up => UiPlayer.ins;
    static UiSlotItemDetail.R D => UiSlotItemDetail.ins.r;
    /// <summary>
    /// The `x &amp;&amp;` test uses Unity's object truth check, so icons that were destroyed but
    /// are still listed are skipped.
    /// </summary>
    static UiSlotItem Icon(string _path) => Up.usis.Find(x => x && x.siS.path == _path);
    static void Open(T _type, ITransactable _other = null) => Up.ToggleOn(_type, _other);
    static void DropOn(int _uiSlotIdx, UiSlotItem _icon) => Up.uiSlots[_uiSlotIdx].OnDrop(TestScene.Drop(_icon));
    static SlotItem Shortcut(int _idx) => UiShortCutManager.ins.shortCutBtns[_idx].si;
    /// <summary>
    /// Reads a non-public instance field by name and casts it. A wrong name makes GetField return
    /// null and the call then throws.
    /// </summary>
    static G F<G>(object _o, string _field) => (G)_o.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_o);
    static string Txt(params Text[] _texts) => string.Join("|", _texts.Select(x => x.text));
    /// <summary>
    /// Each object gives "1" when it is active itself, whatever its parents' state.
    /// </summary>
    static string Bits(params GameObject[] _gos) => string.Concat(_gos.Select(x => x.activeSelf ? 1 : 0));
    static string Bits(params Component[] _cs) => Bits(_cs.Select(x => x.gameObject).ToArray());
    // Buy, sell, use, dump, repair, upgrade, check-in, check-out.
    static string Btns() => Bits(D.btn_buy, D.btn_sell, D.btn_use, D.btn_dump, D.btn_repair, D.btn_upgrade, D.btn_checkIn, D.btn_checkOut);

    [Fact]
    public void PanelShowsEachTabAndClosesWithItsCallback()
    {
        var sc = TestScene.New();
        SceneBuilder.Add<UiQuest>("UiQuest");
        // Sub-panels: craft, equipped, other, equipped skills, unequipped, journal, stat.
        var tabs = new (T, string, Container)[] { (T.Skill, "0001100", null), (T.Craft, "1000100", null), (T.RepairAndUpgrade, "0100100", null), (T.Character, "0000011", null), (T.Learn, "0010000", sc.container), (T.Transaction, "0010100", sc.container), (T.Ride, "0100001", null) };
        // Each panel string is read in the order of the Bits call below; for example Skill
        // "0001100" shows only equipped skills and unequipped items.
        foreach (var (type, panels, other) in tabs)
        {
            Open(type, other);
            var r = Up.r;
            Assert.Equal(panels, Bits(r.root_craft, r.root_equiped, r.root_others, r.root_equipedSkills, r.root_unequiped, r.root_journal, r.root_stat));
        }
        // After the last tab (Ride), icons can't be dragged.
        Assert.False(Up.canDragUSI);

        // Only the last ToggleOn's callback runs on closing.
        var closed = false;
        Up.ToggleOn(T.Invetory, null, () => closed = true);
        // The header shows name, gold and carried mass over capacity, and the icons' ui slot
        // indices come out as 0, 1000, 1.
        Assert.Equal("Hunter|500|4.5/100", Txt(Up.r.txt_playersName, Up.r.txt_playerGold, Up.r.txt_playerInvenWeight));
        Assert.Equal(new[] { 0, 1000, 1 }, Up.usis.Select(x => x.uiSlot.uiSlotIdx));
        Assert.Same(Icon("rifle"), Up.selectedUSI);
        // While the panel is open, local input is paused and nothing is saved. Closing runs the
        // callback, resumes input, clears the icons and saves "userS".
        Assert.False(UiControl.ins.isUpdateLocalInput || PlayerPrefs.HasKey("userS"));
        Up.ToggleOff(true);
        Assert.True(closed && !Up.r.root.activeSelf && UiControl.ins.isUpdateLocalInput && Up.usis.Count == 0);
        Assert.Contains("rifle", PlayerPrefs.GetString("userS"));
    }

    [Fact]
    public void DropsUnequipEquipRefuseAndSplitAStack()
    {
        var sc = TestScene.New();
        Open(T.Invetory);
        // Dropping the equipped rifle on bag slot 1000 unequips it and clears shortcut 0. Bread on
        // weapon slot 0 is refused, and the rifle dropped back on 0 re-equips into the same
        // shortcut.
        DropOn(1000, Icon("rifle"));
        Assert.True(sc.pawn.slots[0].si == null && Shortcut(0) == null && Icon("rifle").siS.uiSlotIdx == 1000);
        DropOn(0, Icon("bread"));
        Assert.Equal("Type not matched", Jui.ins.txt_toast.text);
        DropOn(0, Icon("rifle"));
        Assert.Same(Icon("rifle").siS, sc.pawn.slots[0].si.s);
        Assert.Same(sc.pawn.slots[0].si, Shortcut(0));

        Open(T.Transaction, sc.container);
        // With 4.5 carried and a capacity of 5, the tent is refused with a weight toast and stays
        // the crate's.
        sc.pawn.massCapa = 5;
        DropOn(1000, Icon("tent"));
        Assert.Equal("Weight exceeded.", Jui.ins.txt_toast.text);
        Assert.Same(sc.container, Icon("tent").siS.owner);
        // A stack that does not stack splits: the chosen 3 get a new icon in the crate, 2 stay.
        sc.ammo.canStack = false;
        var ammo = Icon("ammo");
        DropOn(2000, ammo);
        Jui.ins.slider.value = 3;
        Jui.ins.OnClick_yes();
        var moved = Up.usis.Last();
        // Of 5 rounds, 2 remain in bag slot 1000 and a new icon with 3 sits in crate slot 2000.
        Assert.True(ActorStatic.GetQuantity(ammo.siS) == 2 && ammo.GetComponentInParent<UiSlot>() == Up.uiSlots[1000]);
        Assert.True(moved.siS.owner == sc.container && ActorStatic.GetQuantity(moved.siS) == 3 && moved.uiSlot == Up.uiSlots[2000]);
        // One round dropped back stacks onto the bag's rounds and its icon goes.
        sc.ammo.canStack = true;
        // Set to 1 and dropped on the bag, the round stacks to 2+1=3, and the moved icon is gone
        // after a step.
        ActorStatic.SetQuantity(moved.siS, 1);
        DropOn(1000, moved);
        Engine.Step(0.02f);
        Assert.True(!moved && ActorStatic.GetQuantity(ammo.siS) == 3);
        // Opening a copy of the crate binds crate slot 2000 to that copy.
        var empty = Object.Instantiate(sc.container);
        Open(T.Transaction, empty);
        Assert.Same(empty, Up.uiSlots[2000].uiSlotOwner);
    }

    [Fact]
    public void DroppingAnEquippedItemOnAnotherSwapsThem()
    {
        TestScene.Reset();
        var sc = new DemoScene();
        var first = sc.pawn.s.thingSs[0];
        // The entry at index 2 is replaced by a second rifle on ui slot 1, and slot 1 is made a
        // WeaponA slot before the step equips both.
        var second = sc.pawn.s.thingSs[2] = sc.rifle.s.Duplicate();
        second.uiSlotIdx = 1;
        sc.pawn.slots[1].type = Slot.Type.WeaponA;
        Engine.Step(0.02f);
        Open(T.Invetory);
        // Dropping the first rifle on slot 1 swaps all of these to [second, first]: slots,
        // shortcuts, stored uiSlotIdx and icon parents, hence 0,1,0,1.
        DropOn(1, Up.usis.Find(x => x.siS == first));
        var both = new[] { second, first };
        Assert.Equal(both, sc.pawn.slots.Select(x => x.si.s));
        Assert.Equal(both, new[] { Shortcut(0).s, Shortcut(1).s });
        Assert.Equal(new[] { 0, 1, 0, 1 }, both.Select(s => s.uiSlotIdx).Concat(both.Select(s => Up.usis.Find(x => x.siS == s).GetComponentInParent<UiSlot>().uiSlotIdx)));
    }

    [Fact]
    public void IconShowsItsStateFollowsTheDragAndSelectsOnClick()
    {
        TestScene.New();
        Open(T.Invetory);
        var rifle = Icon("rifle");
        var ammo = Icon("ammo");
        StatStatic.Get(rifle.siS.stats, StatType.Condition).c = 0;
        rifle.siS.lv = 2;
        // After condition 0 and lv 2, the rifle's background takes the Rare colour and its
        // condition image fills to 1 while the ammo's stays 0. Only the rifle shows the equipped
        // and disabled marks.
        rifle.UpdateUI();
        Assert.Equal(SlotItemManagerStatic.GetInfo(Grade.Rare).color, F<Image>(rifle, "img_bg").color);
        Assert.Equal(new[] { 1f, 0f }, new[] { rifle, ammo }.Select(x => F<Image>(x, "img_condition").fillAmount));
        Assert.Equal("2|X1|0|X5", Txt(F<Text>(rifle, "txt_lv"), F<Text>(rifle, "txt_quantity"), F<Text>(ammo, "txt_lv"), F<Text>(ammo, "txt_quantity")));
        Assert.Equal("1100", Bits(F<Text>(rifle, "txt_equiped"), F<Image>(rifle, "img_disable"), F<Text>(ammo, "txt_equiped"), F<Image>(ammo, "img_disable")));

        var start = ammo.transform.position;
        // While dragged, the icon follows the mouse and leaves its UiSlot. Ending with no drop
        // returns it to its start and to slot 1000.
        ammo.OnBeginDrag(null);
        Input.mousePosition = new Vector3(300, 200, 0);
        ammo.OnDrag(null);
        Assert.True(ammo.transform.position == Input.mousePosition && !ammo.GetComponentInParent<UiSlot>());
        ammo.OnEndDrag(null);
        Assert.True(ammo.transform.position == start && ammo.GetComponentInParent<UiSlot>() == Up.uiSlots[1000]);

        // A click moves the select mark to the ammo and fills the detail with its name.
        ammo.OnPointerClick(null);
        Assert.Equal("01", Bits(F<Image>(rifle, "img_selectMark"), F<Image>(ammo, "img_selectMark")));
        Assert.True(Up.selectedUSI == ammo && D.txt_name.text == "Rifle rounds");
    }

    // The earlier item is kept where the tab keeps it (never a skill in Inventory), else the tab's fallback.
    [Fact]
    public void TabsSelectTheirFirstFittingItem()
    {
        var sc = TestScene.New();
        var skill = SceneBuilder.Prefab<Skill>("dash", false, "dash");
        skill.fullName = skill.description = new JLang.LongData("Dash", "Dash");
        sc.pawn.s.thingSs.Add(new SlotItemS { path = "dash", p = skill, owner = sc.pawn });
        Open(T.Invetory);
        Icon("bread").OnPointerClick(null);
        Open(T.Invetory);
        Assert.Same(Icon("bread"), Up.selectedUSI);
        Open(T.Transaction, sc.container);
        // Transaction selects its first icon.
        Assert.Same(Up.usis[0], Up.selectedUSI);
        Open(T.Skill);
        Assert.Same(Icon("dash"), Up.selectedUSI);
        Open(T.Invetory);
        // Dash can't stay selected in Inventory, so the rifle is selected as the fallback.
        Assert.Same(Icon("rifle"), Up.selectedUSI);
        Open(T.RepairAndUpgrade);
        Assert.Null(Up.selectedUSI);
    }

    [Fact]
    public void DetailShowsTheItemRepairsUpgradesAndDumps()
    {
        var sc = TestScene.New();
        Open(T.Invetory);
        // The stat lines are joined by newlines after level, grade, name and description.
        Assert.Equal("Lv.0|Rare|Rifle|Rifle.|Condition : 100.0\nPower : 10.0\nMagCapa : 10.0", Txt(D.txt_lv, D.txt_grade, D.txt_name, D.txt_description, D.txt_stat));
        Open(T.RepairAndUpgrade);
        var con = StatStatic.Get(Icon("rifle").siS.stats, StatType.Condition);
        con.c = 30;
        Icon("rifle").OnPointerClick(null);
        // Repair from condition 30 ends at 100, gold is still 500 and the repair price then reads
        // 0G.
        UiSlotItemDetail.ins.OnClick_repair();
        Assert.True(con.c == 100 && sc.pawn.s.gold == 500 && D.txt_repairPrice.text == "0G");
        // Upgrade asks to buy at 225G; declining changes nothing, and with 200 gold it is refused
        // with a toast.
        UiSlotItemDetail.ins.OnClick_upgrade();
        Assert.Equal("Do you want to buy it?\n225G", Jui.ins.txt_popup.text);
        Jui.ins.OnClick_no();
        sc.pawn.s.gold = 200;
        UiSlotItemDetail.ins.OnClick_upgrade();
        Assert.Equal("Not enough gold.", Jui.ins.txt_toast.text);
        // A price shown above the gold refuses the repair.
        con.c = 0;
        // Both the icon's state and the scene rifle's stats go to condition 0 before the refused
        // repair.
        StatStatic.Get(sc.rifle.s.stats, StatType.Condition).c = 0;
        UiSlotItemDetail.ins.OnClick_repair();
        Assert.True(con.c == 0 && sc.pawn.s.gold == 200);

        Open(T.Invetory);
        var bread = Icon("bread").siS;
        Icon("bread").OnPointerClick(null);
        // Dumping the bread removes it from the things, slot 1 and shortcut 1, and the mass drops
        // to 3.5.
        UiSlotItemDetail.ins.OnClick_dump();
        Assert.DoesNotContain(bread, sc.pawn.s.thingSs);
        Assert.True(sc.pawn.slots[1].si == null && Shortcut(1) == null && sc.pawn.GetMass() == "3.5/100");
    }

    [Fact]
    public void DetailButtonsFollowTheTabAndTheStageMode()
    {
        var sc = TestScene.New();
        sc.rifle.requirement.masteries.Add(Mastery.Shooting);
        // Each string follows the Btns order. For example, Transaction on the rifle shows only
        // sell, on the tent only buy, and in Safe the ammo shows check-in while the rifle shows
        // check-out.
        var tabs = new (T, string, string)[] { (T.Invetory, "rifle", "00010000"), (T.Invetory, "bread", "00110000"), (T.Transaction, "rifle", "01000000"), (T.Transaction, "tent", "10000000"), (T.Safe, "ammo", "00000010"), (T.Safe, "rifle", "00000001"), (T.RepairAndUpgrade, "rifle", "00001100"), (T.Craft, "rifle", "00110000"), (T.Learn, "rifle", "00100100") };
        foreach (var (type, path, btns) in tabs)
        {
            Open(type, sc.container);
            Icon(path).OnPointerClick(null);
            Assert.Equal(btns, Btns());
        }
        // The last detail shown (Learn, rifle) has buy 50G, sell 210G and the added mastery in its
        // description.
        Assert.Equal("50G|210G|마스터리 : Shooting", Txt(D.txt_buyPrice, D.txt_sellPrice, D.txt_description));
        // In BattleRoyal mode all eight buttons hide.
        Stage.ins.mode = Stage.Mode.BattleRoyal;
        Open(T.Invetory);
        Assert.Equal("00000000", Btns());
    }

    [Fact]
    public void SlotRowShowsTypeEquippedItemAndMaxTier()
    {
        var sc = TestScene.New();
        sc.pawn.slots[0].maxLv = 0;
        // Init rebuilds the rows after maxLv 0: slot 0's max-tier text goes empty while slot 1
        // shows tier 3.
        Up.Init(sc.pawn);
        var li = Up.uiSlots[0].uiSlotLi;
        Assert.Equal("Weapon A|Rifle equiped||Max tier. 3", Txt(li.txt_title, li.txt_tpye, li.txt_maxLv, Up.uiSlots[1].uiSlotLi.txt_maxLv));
        Open(T.Invetory);
        DropOn(1000, Icon("rifle"));
        // Once the rifle is unequipped, its row's type reads "Empty".
        Assert.Equal("Empty", li.txt_tpye.text);
    }
}
