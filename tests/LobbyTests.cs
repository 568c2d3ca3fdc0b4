/*
 * Tests the lobby screens: per-stage room and player counts in stage select, the waiting room's
 * slots, countdown and forced start, the stage-clear podium and ad, the ad button and inventory
 * banner, and friend status text. Each test begins from TestScene.New or TestScene.Reset, because
 * PhotonNetwork, GameManager.ins, Stage.ins and the AdNetwork counters are static and carry over
 * between tests. The private helpers build a ride prefab, a started waiting room and a stage-clear
 * screen with records. Time passes only through Engine.Step and Engine.Run, so timers and polling
 * advance only when a test calls them.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Stage select, waiting room, stage clear, ads and friends.
public class LobbyTests
{
    /// <summary>
    /// Gives tests a constructor that sets Name, IsOnline and Room directly, so ToString and
    /// IsInRoom can be checked without a server.
    /// </summary>
    class Friend : FriendInfo
    {
        public Friend(string _name, bool _isOnline, string _room) { Name = _name; IsOnline = _isOnline; Room = _room; }
    }

    /// <summary>
    /// Reads a non-public instance field that the runtime type declares; private fields of base
    /// classes are not found. A wrong name makes GetField return null, so GetValue throws
    /// NullReferenceException, and a wrong T throws InvalidCastException.
    /// </summary>
    static T Get<T>(object _o, string _field)
    {
        return (T)_o.GetType().GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_o);
    }

    /// <summary>
    /// The "stage" custom property is what stage select groups rooms by, so a room's players count
    /// toward the stage whose name matches it.
    /// </summary>
    static RoomInfo NewRoom(int _players, string _stage)
    {
        return new RoomInfo("room", _players, new Hashtable { { "stage", _stage } });
    }

    // A ride prefab in Resources, with a name mark as its model.
    static Ride NewRidePrefab()
    {
        // The prefab sits at the same resource path that RideS.path uses in the waiting test, so
        // AddToWaitingList can load it from there.
        var ride = SceneBuilder.Prefab<Ride>("buggy", false, "Rides/buggy");
        ride.gameObject.AddComponent<PhotonView>();
        // This child becomes the ride's uiMarkCtrl; the stage-clear tests set its displayedName
        // and check whether it is hidden.
        SceneBuilder.Add<UiMarkController>("mark", ride.transform);
        return ride;
    }

    // The waiting room after its Start, with one slot per player, each holding a "root".
    static UiWaiting NewWaiting(int _maxPlayerCnt)
    {
        // Stage.ins has to be set before the step below runs Start, because the waiting room
        // creates one slot for each of maxPlayerCnt players.
        Stage.ins.maxPlayerCnt = _maxPlayerCnt;
        Stage.ins.title = new JLang.LongData("Desert", "사막");
        var waiting = SceneBuilder.Add<UiWaiting>("UiWaiting", null, true);
        // The "root" under playerLIP is in place before Start runs, so each slot created there has
        // a root transform to read.
        new GameObject("root").transform.SetParent(Get<GameObject>(waiting, "playerLIP").transform, false);
        Engine.Step(0.02f);
        // The room is joined only after Start has run; leaving it later stops the waiting text
        // from updating.
        PhotonNetwork.SetRoom(new Room("room"));
        return waiting;
    }

    static UiStageClear NewStageClear(out Transform[] _ranks, params int[] _recordOwners)
    {
        // The single bgm source lets tests read the volume that ToggleOn sets, 0.15.
        SceneBuilder.Add<SceneControl>("SceneControl").r.aSources_bgm = new[] { SceneBuilder.Add<AudioSource>("bgm") };
        var clear = SceneBuilder.Add<UiStageClear>("UiStageClear", null, true);
        _ranks = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            _ranks[i] = new GameObject("rank" + i).transform;
            // The podium places stand at x = 10, 11 and 12, so a ride's x shows which place it was
            // moved to.
            _ranks[i].position = new Vector3(10 + i, 1, 0);
            SceneBuilder.Add<Text>("txt_name", _ranks[i]);
            new GameObject("root").transform.SetParent(_ranks[i], false);
        }
        SceneBuilder.Set(clear, "rankingRoots", _ranks);
        // Records are added in finishing order, and each owner id is matched to a ride's
        // pView.ownerId.
        foreach (int owner in _recordOwners)
        {
            GameManager.ins.records.Add(new GameManager.Record { ownerPId = owner });
        }
        return clear;
    }

    static string Name(Transform _rank)
    {
        return _rank.Find("txt_name").GetComponent<Text>().text;
    }

    [Fact]
    public void StageSelectPollsRoomsAndPlayersPerStageEverySecond()
    {
        TestScene.New();
        var select = SceneBuilder.Add<UiStageSelect>("UiStageSelect", null, true);
        var desert = SceneBuilder.Add<Stage>("Desert");
        desert.title = new JLang.LongData("Desert", "사막");
        var forest = SceneBuilder.Add<Stage>("Forest");
        forest.title = new JLang.LongData("Forest", "숲");
        // A room without a stage counts for none.
        PhotonNetwork.SetRoomList(NewRoom(3, "Desert"), NewRoom(2, "Desert"), NewRoom(4, "Forest"), new RoomInfo("lobby", 6));

        select.ToggleOn(new List<Stage> { desert, forest });
        var rows = Object.FindObjectsOfType<UiPortalLi>();
        // Opening stage select turns off local input until the screen is closed.
        Assert.False(UiControl.ins.isUpdateLocalInput);
        Assert.Equal(new[] { "Desert", "Forest" }, System.Array.ConvertAll(rows, x => x.txt_title.text));
        Assert.Equal("Rooms 2 / Players 5", rows[0].txt_cnt.text);
        Assert.Equal("Rooms 1 / Players 4", rows[1].txt_cnt.text);

        PhotonNetwork.SetRoomList(NewRoom(1, "Forest"));
        // After more than one second the poll recounts the new list: Desert drops to 0 and Forest
        // shows 1 room with 1 player.
        Engine.Run(1.1f);
        Assert.Equal("Rooms 0 / Players 0", rows[0].txt_cnt.text);
        Assert.Equal("Rooms 1 / Players 1", rows[1].txt_cnt.text);

        // Choosing a row raises the event with its stage.
        var chosen = new List<Stage>();
        select.e_onStageSelected.AddListener(chosen.Add);
        rows[1].OnClick_select();
        Assert.Equal(new[] { forest }, chosen);

        select.OnClick_close();
        PhotonNetwork.SetRoomList();
        // Once the screen is closed, polling stops. The emptied list is not read, and the old
        // counts stay on screen.
        Engine.Run(2f);
        Assert.True(UiControl.ins.isUpdateLocalInput);
        Assert.Equal("Rooms 1 / Players 1", rows[1].txt_cnt.text);

        // A portal's rows show too.
        var portal = SceneBuilder.Add<Portal>("Portal");
        portal.stages = new List<Stage> { forest };
        // A portal opens with its own stage list, so only one row, Forest, is shown.
        select.ToggleOn(portal);
        Engine.Step(0.02f);
        Assert.Single(Object.FindObjectsOfType<UiPortalLi>());
    }

    [Fact]
    public void WaitingSpawnsRidesAtFreeSlotsAndForceStartPlays()
    {
        var scene = TestScene.New();
        var waiting = NewWaiting(3);
        var roots = Get<Transform[]>(waiting, "roots");
        Assert.Equal(3, roots.Length);
        // Moving slot 2 to x = 4 lets the spawn position show which slot a ride took.
        roots[2].parent.localPosition = new Vector3(4, 0, 0);
        NewRidePrefab();
        var rideS = new RideS { path = "Rides/buggy" };
        // The ammo thing carries quantity 7, which should reach the spawned ride's state.
        rideS.thingSs.Add(DemoScene.NewSiS("ammo", 0.1f, 1000, 7));

        // Entering the waiting room sets the Waiting state and makes the container unavailable.
        waiting.ToggleOn(Stage.ins);
        Assert.Equal(GameManager.State.Waiting, GameManager.ins.state);
        Assert.Equal("Desert", Get<Text>(waiting, "txt_stageTitle").text);
        Assert.False(scene.container.isAvailable);

        // The local pawn holds slot 0.
        waiting.AddToWaitingList(rideS);
        var ride = (Ride)waiting.AddToWaitingList(rideS, true);
        Engine.Step(0.02f);
        Assert.Equal(2, ride.startingIdx);
        Assert.Equal(4, ride.transform.position.x);
        Assert.Equal(7, ActorStatic.GetQuantity(ride.s.thingSs[0]));
        // Past maxPlayerCnt there is no slot.
        Assert.Throws<System.IndexOutOfRangeException>(() => waiting.AddToWaitingList(rideS));

        // A forced start closes the room, moves to Ready, makes the container available again,
        // hides the UI and disables the component.
        waiting.OnClick_forceGameStart();
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.Equal(GameManager.State.Ready, GameManager.ins.state);
        Assert.True(scene.container.isAvailable);
        Assert.False(Get<Transform>(waiting, "uiRoot").gameObject.activeSelf);
        Assert.False(waiting.enabled);
    }

    [Fact]
    public void WaitingMasterCountsDownThenPinsTimerWithStartButton()
    {
        TestScene.New();
        var waiting = NewWaiting(2);
        var text = Get<Text>(waiting, "txt_waitingState");
        var startBtn = Get<GameObject>(waiting, "btnGo_forceStart");
        waiting.waitingTime = 3;
        waiting.ToggleOn(Stage.ins);
        // After 1.1 s the master's timer, which started at 3, has fallen to 2, while the text
        // still shows 3.
        Engine.Run(1.1f);
        Assert.Equal("Waiting opponents... You can start game in 3", text.text);
        Assert.Equal(2, GameManager.ins.photonT);
        Assert.False(startBtn.activeSelf);

        Engine.Run(3.3f);
        // When the countdown ends, the timer is pinned at -1, the start button appears and the
        // component disables itself.
        Assert.Equal(-1, GameManager.ins.photonT);
        Assert.Equal("You are room manager. press start when ready.", text.text);
        Assert.True(startBtn.activeSelf);
        Assert.False(waiting.enabled);
    }

    [Fact]
    public void WaitingOtherClientShowsTheCountdownOrWaitsForTheHost()
    {
        TestScene.New();
        var waiting = NewWaiting(2);
        var text = Get<Text>(waiting, "txt_waitingState");
        // A client that is not the master only shows the timer it receives; it never counts down
        // itself.
        PhotonNetwork.isMasterClient = false;
        waiting.ToggleOn(Stage.ins);
        // The master's timer as it arrives.
        GameManager.ins.pView.RPC("Rpc_syncPhotonT", PhotonTargets.All, 4f);
        Engine.Run(1.1f);
        Assert.Equal("Game start in 4", text.text);
        Assert.Equal(4, GameManager.ins.photonT);

        // A timer of -1 means the host has to press start, and the start button stays hidden on
        // this client.
        GameManager.ins.pView.RPC("Rpc_syncPhotonT", PhotonTargets.All, -1f);
        Engine.Run(1f);
        Assert.Equal("Waiting before a room manager press start button...", text.text);
        Assert.False(Get<GameObject>(waiting, "btnGo_forceStart").activeSelf);

        // Out of the room nothing is shown.
        PhotonNetwork.SetRoom(null);
        // With no room joined, even a positive timer leaves the last text in place.
        GameManager.ins.photonT = 4;
        Engine.Run(1.1f);
        Assert.Equal("Waiting before a room manager press start button...", text.text);
    }

    [Fact]
    public void StageClearPutsTheFirstThreeOnThePodiumAndNextShowsAnAd()
    {
        var scene = TestScene.New();
        var prefab = NewRidePrefab();
        var rides = new List<Ride>();
        for (int i = 0; i < 4; i++)
        {
            var ride = Object.Instantiate(prefab);
            ride.pView.ownerId = 11 + i;
            ride.uiMarkCtrl.displayedName = "P" + i;
            rides.Add(ride);
        }
        // Owners 13, 11 and 14 finish first to third, matching rides P2, P0 and P3. Owner 12 (P1)
        // finishes fourth and gets no place.
        var clear = NewStageClear(out var ranks, 13, 11, 14, 12);

        clear.ToggleOn("Clear", scene.pawn);
        Assert.Equal(0.15f, SceneControl.ins.r.aSources_bgm[0].volume);
        Assert.True(Get<Transform>(clear, "rankPopupRoot").gameObject.activeSelf);
        Assert.Equal("Clear", Get<Text>(clear, "txt_mainMsg").text);
        // The podium is filled only after Update_ and a short run, not by ToggleOn itself.
        clear.Update_();
        Engine.Run(0.3f);
        Assert.Equal(new[] { "P2", "P0", "P3" }, System.Array.ConvertAll(ranks, Name));
        // P0 goes to second place (x 11), P2 to first (x 10) and P3 to third (x 12). P1 stays at
        // 0.
        Assert.Equal(new[] { 11f, 0, 10, 12 }, rides.ConvertAll(x => x.transform.position.x));
        // Rides standing on the podium hide their mark; P1 keeps its mark.
        Assert.False(rides[2].uiMarkCtrl.gameObject.activeSelf);
        Assert.True(rides[1].uiMarkCtrl.gameObject.activeSelf);

        int ads = AdNetwork.fullScreenAdsShown;
        PhotonNetwork.SetRoom(new Room("room"));
        // Next leaves the room, disconnects and shows exactly one full-screen ad.
        clear.OnClick_next();
        Assert.False(PhotonNetwork.connected);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal(ads + 1, AdNetwork.fullScreenAdsShown);
    }

    [Fact]
    public void StageClearFillsOnlyAsManyPlacesAsRecordsAndWaitsForToggleOn()
    {
        TestScene.New();
        var ride = Object.Instantiate(NewRidePrefab());
        ride.pView.ownerId = 11;
        ride.uiMarkCtrl.displayedName = "P0";
        // Owner 99 has left.
        var clear = NewStageClear(out var ranks, 11, 99);
        // Before ToggleOn, Update_ places nobody.
        clear.Update_();
        Assert.Equal("", Name(ranks[0]));

        clear.ToggleOn("Clear", ride);
        clear.Update_();
        Engine.Run(0.3f);
        Assert.Equal(new[] { "P0", "", "" }, System.Array.ConvertAll(ranks, Name));
        // The only matched ride goes to first place, at x = 10.
        Assert.Equal(10, ride.transform.position.x);
    }

    [Fact]
    public void AdButtonShowsFullScreenAdAndInventoryShowsBannerWhenSet()
    {
        var scene = TestScene.New();
        int ads = AdNetwork.fullScreenAdsShown;
        SceneBuilder.Add<AddTest>("AddTest").OnClick_fullScreenAd();
        Assert.Equal(ads + 1, AdNetwork.fullScreenAdsShown);

        // The inventory shows a banner only when App.ins.isShowBannerOnInvenOpen is set. Closing
        // the inventory hides the banner again.
        AdNetwork.isBannerShown = false;
        scene.uiPlayer.ToggleOn(UiPlayer.Type.Invetory, null);
        Assert.False(AdNetwork.isBannerShown);
        scene.uiPlayer.ToggleOff(false);

        App.ins.isShowBannerOnInvenOpen = true;
        scene.uiPlayer.ToggleOn(UiPlayer.Type.Invetory, null);
        Assert.True(AdNetwork.isBannerShown);
        scene.uiPlayer.ToggleOff(false);
        Assert.False(AdNetwork.isBannerShown);
    }

    [Fact]
    public void FriendInfoTellsPlayingOnMasterOrOffline()
    {
        // An online friend with a room is "playing" and one without a room is "on master". An
        // offline friend is "offline" and not in a room, even when a room name is set.
        TestScene.Reset();
        var playing = new Friend("Ann", true, "r1");
        Assert.True(playing.IsInRoom);
        Assert.Equal("Ann\t is: playing", playing.ToString());
        Assert.Equal("Bob\t is: on master", new Friend("Bob", true, null).ToString());
        var offline = new Friend("Cy", false, "r1");
        Assert.False(offline.IsInRoom);
        Assert.Equal("Cy\t is: offline", offline.ToString());
    }
}
