using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The HUD's control panel, the free-fly camera, ladders, doors and the compass.
public class HudControlTests
{
    // A slot item that keeps what its button handed it.
    class Probe : SlotItem
    {
        public Actor to;
        public int idx;

        /// <summary>
        /// Records the target and index from the last call and returns the probe itself.
        /// </summary>
        public override SlotItem Use(Controllable _ctrl, bool _isOn, Actor _to = null, int _idx = 0)
        {
            (to, idx) = (_to, _idx);
            return this;
        }
    }

    static Touch Finger(float _x, TouchPhase _phase, float _y = 100, float _dy = 0)
    {
        // Only the vertical drag is given: _dy fills deltaPosition.y, and _y defaults to 100, so a
        // Moved finger at 150 is 50 px above a default Began finger.
        return new Touch { position = new Vector2(_x, _y), deltaPosition = new Vector2(0, _dy), phase = _phase };
    }

    static Transform At(Vector3 _pos)
    {
        // A bare transform, used as a ladder end.
        var tr = new GameObject().transform;
        tr.position = _pos;
        return tr;
    }

    [Fact]
    public void UiControlInteractsInReachAndShowsBarsAndFlashes()
    {
        var scene = TestScene.New();
        var ui = scene.uiControl;
        // Walking forward, the interactable is not yet in reach after 1 s but is after 1.3 s, with
        // its button shown and the interactable highlighted.
        Input.SetAxis("Vertical", 1);
        Engine.Run(1f);
        Assert.False(ui.r.btn_interact.activeSelf);
        Engine.Run(0.3f);
        Assert.True(ui.r.btn_interact.activeSelf && scene.interactable.isHighlighted);
        // Out of reach again: no button, no highlight.
        Input.SetAxis("Vertical", -1);
        Engine.Run(0.6f);
        Assert.False(ui.r.btn_interact.activeSelf || scene.interactable.isHighlighted);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.6f);
        // Interacting opens the player panel and clears both the button and the highlight.
        ui.OnClick_interact();
        Assert.True(scene.uiPlayer.r.root.activeSelf);
        Assert.False(ui.r.btn_interact.activeSelf || scene.interactable.isHighlighted);
        // The open panel turns local input off.
        var z = scene.pawn.tr.position.z;
        // Vertical is still 1, yet z stays where it was.
        Engine.Run(0.5f);
        Assert.Equal(z, scene.pawn.tr.position.z);

