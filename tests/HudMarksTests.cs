/*
 * Checks screen marks, pointer timing, options, faction choice and small HUD readouts on
 * DemoScenes built for each test. Marks sets up a mark manager under a canvas that hangs from the
 * camera. Pawn and AllyMark add marked pawns, Place moves a target for one frame and returns its
 * mark's canvas position, and Near compares that position within 0.1. Presses replays timed
 * pointer presses on a trigger and logs which events fired. The static s lets helpers and tests
 * share the current scene.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Screen marks, pointer timing, options, factions and the small HUD readouts.
public class HudMarksTests
{
    /// <summary>
    /// The tests run one after another, so a single static scene reference serves every helper.
    /// </summary>
    static DemoScene s;

    /// <summary>
    /// Reads a private instance field by name.
    /// </summary>
    static T Get<T>(object _o, string _field) => (T)_o.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_o);

    static T Ui<T>() where T : Component => SceneBuilder.Add<T>(typeof(T).Name, null, true);

    // The scene before its first frame: the local pawn's start places the marks.
    static UiMarkManager Marks(UiMark.Mode _mode, bool _isShowInOffLOS = false, bool _isRacing = false)
    {
        TestScene.Reset();
        s = new DemoScene();
        var go = new GameObject("UiMarkManager");
        // The object stays inactive until its mode and prefabs are set.
        go.SetActive(false);
        // A Screen Space - Camera canvas moves and turns with the camera.
        go.transform.SetParent(SceneBuilder.Add<Canvas>("Canvas", s.cam.camTr).transform, false);
        var man = go.AddComponent<UiMarkManager>();
        man.mode = _mode;
        // With _isRacing the ally prefab is a UiMark_racing; objectives always use a plain UiMark.
        man.uiMarkPrefabs = new Dictionary<UiMark.Type, UiMark>
        {
            { UiMark.Type.Ally, _isRacing ? SceneBuilder.Prefab<UiMark_racing>("ally", true) : SceneBuilder.Prefab<UiMark>("ally", true) },
            { UiMark.Type.Objective, SceneBuilder.Prefab<UiMark>("object", true) },
        };
        foreach (var m in man.uiMarkPrefabs.Values)
        {
            // Each prefab's root gets a CanvasGroup so that Alpha can read its fade.
            Get<GameObject>(m, "uiRootGo").AddComponent<CanvasGroup>();
            SceneBuilder.Set(m, "isShowInOffLOS", _isShowInOffLOS);
        }
        go.SetActive(true);
        return man;
    }

    static PawnHuman Pawn(string _tag = "Untagged")
    {
        var pawn = SceneBuilder.Add<PawnHuman>("Pawn2");
        // The mark controller sits under the pawn; the tag "H" makes an enemy for an untagged
        // local pawn.
        SceneBuilder.Add<UiMarkController>("mark", pawn.tr).tag = _tag;
        return pawn;
    }

    static UiMark AllyMark(UiMarkManager _man)
    {
        var ally = Pawn();
        // One frame lets the manager give the new pawn its mark.
        Engine.Step(0.02f);
        return ally.uiMark;
    }

    static Vector3 Place(UiMark _m, float _x, float _y, float _z)
    {
        _m.targetTr.position = new Vector3(_x, _y, _z);
        // One frame lets the mark follow its target; the result is in the canvas's local space.
        Engine.Step(0.02f);
        return _m.transform.localPosition;
    }

    /// <summary>
    /// On failure the message gives the actual x and y.
    /// </summary>
    static void Near(Vector3 _v, float _x, float _y) => Assert.True(Math.Abs(_v.x - _x) < 0.1f && Math.Abs(_v.y - _y) < 0.1f, _v.x + ", " + _v.y);

    static float Alpha(UiMark _m) => Get<GameObject>(_m, "uiRootGo").GetComponent<CanvasGroup>().alpha;

    [Fact]
    public void MarksComeWithTheLocalPawnWhereTheCameraProjects()
    {
        var man = Marks(UiMark.Mode.Fps);
        var ally = Pawn();
        var enemy = Pawn("H");
        SceneBuilder.Add<UiMarkController>("mark", s.pawn.tr);
        var crate = SceneBuilder.Add<UiMarkController>("mark", s.container.transform);
        crate.type = UiMark.Type.Objective;
        // With no local controller, OnLocalCtrlSpawned places no marks; once one is set, the next
        // frame marks the ally and the crate but neither the "H" enemy nor the local pawn.
        GameManager.ins.localCtrl = null;
        man.OnLocalCtrlSpawned(s.cam.cam, 30);
        Assert.Null(ally.uiMark);
        GameManager.ins.localCtrl = s.pawn;
        Engine.Step(0.02f);
        Assert.True(enemy.uiMark == null && s.pawn.uiMark == null);
        // The mark sits at the camera's screen point shifted by (640, 360) to the canvas centre.
        var p = s.cam.cam.WorldToScreenPoint(new Vector3(3, 1.6f, 10));
        Near(Place(ally.uiMark, 3, 1.6f, 10), p.x - 640, p.y - 360);
        ally.hp.c = 40;
        Engine.Run(0.2f);
        // "10.4" agrees with √(3² + 10²) ≈ 10.44 to one decimal; hp 40 gives a bar of 0.4.
        Assert.Equal("10.4", Get<Text>(ally.uiMark, "txt_distance").text);
        Assert.Equal(0.4f, Get<Image>(ally.uiMark, "img_hpBar").fillAmount, 3);
        // The objective mark is hidden until hit, fully shown 1.4 s after OnHit and hidden again
        // by 2 s.
        Assert.Equal(0, Alpha(crate.uiMark));
        crate.uiMark.OnHit();
        Engine.Run(1.4f);
        Assert.Equal(1, Alpha(crate.uiMark));
        Engine.Run(0.6f);
        Assert.Equal(0, Alpha(crate.uiMark));

        // Re-marked for a local pawn tagged "H": "H" stays an enemy, the untagged ally loses its mark.
        var old = crate.uiMark;
        s.pawn.tag = "H";
        man.OnLocalCtrlSpawned(SceneBuilder.Add<Camera>("Cam2"), 30);
        Engine.Step(0.02f);
        // Destroyed marks convert to false, and the crate gets a new mark.
        Assert.False(old || ally.uiMark);
        Assert.True(crate.uiMark);
        Assert.Null(enemy.uiMark);
    }

    [Fact]
    public void OffLineOfSightFpsMarksClampAlongTheirSlope()
    {
        var m = AllyMark(Marks(UiMark.Mode.Fps, true));
        // With isShowInOffLOS, a target behind the camera is pinned at x 600, a far side target is
        // clamped to x 600 at y 60 and a high one to y 320 at x 17.39, each along its slope from
        // the centre.
        Near(Place(m, 5, 1.6f, -10), 600, 0);
        Near(Place(m, 20, 3.6f, 5), 600, 60);
        Near(Place(m, 1, 20, 5), 17.39f, 320);
        // Without the flag, the same target behind the camera is parked at (0, 1000), off the
        // canvas.
        Near(Place(AllyMark(Marks(UiMark.Mode.Fps)), 5, 1.6f, -10), 0, 1000);
    }

    [Fact]
    public void OtherModesPlaceMarksTheirWay()
    {
        var m = AllyMark(Marks(UiMark.Mode.Flight));
        Place(m, 2, 1.6f, 10);
        var cam = s.cam.camTr.position;
        // In Flight mode the mark stands in world space, 30 units from the camera toward the
        // target.
        Assert.True(Vector3.Distance(m.transform.position, cam + (m.targetTr.position - cam).normalized * 30) < 0.01f);
        // A target beside the camera is clamped to x -290, and its direction mark is shown.
        Near(Place(m, -10, 1.6f, 0), -290, 0);
        Assert.True(Get<Transform>(m, "tr_dirMark").gameObject.activeSelf);
        // Platformer2D and racing marks land at (124.71, 0) and (576, 0).
        Near(Place(AllyMark(Marks(UiMark.Mode.Platformer2D)), 2, 1.6f, 10), 124.71f, 0);
        Near(Place(AllyMark(Marks(UiMark.Mode.Fps, false, true)), 20, 1.6f, 5), 576, 0);
        // At twice the reference the canvas is the same size.
        var racing = Marks(UiMark.Mode.Fps, false, true);
        (Screen.width, Screen.height) = (2560, 1440);
        Near(Place(AllyMark(racing), 20, 1.6f, 5), 576, 0);
    }

    // Presses down and up in turn, each followed by its wait; gives the events fired, in order.
    static string Presses<T>(params float[] _waits) where T : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        TestScene.Reset();
        var trigger = Ui<T>();
        string fired = "";
        // Every public field of T must be a UnityEvent, or SetValue throws; each event logs its
        // field name and a space.
        foreach (var f in typeof(T).GetFields())
        {
            var e = new UnityEvent();
            e.AddListener(() => fired += f.Name + " ");
            f.SetValue(trigger, e);
        }
        for (int i = 0; i < _waits.Length; i++)
        {
            // A negative wait hides and re-shows the trigger instead of pressing, but parity still
            // goes by index, so in (0.1, -1, 0.1, 0.3) the third entry is a down and the fourth an
            // up.
            if (_waits[i] < 0) { trigger.gameObject.SetActive(false); trigger.gameObject.SetActive(true); }
            else if (i % 2 == 0) { trigger.OnPointerDown(null); } else { trigger.OnPointerUp(null); }
            Engine.Run(_waits[i]);
        }
        return fired;
    }

    [Fact]
    public void PressesAreToldApartByTime()
    {
        // A 0.1 s press is a click and a 0.3 s press is a down and an up; two quick presses make a
        // double click; a quick press then a held one give click-down and click-down-up; presses
        // 0.3 s apart are two clicks.
        Assert.Equal("e_onClick ", Presses<UiEventTrigger>(0.1f, 0.3f));
        Assert.Equal("e_onDown e_onUp ", Presses<UiEventTrigger>(0.3f, 0.1f));
        Assert.Equal("e_onDoubleClick ", Presses<UiEventTrigger>(0.06f, 0.06f, 0.06f, 0.3f));
        Assert.Equal("e_onClickDown e_onClickDownUp ", Presses<UiEventTrigger>(0.06f, 0.06f, 0.3f, 0.1f));
        Assert.Equal("e_onClick e_onClick ", Presses<UiEventTrigger>(0.06f, 0.3f, 0.06f, 0.3f));
        // Hidden mid-press: the next press starts afresh.
        Assert.Equal("e_onClick ", Presses<UiEventTrigger>(0.1f, -1, 0.1f, 0.3f));
        // UiEventTriggerClickOrPress is checked only for a click and a held press.
        Assert.Equal("e_onClick ", Presses<UiEventTriggerClickOrPress>(0.1f, 0.3f));
        Assert.Equal("e_onDown e_onUp ", Presses<UiEventTriggerClickOrPress>(0.3f, 0.1f));
    }

    // Saved preferences lacking the look sensitivity get only its default.
    [Fact]
    public void OptionDefaultsConfirmAndCancel()
    {
        s = TestScene.New();
        // The saved preferences hold only the move sensitivity 0.3, and the look sensitivity takes
        // its default 0.6.
        User.ins.s.preferences = new Dictionary<Preference.Type, float> { { Preference.Type.MoveSense, 0.3f } };
        var option = Ui<UiOption>();
        Engine.Step(0.02f);
        Slider move = Get<Slider>(option, "slider_moveSensitivity"), look = Get<Slider>(option, "slider_lookSensitivity");
        Assert.Equal(0.3f, s.uiControl.keyboardAndMouse.moveSensitivity);
        Assert.Equal(0.6f, s.uiControl.touch.lookSensitivity);
        option.Show();
        move.value = 0.9f;
        // Cancel drops the unconfirmed slider change, and Show brings back 0.3.
        option.OnClick_cancle();
        option.Show();
        Assert.Equal(0.3f, move.value);
        move.value = 0.9f;
        look.value = 0.2f;
        // Confirm applies both sliders and saves them in the "userS" preference string.
        option.OnClick_confirm();
        Assert.Equal(0.9f, s.uiControl.keyboardAndMouse.moveSensitivity);
        Assert.Equal(0.2f, s.uiControl.touch.lookSensitivity);
        Assert.Contains("\"LookSense\":0.2", PlayerPrefs.GetString("userS"));
    }

    [Fact]
    public void FactionIsChosenOnlyOnYes()
    {
        TestScene.New();
        Ui<FactionManager>().factionInfos.AddRange(new[] { new FactionInfo { title = new JLang.LongData("Red", "") }, new FactionInfo { title = new JLang.LongData("Blue", "") } });
        var ui = Ui<UiFaction>();
        var chosen = new List<Faction>();
        ui.Show(chosen.Add);
        // Index 1 picks Blue; No leaves the panel open, while Yes hands Blue to the callback and
        // closes the panel.
        ui.OnClick_selectFaction(1);
        Assert.Equal("Do you want to select Blue", Jui.ins.txt_popup.text);
        Jui.ins.OnClick_no();
        Assert.True(ui.uiRootGo.activeSelf);
        ui.OnClick_selectFaction(1);
        Jui.ins.OnClick_yes();
        Assert.Equal(new[] { Faction.Blue }, chosen);
        Assert.False(ui.uiRootGo.activeSelf);
    }

    [Fact]
    public void HudReadoutsShowTheirValues()
    {
        s = TestScene.New();
        var li = Ui<UiMasteryLi>();
        li.Init(new MasteryInfo { name = new JLang.LongData("Rifleman", ""), description = new JLang.LongData("Aim", "") });
        Assert.Equal("Aim", li.txt_descrition.text);
        Jui.ins.pn_select.SetActive(true);
        // Selecting a mastery closes the select panel.
        li.OnClick_select();
        Assert.False(Jui.ins.pn_select.activeSelf);

        var gold = new GameObject("UiGold");
        var txt = SceneBuilder.Add<Text>("txt", gold.transform);
        // 1234.6 rounds to "1235G"; the object grows past 1.4 times its scale at 0.24 s and is
        // back to 1 by 0.54 s.
        gold.AddComponent<UiGold>().UpdateUI(1234.6f);
        Assert.Equal("1235G", txt.text);
        Engine.Run(0.24f);
        Assert.True(gold.transform.localScale.x > 1.4f);
        Engine.Run(0.3f);
        Assert.Equal(1, gold.transform.localScale.x);

        var chat = Ui<UiChatText>();
        // After six messages only the last four remain.
        for (int i = 1; i < 7; i++) { chat.AddMsg("m" + i); }
        Assert.Equal("m3\nm4\nm5\nm6", Get<Text>(chat, "txt_chat").text);

        txt = new GameObject("fps").AddComponent<Text>();
        txt.gameObject.AddComponent<UiFramePerSecond>();
        // Frames of 1/60 s over 0.55 s read "60.00".
        Engine.Run(0.55f, 1 / 60f);
        Assert.Equal("60.00", txt.text);

        var profile = Ui<UiUserProfile>();
        s.pawn.s.gold = 12.6f;
        // Gold 12.6 shows rounded to 13.
        profile.Toggle(true);
        Assert.Equal("Nick : Player\nLv : 1\nGold : 13\nKills : 0\nDeaths : 0", Get<Text>(profile, "txt_profile").text);
    }

    [Fact]
    public void PlayerInfoTabsAndStatRows()
    {
        s = TestScene.New();
        var info = Ui<UiPlayerInfoManager>();
        Toggle skill = SceneBuilder.Add<Toggle>("tgl_skill"), craft = SceneBuilder.Add<Toggle>("tgl_craft");
        info.toggleAvailables.Add(new UiPlayerInfoManager.ToggleInfo { toggle = skill.gameObject, isAvailable = true });
        info.toggleAvailables.Add(new UiPlayerInfoManager.ToggleInfo { toggle = craft.gameObject });
        // The first frame hides the craft tab, which is not available.
        Engine.Step(0.02f);
        Assert.False(craft.gameObject.activeSelf);
        skill.isOn = true;
        info.OnToggle_tabs(skill);
        info.OnToggle_tabs(craft);
        // Opening player info after skill is toggled on shows the Skill view together with its
        // tab; closing it hides both.
        info.Toggle_playerInfo(true);
        Assert.True(s.uiPlayer.r.root.activeSelf && info.tab.activeSelf);
        Assert.Equal(UiPlayer.Type.Skill, s.uiPlayer.type);
        info.Toggle_playerInfo(false);
        Assert.False(s.uiPlayer.r.root.activeSelf || info.tab.activeSelf);

        var stat = Ui<UiStat>();
        stat.p_uiStatLi = Engine.NewPrefab("uiStatLi");
        foreach (var n in new[] { "txt_stat", "txt_lv", "btn_statUp" }) { SceneBuilder.Add<Text>(n, stat.p_uiStatLi.transform); }
        var stats = new List<StatS> { DemoScene.NewStat(StatType.Power, 12), DemoScene.NewStat(StatType.None, 1) };
        s.pawn.s.skillPoint = 2;
        // With two skill points the line reads "2 point"; with none it is empty.
        stat.SetUiStatListItems(s.pawn, stats);
        Assert.Equal("2 point", Get<Text>(stat, "txt_availableStat").text);
        s.pawn.s.skillPoint = 0;
        stat.SetUiStatListItems(s.pawn, stats);
        Engine.Step(0.02f);
        Assert.Equal("", Get<Text>(stat, "txt_availableStat").text);
        // There is one row per stat; the None row reads "None : 1.0" with level "-" and hides its
        // level-up button.
        var row = stat.uiStatLiRoot.GetChild(1);
        Assert.Equal(2, stat.uiStatLiRoot.childCount);
        Assert.Equal("None : 1.0 -", row.Find("txt_stat").GetComponent<Text>().text + " " + row.Find("txt_lv").GetComponent<Text>().text);
        Assert.False(row.Find("btn_statUp").gameObject.activeSelf);
    }
}
