/*
 * Checks how a pawn and a loot container exchange items. Each fact builds a fresh scene with
 * TestScene.New or NewNetContainer. The helpers Q and Loot read a stack's quantity and find a
 * container entry by path and exact quantity, so assertions name items by content rather than by
 * list index. The facts cover opening the loot by interaction and the lock it holds, locking by
 * game state, loading a networked container from instantiation data, AI looting under a mass
 * capacity, reloading from dropped ammo, and moving, splitting, stacking or refusing a transfer.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Loot containers and the transaction rule.
public class ItemsContainerTests
{
    static int Q(SlotItemS _siS) => ActorStatic.GetQuantity(_siS);

    static SlotItemS Loot(Container _c, string _path, int _quantity)
    {
        // Find returns null when no entry matches both the path and the exact quantity, so once a
        // stack's quantity changes, callers must look it up with the new number.
        return _c.thingSs.Find(x => x.path == _path && Q(x) == _quantity);
    }

    /// <summary>
    /// The object is built inactive so the PhotonView data and the Interactable child are in place
    /// before the Container's enable-time code runs at activation.
    /// </summary>
    static Container NewNetContainer(object[] _data)
    {
        var go = new GameObject("NetCrate");
        go.SetActive(false);
        go.AddComponent<PhotonView>().instantiationData = _data;
        new GameObject("Interactable").AddComponent<Interactable>().transform.SetParent(go.transform);
        var c = go.AddComponent<Container>();
        c.thingSs = new List<SlotItemS>();
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// offensePoint ranks the weapons in the AI looting fact: pistol 5, smg 7, cannon 20.
    /// </summary>
    static WeaponBase NewWeapon(string _path, float _offensePoint)
    {
        var w = SceneBuilder.Prefab<WeaponBase>(_path, false, _path);
        w.offensePoint = _offensePoint;
        w.s = DemoScene.NewSiS(_path, 2, 1000, 1);
        return w;
    }

    [Fact]
    public void InteractOpensTheLootInTransactionAndClosingUnlocks()
    {
        var sc = TestScene.New();
        var c = sc.container;
        // The crate's 20 rounds point back to the scene's ammo prefab and the tent belongs to the
        // crate, while the prefab's own state keeps quantity 1.
        Assert.Equal(20, Q(Loot(c, "ammo", 20)));
        Assert.Same(sc.ammo, Loot(c, "ammo", 20).p);
        Assert.Same(c, Loot(c, "tent", 1).owner);
        Assert.Equal(1, Q(sc.ammo.s));

        // The pawn is moved within reach and the engine runs 0.4 s before the click. The click
        // opens the Transaction panel and marks the crate unavailable.
        sc.pawn.tr.position = new Vector3(0, 0, 3.6f);
        Engine.Run(0.4f);
        sc.uiControl.OnClick_interact();
        Assert.True(sc.uiPlayer.r.root.activeSelf);
        Assert.Equal(UiPlayer.Type.Transaction, sc.uiPlayer.type);
        Assert.Equal("Supply crate", sc.uiPlayer.r.txt_othersName.text);
        Assert.False(c.isAvailable);

        // While the panel holds the crate, a second interact only gives an "Occupied" toast;
        // closing the panel releases the crate.
        sc.interactable.OnInteract(sc.pawn);
        Assert.StartsWith("Occupied", Jui.ins.txt_toast.text);
        sc.uiPlayer.ToggleOff(true);
        Assert.True(c.isAvailable);
    }

    [Fact]
    public void GameStateLocksAndUnlocksTheContainer()
    {
        var sc = TestScene.New();
        // Waiting and Finish both refuse with the same toast and leave the panel shut; going back
        // to Ready restores availability without any other call.
        foreach (var state in new[] { GameManager.State.Waiting, GameManager.State.Finish })
        {
            GameManager.ins.state = state;
            Jui.ins.txt_toast.text = "";
            sc.interactable.OnInteract(sc.pawn);
            Assert.False(sc.container.isAvailable);
            Assert.Equal("Not available now.", Jui.ins.txt_toast.text);
            Assert.False(sc.uiPlayer.r.root.activeSelf);
        }
        GameManager.ins.state = GameManager.State.Ready;
        Assert.True(sc.container.isAvailable);
        sc.interactable.OnInteract(sc.pawn);
        Assert.True(sc.uiPlayer.r.root.activeSelf);
    }

    [Fact]
    public void NetSyncContainerLoadsFromInstantiationData()
    {
        var sc = TestScene.New(false);
        // The instantiation data is one JSON string holding a SlotItemS list: 7 rounds and the
        // rifle's state.
        var c = NewNetContainer(new object[] { JsonConvert.SerializeObject(new List<SlotItemS> { DemoScene.NewSiS("ammo", 0.1f, 1000, 7), sc.rifle.s }) });
        var empty = NewNetContainer(null);
        // One step lets both crates load; the one given null data has turned its own object off by
        // then.
        Engine.Step(0.02f);
        Assert.Equal(7, Q(c.thingSs[0]));
        Assert.Same(sc.rifle, c.thingSs[1].p);
        Assert.Same(c, c.thingSs[1].owner);
        // The loaded rifle keeps its Power stat of 10.
        Assert.Equal(10, StatStatic.Get(c.thingSs[1].stats, StatType.Power).c);
        Assert.False(empty.gameObject.activeSelf);
        GameManager.ins.state = GameManager.State.Waiting;
        Assert.False(c.isAvailable);
    }

    [Fact]
    public void AiTakesWhatItLacksAndSwapsItsWeakestWeaponWhenFull()
    {
        var sc = TestScene.New(false);
        var pistol = NewWeapon("pistol", 5);
        var smg = NewWeapon("smg", 7);
        var cannon = NewWeapon("cannon", 20);
        var go = new GameObject("Bot");
        go.SetActive(false);
        go.AddComponent<PhotonView>();
        go.AddComponent<Ai>();
        var bot = go.AddComponent<Pawn>();
        // The capacity is 9 and the bag starts with a pistol and an smg.
        bot.massCapa = 9;
        bot.s.thingSs.AddRange(new[] { pistol.s.Duplicate(), smg.s.Duplicate() });
        go.SetActive(true);
        Engine.Step(0.02f);

        var c = sc.container;
        var rifleS = sc.rifle.s.Duplicate();
        c.thingSs = new List<SlotItemS> { smg.s.Duplicate(), rifleS, DemoScene.NewSiS("ammo", 0.1f, 1000, 20), cannon.s.Duplicate() };
        // Each entry's prefab reference p is loaded from Resources by its path.
        c.thingSs.ForEach(x => x.p = Resources.Load<SlotItem>(x.path));
        var pistolS = bot.s.thingSs[0];
        // First pass: the bot already has an smg, takes the rifle and ammo, and leaves its pistol
        // (offense 5) at the end of the crate's list. That puts it at 7/9.
        c.GetThingsForAI(bot, 9);
        Assert.Equal(new[] { "smg", "rifle", "ammo" }, bot.s.thingSs.ConvertAll(x => x.path));
        Assert.Same(bot, rifleS.owner);
        Assert.Equal(new[] { "smg", "cannon", "pistol" }, c.thingSs.ConvertAll(x => x.path));
        Assert.Same(c, pistolS.owner);
        Assert.Equal("7/9", bot.GetMass());

        // Second pass: the cannon is taken and the crate keeps only smg and pistol.
        c.GetThingsForAI(bot, 9);
        Assert.Contains(bot.s.thingSs, x => x.path == "cannon");
        Assert.Equal(new[] { "smg", "pistol" }, c.thingSs.ConvertAll(x => x.path));

        // With the bot at 9/9 the added round stays behind, so the crate keeps all three entries.
        c.thingSs.Insert(0, DemoScene.NewSiS("ammo", 0.1f, 1000, 1));
        c.GetThingsForAI(bot, 9);
        Assert.Equal(3, c.thingSs.Count);
        Assert.Equal("9/9", bot.GetMass());
    }

    [Fact]
    public void AmmoDroppedIntoTheBagIsReloadedIntoTheEquippedRifle()
    {
        var sc = TestScene.New();
        var rifle = (WeaponBase)sc.pawn.slots[0].si;
        // The rifle's linked ammo is dumped, so it has none until the dropped stack arrives.
        sc.pawn.DumpSiS(rifle.ammoS);
        UiShortCutManager.ins.shortCutBtns[0].Init(new Slot());
        sc.interactable.OnInteract(sc.pawn);
        // Dropping on bag slot 1000 opens a quantity popup. A slider value of 5 moves 5 of the 20
        // rounds, leaving 15 in the crate, and the rifle links to the bag stack and returns to
        // shortcut 0.
        sc.uiPlayer.uiSlots[1000].OnDrop(TestScene.Drop(sc.uiPlayer.usis.Find(x => x.siS.owner == sc.container && x.siS.path == "ammo")));
        Jui.ins.slider.value = 5;
        Jui.ins.OnClick_yes();

        Assert.Same(sc.pawn.s.thingSs.Find(x => x.path == "ammo"), rifle.ammoS);
        Assert.Same(rifle, UiShortCutManager.ins.shortCutBtns[0].si);
        Assert.Equal(15, Q(Loot(sc.container, "ammo", 15)));
        var moved = rifle.ammoS;
        // The other 15 stack onto the same bag entry, so rifle.ammoS stays the same object. Reload
        // then leaves 10 of the 20 rounds in the bag.
        sc.container.Transact(sc.pawn, Loot(sc.container, "ammo", 15), 15);
        Assert.Same(moved, rifle.ammoS);
        sc.pawn.Reload();
        Assert.Equal(10, Q(rifle.ammoS));
    }

    [Fact]
    public void TransactionRefusesPastMassCapacityAndNothingChanges()
    {
        var sc = TestScene.New(false);
        var tent = Loot(sc.container, "tent", 1);
        // With 4.5 already carried, a capacity of 8 refuses the tent. The flag is set and both
        // lists keep their counts of 3 and 2.
        sc.pawn.massCapa = 8;
        var info = sc.container.Transact(sc.pawn, tent, 1);
        Assert.True(info.isExceedMassCapa);
        Assert.Same(sc.container, tent.owner);
        Assert.Equal(3, sc.pawn.s.thingSs.Count);
        Assert.Equal(2, sc.container.thingSs.Count);
        Assert.Equal("4.5/8", sc.pawn.GetMass());
    }

    [Fact]
    public void TransactionMovesAllSplitsOrStacks()
    {
        var sc = TestScene.New(false);
        var c = sc.container;
        var pawn = sc.pawn;
        var tent = Loot(c, "tent", 1);
        // Moving the whole quantity of 1 appends the same object at index 3 and switches its
        // owner.
        var info = c.Transact(pawn, tent, 1);
        Assert.True(info.isTransactAll);
        Assert.Same(tent, pawn.s.thingSs[3]);
        Assert.Same(pawn, tent.owner);
        Assert.DoesNotContain(tent, c.thingSs);

        var bagAmmo = pawn.s.thingSs[1];
        // Taking 3 of the 20 rounds stacks onto the bag's 5 to make 8, with 17 left in the crate.
        // The bag stays at 4 entries because no new entry is made.
        info = c.Transact(pawn, Loot(c, "ammo", 20), 3);
        Assert.Same(bagAmmo, info.siSToBeStacked);
        Assert.Equal(8, Q(bagAmmo));
        Assert.Equal(17, Q(info.siSToBeRemained));
        Assert.Equal(4, pawn.s.thingSs.Count);

        var bread = pawn.s.thingSs[2];
        // Moving 1 of 2 bread splits the stack: a new object owned by the crate carries 1 and the
        // original keeps 1.
        info = pawn.Transact(c, bread, 1);
        Assert.NotSame(bread, info.siSToBeMoved);
        Assert.Same(c, info.siSToBeMoved.owner);
        Assert.Equal(1, Q(bread));
        Assert.Equal(1, Q(info.siSToBeMoved));
        Assert.Equal("8.3/100", pawn.GetMass());

        // A transfer from the pawn to itself changes neither the quantity nor the mass.
        info = pawn.Transact(pawn, bread, 1);
        Assert.Equal(1, Q(bread));
        Assert.Equal("8.3/100", pawn.GetMass());
    }
}
