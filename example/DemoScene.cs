/*
 * Builds a small playable scene in code through SceneBuilder: the singleton managers first, then
 * the ammo, rifle, bread and tent item prefabs, the local pawn fed from the user's first pawn
 * state, its camera, a crate with loot behind an interactable box collider, and, unless _hasUi is
 * false, the control HUD and the player panel. The pawn and the crate are kept inactive while
 * their components and fields are set, so their Awake only runs once everything is assigned. The
 * item states carry a uiSlotIdx that decides where each item lands: below 1000 is a pawn slot,
 * 1000 the bag and 2000 the other side of the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One small scene, as the game's scene file would hold it: the managers, the local pawn with its
/// camera, the HUD and the player panel, and a loot container behind an interactable on layer 20.
/// </summary>
public class DemoScene
{
    /// <summary>
    /// Handles to the built objects, so Program can drive the scene and read its state; the UI
    /// fields stay null when the constructor gets _hasUi false.
    /// </summary>
    public PawnHuman pawn;
    public Cam cam;
    public Container container;
    public Interactable interactable;
    public UiControl uiControl;
    public UiPlayer uiPlayer;
    public WeaponBase rifle;
    public Ammo ammo;
    public Eatable bread;
    public Installable tent;

    /// <summary>
    /// Builds an item state whose path names the prefab to link back to. The quantity is stored as
    /// a Quantity entry in datas by ActorStatic.SetQuantity, so even a quantity of 1 gets an
    /// explicit entry. A uiSlotIdx below 1000 equips the item into that slot when its owner starts,
    /// and 1000 leaves it in the bag.
    /// </summary>
    public static SlotItemS NewSiS(string _path, float _mass, int _uiSlotIdx, int _quantity, params StatS[] _stats)
    {
        var siS = new SlotItemS { path = _path, mass = _mass, uiSlotIdx = _uiSlotIdx, stats = new List<StatS>(_stats) };
        ActorStatic.SetQuantity(siS, _quantity);
        return siS;
    }

    /// <summary>
    /// Sets c and m both to _val, and r gets i = _val and _perLv; e.g. NewStat(StatType.Power, 10,
    /// 2) gives c = m = 10, i = 10, perLv = 2.
    /// </summary>
    public static StatS NewStat(StatType _t, float _val, float _perLv = 0)
    {
        return new StatS { t = _t, c = _val, m = _val, r = new StatR { i = _val, perLv = _perLv } };
    }

    /// <summary>
    /// Creates a prefab registered under _path, so a state with the same path can be linked to it.
    /// The English text fills both languages, and the description only adds a period. The price is
    /// written into the state as c = m = _price before the state is attached to the item.
    /// </summary>
    static T NewItem<T>(string _path, string _en, Slot.Type _slotType, float _price, SlotItemS _s) where T : Thing
    {
        var item = SceneBuilder.Prefab<T>(_path, false, _path);
        item.fullName = new JLang.LongData(_en, _en);
        item.description = new JLang.LongData(_en + ".", _en + ".");
        item.slotType = _slotType;
        _s.price = new StatS { c = _price, m = _price };
        item.s = _s;
        return item;
    }

    /// <summary>
    /// The managers are added first because later steps read their static instances: User.ins
    /// supplies the pawn state, and GameManager.ins.localCtrl must name the pawn before it
    /// activates.
    /// </summary>
    public DemoScene(bool _hasUi = true)
    {
        SceneBuilder.Add<PhotonView>("GameManager").gameObject.AddComponent<GameManager>();
        SceneBuilder.Add<User>("User");
        SceneBuilder.Add<Jui>("Jui", null, true);
        SceneBuilder.Add<App>("App");
        SceneBuilder.Add<ACurveManager>("ACurveManager");
        SceneBuilder.Add<Stage>("Stage");
        var shortCuts = SceneBuilder.Add<UiShortCutManager>("UiShortCutManager", null, true);
        // Two buttons, the same count as the pawn's two slots added below.
        for (int i = 0; i < 2; i++)
        {
            shortCuts.shortCutBtns.Add(SceneBuilder.Add<UiShortCutBtn>("btn_shortCut" + i, shortCuts.transform, true));
        }

        // The ammo stacks and sits at index 1000, the bag. Its mass 0.1 is per round, since
        // ActorStatic.GetMass multiplies mass by quantity.
        ammo = NewItem<Ammo>("ammo", "Rifle rounds", Slot.Type.None, 2, NewSiS("ammo", 0.1f, 1000, 1));
        ammo.canStack = true;
        ammo.type = Thing.Type.Ammo;
        // The rifle's state targets index 0, the WeaponA slot, with Condition 100, Power 10 with
        // perLv 2, and MagCapa 10.
        rifle = NewItem<WeaponBase>("rifle", "Rifle", Slot.Type.WeaponA, 300, NewSiS("rifle", 3, 0, 1, NewStat(StatType.Condition, 100), NewStat(StatType.Power, 10, 2), NewStat(StatType.MagCapa, 10)));
        // Controllable.Reload reads this AmmoInMag entry and adds the loaded rounds to its val, so
        // the rifle's state carries one, starting at 0.
        rifle.s.datas.Add(new ActorData { type = ActorData.Type.AmmoInMag });
        rifle.ammo = ammo;
        rifle.offensePoint = 10;
        rifle.grade = Grade.Rare;
        // The bread targets index 1, the Consumable slot, and carries the CoolTime stat that
        // Controllable.Update counts down.
        bread = NewItem<Eatable>("bread", "Bread", Slot.Type.Consumable, 5, NewSiS("bread", 0.5f, 1, 1, NewStat(StatType.CoolTime, 3)));
        bread.buffRsOnUse.Add(new BuffR { buff = new Buff { hp = 20 } });
        bread.type = Thing.Type.Food;
        tent = NewItem<Installable>("tent", "Tent", Slot.Type.None, 50, NewSiS("tent", 4, 1000, 1));
        tent.type = Thing.Type.GroundInstall;

        // The local pawn plays with the user's first character.
        var pawnS = User.ins.s.pawnSs[0];
        // By ActorStatic.GetMass, the bag ammo weighs 5 × 0.1 = 0.5, the bread 2 × 0.5 = 1 and the
        // rifle 3.
        pawnS.gold = 500;
        pawnS.thingSs.Add(rifle.s.Duplicate());
        pawnS.thingSs.Add(NewSiS("ammo", 0.1f, 1000, 5));
        pawnS.thingSs.Add(NewSiS("bread", 0.5f, 1, 2, NewStat(StatType.CoolTime, 3)));

        var go = new GameObject("Pawn");
        // Kept inactive until its fields are set and localCtrl names it. Awake runs on activation
        // and reads the PhotonView and the child Animator, and Start needs isLocal to be true in
        // order to take the controls.
        go.SetActive(false);
        go.AddComponent<PhotonView>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<AudioSource>();
        pawn = go.AddComponent<PawnHuman>();
        // The Model child must exist before activation so that Controllable.Awake finds its
        // Animator. It is also what Controllable.Toggle hides and shows.
        new GameObject("Model").AddComponent<Animator>().transform.SetParent(go.transform, false);
        pawn.fullName = new JLang.LongData("Hunter", "사냥꾼");
        pawn.s = pawnS;
        // Slot 0 is WeaponA and slot 1 is Consumable, matching the uiSlotIdx 0 and 1 of the rifle
        // and the bread. Controllable.Start indexes slots by uiSlotIdx.
        pawn.slots.Add(new Slot { type = Slot.Type.WeaponA, maxLv = 3 });
        pawn.slots.Add(new Slot { type = Slot.Type.Consumable, maxLv = 3 });
        GameManager.ins.localCtrl = pawn;
        go.SetActive(true);

        // The camera is assigned after activation, but Controllable.Start, which passes cam and
        // canvasPlaneDist on to UiControl and UiMarkManager, runs later and so sees both.
        cam = SceneBuilder.Add<Camera>("Cam").gameObject.AddComponent<Cam>();
        pawn.cam = cam;
        pawn.canvasPlaneDist = 30;

        // The container: loot from its thing infos, behind an interactable box on layer 20.
        go = new GameObject("Container");
        go.SetActive(false);
        // Six units along +z at 1.6 up, the same height as the default Cam offset. The pawn starts
        // at the origin facing +z, so holding Vertical walks it toward the crate.
        go.transform.position = new Vector3(0, 1.6f, 6);
        go.AddComponent<PhotonView>();
        var box = new GameObject("Interactable");
        // The box sits on the Interactable layer, and UiControl gets checkInteractable below.
        box.layer = (int)Layer.Interactable;
        box.transform.SetParent(go.transform, false);
        box.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
        interactable = box.AddComponent<Interactable>();
        container = go.AddComponent<Container>();
        container.fullName = new JLang.LongData("Supply crate", "보급 상자");
        container.isNetSync = false;
        // The loot is given as ThingInfos, 20 ammo and 1 tent, while thingSs starts empty.
        container.thingInfos = new List<ThingInfo> { new ThingInfo { thing = ammo, quantity = 20 }, new ThingInfo { thing = tent, quantity = 1 } };
        container.thingSs = new List<SlotItemS>();
        // Interacting with the box runs Container.OnAction, unless a start listener in
        // Interactable.OnInteract refuses first.
        interactable.e_onInteract.AddListener(container.OnAction);
        go.SetActive(true);

        // Without UI, Controllable.Start still runs, and it checks UiControl.ins, UiPlayer.ins and
        // UiMarkManager.ins for null before using them.
        if (!_hasUi) { return; }

        uiControl = SceneBuilder.Add<UiControl>("UiControl", null, true);
        // Set through SceneBuilder.Set, which also reaches non-public fields.
        SceneBuilder.Set(uiControl, "checkInteractable", true);
        uiControl.keyboardAndMouse = SceneBuilder.Add<JInput>("keyboardAndMouse", uiControl.transform);
        uiControl.touch = SceneBuilder.Add<JInput>("touch", uiControl.transform);

        SceneBuilder.Add<UiSlotItemDetail>("UiSlotItemDetail", null, true);
        uiPlayer = SceneBuilder.Add<UiPlayer>("UiPlayer", null, true);
        // The panel root starts hidden; Program.Print only lists the panel while root is active.
        uiPlayer.r.root.SetActive(false);
        // p_itemSlot was created as a prefab by SceneBuilder's p_ rule and gets an Image here.
        uiPlayer.r.p_itemSlot.gameObject.AddComponent<Image>();
        // A skill row has two sockets.
        SceneBuilder.Add<UiSkillLiSlot>("slot0", uiPlayer.r.p_uiSkillLi.transform, true);
        SceneBuilder.Add<UiSkillLiSlot>("slot1", uiPlayer.r.p_uiSkillLi.transform, true);
        // One slot goes under the slot list. The bag and the other side are keyed 1000 and 2000 in
        // uiSlots, the same numbers the item states use for uiSlotIdx.
        SceneBuilder.Add<UiSlot>("uiSlot", uiPlayer.r.p_slotLi.transform, true);
        uiPlayer.uiSlots.Add(1000, SceneBuilder.Add<UiSlot>("uiSlot_bag", uiPlayer.r.root_unequiped.transform, true));
        uiPlayer.uiSlots.Add(2000, SceneBuilder.Add<UiSlot>("uiSlot_other", uiPlayer.r.root_others.transform, true));
        // The dictionary keys don't set a slot's own index, so each slot's uiSlotIdx is set to
        // match its key.
        uiPlayer.uiSlots[1000].uiSlotIdx = 1000;
        uiPlayer.uiSlots[2000].uiSlotIdx = 2000;
    }
}
