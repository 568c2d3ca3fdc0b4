/*
 * Runs a scripted session in 0.02 s steps. It builds DemoScene and holds Vertical input until the
 * interact button shows or ten seconds pass, then clicks interact. Next it drops the crate's ammo
 * on the bag slot and confirms 8 through Jui's slider, drops the tent on slot 0 and closes the
 * panel. Print reports the HP bar fill and the shortcut buttons, and while the panel is open it
 * also lists every icon with its slot index, name and quantity.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The start: builds the demo scene, walks the pawn to the container with scripted input, opens
/// it, moves some of its ammo into the bag and prints what the HUD, the toasts and the panel show.
/// </summary>
public static class Program
{
    static DemoScene scene;

    public static void Main()
    {
        scene = new DemoScene();
        Engine.Step(0.02f);
        Print("Start");

        Input.SetAxis("Vertical", 1);
        // The ten-second limit ends the walk even if the button never appears.
        while (!scene.uiControl.r.btn_interact.activeSelf && Time.time < 10)
        {
            Engine.Step(0.02f);
        }
        Input.SetAxis("Vertical", 0);
        Console.WriteLine("Walked for " + Time.time.ToString("0.00") + " s; interact button shown: " + scene.uiControl.r.btn_interact.activeSelf + ", crate highlighted: " + scene.interactable.isHighlighted);

        scene.uiControl.OnClick_interact();
        Engine.Step(0.02f);
        Print("Crate opened");

        // The icon is matched by owner and path, so it is the crate's ammo and not the pawn's own
        // rounds.
        var ammoIcon = scene.uiPlayer.usis.Find(x => x.siS.owner == scene.container && x.siS.path == "ammo");
        scene.uiPlayer.uiSlots[1000].OnDrop(new PointerEventData { selectedObject = ammoIcon.gameObject });
        // The slider value is set to 8 before OnClick_yes confirms the drop.
        Jui.ins.slider.value = 8;
        Jui.ins.OnClick_yes();
        Engine.Step(0.02f);
        Print("Moved 8 rounds into the bag");

        scene.uiPlayer.uiSlots[0].OnDrop(new PointerEventData { selectedObject = scene.uiPlayer.usis.Find(x => x.siS.path == "tent").gameObject });

        scene.uiPlayer.ToggleOff(true);
        Engine.Step(0.02f);
        Console.WriteLine("Panel closed; crate available again: " + scene.container.isAvailable);
    }

    static void Print(string _title)
    {
        var hp = scene.pawn.hp;
        Console.WriteLine("== " + _title + " (t = " + Time.time.ToString("0.00") + " s)");
        Console.WriteLine("HUD: hp " + scene.uiControl.r.img_hpBar.fillAmount.ToString("0.00") + ", shortcuts: " + string.Join(", ", UiShortCutManager.ins.shortCutBtns.ConvertAll(x => x.si ? JLang.ToStr(x.si.fullName) + " x" + x.quantity : "-")));
        // Panel lines are only printed while the panel root is active.
        if (!scene.uiPlayer.r.root.activeSelf) { return; }
        Console.WriteLine("Panel: " + scene.uiPlayer.r.txt_playersName.text + ", gold " + scene.uiPlayer.r.txt_playerGold.text + ", mass " + scene.uiPlayer.r.txt_playerInvenWeight.text + " | other: " + scene.uiPlayer.r.txt_othersName.text);
        foreach (var usi in scene.uiPlayer.usis)
        {
            if (usi) { Console.WriteLine("  [" + usi.uiSlot.uiSlotIdx + "] " + JLang.ToStr(usi.siS.p.fullName) + " x" + ActorStatic.GetQuantity(usi.siS)); }
        }
    }
}