        // hp 25 gives a fill of 0.25 and stamina 50 a fill of 0.5; the damage flash is gone within
        // 0.5 s, while the buff flash is at alpha 0.5 then and gone by 1.1 s.
        scene.pawn.hp.c = 25;
        scene.pawn.stamina.c = 50;
        ui.ApplyDmgEffect();
        Assert.Equal(0.25f, ui.r.img_hpBar.fillAmount);
        Assert.True(ui.r.cr_dmg.gameObject.activeSelf);
        ui.ApplyBuffEffect(new Color(0, 1, 0, 0.5f));
        Engine.Run(0.5f);
        Assert.Equal(0.5f, ui.r.img_staminaBar.fillAmount);
        Assert.False(ui.r.cr_dmg.gameObject.activeSelf);
        Assert.Equal(0.5f, ui.r.cr_buff.GetAlpha(), 1);
        Engine.Run(0.6f);
        Assert.False(ui.r.cr_buff.gameObject.activeSelf);
    }

    [Fact]
    public void UiControlButtonsReachThePawn()
    {
        var scene = TestScene.New();
        var ui = scene.uiControl;
        var pawn = scene.pawn;
        pawn.hp.c = 50;
        // The second slot's cool time is set to zero so its button works at once; pressing it
        // raises hp from 50 to 70.
        StatStatic.Get(pawn.slots[1].si.s.stats, StatType.CoolTime).c = 0;
        ui.Toggle_btn1_0(true);
        Assert.Equal(70, pawn.hp.c);
        // Reload fills the first slot's magazine to 5.
        ui.Reload();
        Assert.Equal(5, ActorStatic.Get(pawn.slots[0].si.s.datas, ActorData.Type.AmmoInMag).val);
        ui.Jump();
        ui.Dash();
        ui.Evade();
        // Jump, dash and evade together end at (0, 1.5, 3).
        Assert.Equal(new Vector3(0, 1.5f, 3), pawn.tr.position);
        ui.ToLastCheckPoint();
        ui.Toggle_sprint(true);
        ui.Toggle_crouch(true);
        Input.SetAxis("Vertical", 1);
        Engine.Run(1f);
        // After the return to the last checkpoint, one second of forward walking with sprint and
        // crouch both on ends at z 3.
        Assert.Equal(3f, pawn.tr.position.z, 2);

        // Slot 0 passes its button's index; slot 1 aims at the locked-on actor.
        var probe = new GameObject().AddComponent<Probe>();
        // Both slots share the probe, so each button's arguments can be read from it.
        pawn.slots[0].si = pawn.slots[1].si = probe;
        ui.Toggle_btn0_2(true);
        Assert.Equal(2, probe.idx);
        LockOnMark.lockedOnActor = scene.container;
        ui.Toggle_btn1_0(true);
        Assert.Equal(scene.container, probe.to);
    }

    [Fact]
    public void UiControlDrivesARideAndGetsOut()
    {
        var scene = TestScene.New();
        var ui = scene.uiControl;
        var ride = SceneBuilder.Add<PhotonView>("Ride").gameObject.AddComponent<Ride>();
        // One frame lets the ride start before it gets a rider.
        Engine.Step(0.02f);
        ride.rider = scene.pawn;
        scene.pawn.tr.SetParent(ride.tr);
        scene.pawn.Toggle(false);
        ui.Init(ride, scene.cam);
        ui.Toggle_accel(true);
        Engine.Run(1f);
        ui.Toggle_accel(false);
        ui.Toggle_boost(true);
        Engine.Run(0.5f);
        // One second of accel and then half a second of boost end at z 6, to the nearest unit.
        Assert.Equal(6, ride.tr.position.z, 0);
        ui.Toggle_decel(true);
        Engine.Run(1f);
        // After a second of decel the ride has stopped, so z holds over the next half second.
        var z = ride.tr.position.z;
        Engine.Run(0.5f);
        Assert.Equal(z, ride.tr.position.z);

        ui.OnClick_getOut();
        Assert.Null(ride.rider);
        // The pawn gets out two units to the ride's left, with its animation object active again.
        Assert.Equal(ride.tr.position - ride.tr.right * 2, scene.pawn.tr.position);
        Assert.True(scene.pawn.anim.gameObject.activeSelf);
    }

    // Rules: Android reads touches, other platforms keyboard and mouse; the third-person camera wins.
    [Fact]
    public void UiControlPicksInputByPlatformAndTheTpsCam()
    {
        TestScene.Reset();
        Application.platform = RuntimePlatform.Android;
        // The platform is set before the scene is built, and DemoScene is built directly so the
        // Android choice holds from the start.
        var scene = new DemoScene();
        var ui = scene.uiControl;
        Input.SetTouches(Finger(500, TouchPhase.Began));
        Engine.Step(0.02f);
        Assert.Equal(ui.touch, ui.curInput);
        // A left-half finger (x 500) dragged 50 px up walks the pawn 3 units in a second.
        Input.SetTouches(Finger(500, TouchPhase.Moved, 150));
        Engine.Run(1f);
        Assert.Equal(3f, scene.pawn.tr.position.z, 2);

        Application.platform = RuntimePlatform.OSXPlayer;
        var tps = SceneBuilder.Add<Camera>("Tps").gameObject.AddComponent<Cam>();
        // Calling Init again after a switch to a desktop platform picks keyboard and mouse, and
        // the third-person camera passed in becomes the current camera.
        ui.Init(scene.pawn, scene.cam, tps);
        Assert.Equal(ui.keyboardAndMouse, ui.curInput);
        Assert.Equal(tps, ui.curCam);
    }

    static Transform NewGod(RuntimePlatform _platform)
    {
        TestScene.Reset();
        // The platform is set before GodMovement is added.
        Application.platform = _platform;
        var god = SceneBuilder.Add<Rigidbody>("God");
        god.gameObject.AddComponent<GodMovement>();
        Engine.Step(0.02f);
        return god.transform;
    }

    [Fact]
    public void GodMovementFliesByMouseAndKeysOrByTouches()
    {
        var tr = NewGod(RuntimePlatform.WindowsPlayer);
        Input.SetAxis("Vertical", 1);
        // 1.8 s of forward gives z 3; with Left Shift held, 0.9 s more gives z 8.
        Engine.Run(1.8f);
        Assert.Equal(3f, tr.position.z, 2);
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Run(0.9f);
        Assert.Equal(8f, tr.position.z, 2);
        // Mouse Y alone does not turn the view; with button 0 held for 2 s the pitch reaches 290°,
        // which is -70°.
        Input.SetAxis("Mouse Y", 1);
        Engine.Run(1f);
        Assert.Equal(Quaternion.identity, tr.rotation);
        Input.SetMouseButton(0, true);
        Engine.Run(2f);
        Assert.Equal(290f, tr.eulerAngles.x, 2);

        // Android: a left-half drag moves from where it began, a right-half drag turns.
        tr = NewGod(RuntimePlatform.Android);
        Input.SetTouches(Finger(500, TouchPhase.Began));
        Engine.Step(0.02f);
        // The left-half drag moves 5 units in a second; once it ends z stays at 5, and a
        // right-half finger (x 1000) with a 10 px vertical delta turns the pitch to 290° as well.
        Input.SetTouches(Finger(500, TouchPhase.Moved, 150));
        Engine.Run(1f);
        Assert.Equal(5f, tr.position.z, 2);
        Input.SetTouches(Finger(500, TouchPhase.Ended, 150), Finger(1000, TouchPhase.Moved, 100, 10));
        Engine.Run(1f);
        Assert.Equal(5f, tr.position.z, 2);
        Assert.Equal(290f, tr.eulerAngles.x, 1);
    }

    [Fact]
    public void LadderClimbsByRootMotionAndLeavesAtBothEnds()
    {
        var scene = TestScene.New();
        var use = SceneBuilder.Add<Ladder>("Ladder");
        use.gameObject.layer = (int)Layer.Interactable;
        // The collider's centre is 1 unit ahead, so the ladder is in reach after 0.3 s.
        use.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 1.5f, 1);
        use.down = At(new Vector3(0, 0, 0.5f));
        use.up = At(new Vector3(0, 5, 0.5f));
        var pawn = scene.pawn;
        var anim = pawn.anim;
        Engine.Run(0.3f);
        scene.uiControl.OnClick_interact();
        // After the interaction the pawn is on the ladder in LadderStay, with the UiControl
        // disabled.
        Engine.Run(1.1f);
        Assert.False(scene.uiControl.enabled);
        Assert.Equal("LadderStay", anim.currentState);

        Input.SetAxis("Vertical", 1);
        // Climbing follows the animator's deltaPosition: 0.05 up each frame for 1 s ends at y 2.5,
        // which is 50 frames of 0.02 s.
        anim.deltaPosition = new Vector3(0, 0.05f, 0);
        Engine.Run(1f);
        Assert.Equal(2.5f, pawn.tr.position.y, 2);
        Input.SetAxis("Vertical", -1);
        // Going down for 0.5 s keeps the pawn on the ladder; after 0.6 s more it reaches the lower
        // end and leaves, with control and gravity back.
        anim.deltaPosition = new Vector3(0, -0.05f, 0);
        Engine.Run(0.5f);
        Assert.False(scene.uiControl.enabled);
        Engine.Run(0.6f);
        Assert.True(scene.uiControl.enabled && pawn.rg.useGravity);

        // This time OnInteract is called directly, and root motion with a small forward part
        // carries the pawn past the upper end at y 5, back to Loco.
        use.OnInteract(pawn);
        Input.SetAxis("Vertical", 1);
        anim.deltaPosition = new Vector3(0, 0.05f, 0.01f);
        Engine.Run(4f);
        Assert.Equal("Loco", anim.currentState);
        Assert.True(scene.uiControl.enabled && pawn.tr.position.y > 5);
    }

    // A keycode lock: without the key the locked dialog shows; the matching key is used up.
    [Fact]
    public void InteractalbeTranslateOpensWithTheKeyAndGoesBack()
    {
        var scene = TestScene.New();
        var door = SceneBuilder.Add<InteractalbeTranslate>("Door");
        var go = door.gameObject;
        go.layer = (int)Layer.Interactable;
        door.isMove = door.isRotate = true;
        door.posB = new Vector3(0, 3, 0);
        door.angB = new Vector3(0, 90, 0);
        // The private keycode is 7, and each key item carries a Keycode data entry holding its
        // value.
        SceneBuilder.Set(door, "keycode", 7f);
        SceneBuilder.Set(door, "dials_locked", new List<JLang.LongData> { new JLang.LongData("Locked.", "잠김") });
        var things = scene.pawn.s.thingSs;
        SlotItemS Key(float _val) => new SlotItemS { datas = { new ActorData { type = ActorData.Type.Keycode, val = _val } } };
        var wrongKey = Key(3);
        var key = Key(7);
        things.Add(wrongKey);
        // With only the wrong key (3), the locked dialog shows and the door stays at its start;
        // its layer reads 0 meanwhile.
        door.OnInteract(scene.pawn);
        Engine.Run(1.1f);
        Assert.Equal("Locked.", Jui.ins.txt_dialog.text);
        Assert.Equal(0, go.layer);
        Jui.ins.OnClick_dialog();
        Engine.Step(0.02f);
        Assert.False(Jui.ins.pn_dialog.activeSelf);
        Assert.Equal(Vector3.zero, door.tr.localPosition);

        // With key 7 the door moves to posB and turns 90°, its layer reads 20, key 7 is taken from
        // the things and key 3 stays.
        things.Add(key);
        door.OnInteract(scene.pawn);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(0, 3, 0), door.tr.localPosition);
        Assert.Equal(90f, door.tr.localEulerAngles.y, 3);
        Assert.Equal(20, go.layer);
        Assert.DoesNotContain(key, things);
        Assert.Contains(wrongKey, things);
        // A third interaction moves the door back to its start.
        door.OnInteract(scene.pawn);
        Engine.Run(1.1f);
        Assert.Equal(Vector3.zero, door.tr.localPosition);
    }

    // The alarm and message switch only when the pawn crosses the radius.
    [Fact]
    public void UiCompassPointsToTheZoneAndAlarmsOutside()
    {
        var scene = TestScene.New();
        var zone = SceneBuilder.Add<SaftyZone>("Zone");
        zone.radius = 10;
        zone.tr.position = new Vector3(0, 5, 5);
        // The alarm starts off and reaches the compass through its private uiAlarm field.
        var compass = SceneBuilder.Add<UiCompass>("UiCompass", null, true);
        var alarm = SceneBuilder.Add<UiAlarm>("alarm");
        alarm.Toggle(false);
        SceneBuilder.Set(compass, "uiAlarm", alarm);
        compass.Init(scene.pawn, true);
        var msg = compass.transform.Find("txt_msg").GetComponent<Text>();
        var dist = compass.transform.Find("txt_dist").GetComponent<Text>();
        var arrow = compass.transform.Find("arrow");
        // The pawn stands 30 units out along x from a zone of radius 10, so the distance text
        // reads "30 / 10M" and the arrow points back along -x.
        scene.pawn.tr.position = new Vector3(30, 0, 5);
        Engine.Run(0.3f);
        Assert.Equal("30 / 10M", dist.text);
        Assert.Equal(-1f, arrow.forward.x, 3);
        Assert.True(alarm.isOn);
        Assert.Equal("Danger", msg.text);
        Assert.Equal(Color.red, msg.color);
        // Clearing the message shows that it is only written when the pawn crosses the radius:
        // still outside, the text stays empty.
        msg.text = "";
        Engine.Run(0.3f);
        Assert.Equal("", msg.text);

        // Inside, 3 units from the zone, the alarm turns off and the safe message shows.
        scene.pawn.tr.position = new Vector3(3, 0, 5);
        Engine.Run(0.3f);
        Assert.False(alarm.isOn);
        Assert.Equal("Safty zone", msg.text);
    }
}
