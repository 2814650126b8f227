/*
 * Multiplayer tests run this client through PhotonNetwork while PhotonServer acts for the other
 * players. PhotonServer joins and leaves rooms, sends RPCs to view ids, instantiates cars,
 * delivers their synced state, loads levels for the master and records sent RPCs in
 * PhotonServer.sent. JoinedLobby starts from a connected lobby and NetworkRace from a race whose
 * countdown has ended; the tests then advance frames and check panels, static flags on
 * NetworkManager and Lobby2ManagerScript, PlayerPrefs and Engine.errors. Those statics and
 * PlayerPrefs outlive scene loads, so each setup writes them before the level that reads them
 * loads. Engine.Run with a condition stops as soon as the condition holds, at most after the given
 * seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Multiplayer jobs J26–J36 on the Photon stand-in; the host plays the other players.</summary>
public class MultiplayerTests : TestBase
{
    /// <summary>
    /// Length of one 60 Hz frame, the unit of Step.
    /// </summary>
    const float Frame = 1f / 60f;

    static void Step() => Engine.Step(Frame);

    /// <summary>The lobby scene, run until its Start connected and joined the lobby.</summary>
    static LobbyScene JoinedLobby()
    {
        // Loading "Lobby" first names the current level, which J32 checks stays "Lobby" for a
        // joiner until the master loads the track.
        Application.LoadLevel("Lobby");
        var s = LobbyScene.Build();
        // Runs up to one second of frames, stopping at the first frame inside the lobby.
        Engine.Run(1, Frame, () => PhotonNetwork.insideLobby);
        return s;
    }

    /// <summary>
    /// View id of the lobby manager's scene PhotonView; the other players address lobby RPCs such
    /// as IncrementSpawnPoint and IncreaseLoadingTime to it.
    /// </summary>
    static int Lobby => LobbyScene.ViewID;

    /// <summary>
    /// Set by NetworkRace: the built race, the rival player and the two cars, own being this
    /// client's car and other the rival's.
    /// </summary>
    RaceScene race;
    PhotonPlayer rival;
    GameObject own, other;

    /// <summary>
    /// Other players address a car's RPCs by this id.
    /// </summary>
    static int Id(GameObject car) => car.GetComponent<PhotonView>().viewID;

    /// <summary>JungleScene as the lobby leaves it: this client in a room with a rival, in the given
    /// slot (as Player2 the track stays clear: only Player1 sends obstacles); the rival's car at the
    /// other spawn point, its state and EnablePlayer sent; run until the runners start after "Go".</summary>
    void NetworkRace(string slot = "Player1")
    {
        Engine.RegisterScene("JungleScene", () => race = RaceScene.Build());
        // Connects and creates the room directly; the step lets the creation complete before the
        // rival joins it.
        PhotonNetwork.ConnectUsingSettings("v0.0.1");
        PhotonNetwork.CreateRoom("Jungle_Fast");
        Step();
        rival = PhotonServer.Join("Jungle_Fast", "Rival");
        // Writes the statics the lobby would leave behind; the race reads them when it loads, and
        // as Player2 spawn point 1 is marked taken so the own car gets point 2.
        MultiPlayerSceneFlag.multiPlayerFlag = true;
        NetworkManager.PlayerNameGivenAtLobby = slot;
        NetworkManager.SpawnPoint1_Occupied = slot != "Player1";
        Application.LoadLevel("JungleScene");
        // The first step loads the scene, the second spawns the own car, found by the
        // "(Clone)Meeeee" name it gets.
        Step(); Step();
        own = GameObject.Find(RaceScene.PlayerPrefabName + "(Clone)Meeeee");
        // The rival uses the spawn point this client does not: index 1 when this client is
        // Player1, otherwise 0.
        var point = race.SpawnPoints[slot == "Player1" ? 1 : 0].position;
        other = PhotonServer.Instantiate(rival, RaceScene.PlayerPrefabName, point, Quaternion.identity);
        // A received z is turned into a target 23 further on (77 gives 100 in the car test), so
        // sending z - 23 leaves the rival's target at its own spawn point.
        PhotonServer.Deliver(other.GetComponent<PhotonView>(), point.x, point.z - 23);
        PhotonServer.RPC(rival, Id(other), slot == "Player1" ? "EnablePlayer2" : "EnablePlayer1", PhotonTargets.AllBufferedViaServer);
        // Allows up to 6 s for the countdown, stopping once NetworkManager.startRunning is set.
        Engine.Run(6, Frame, () => NetworkManager.startRunning);
    }

    /// <summary>F: the lobby lists the server's rooms now.</summary>
    static void Refresh()
    {
        Engine.Press(KeyCode.F);
        // One frame after F is enough for the rows to show the server's rooms.
        Step();
    }

    [Fact]
    public void J26_LobbyConnection_FailsWhileUnreachable_ConnectsAsGuest_FailsOnDisconnect()
    {
        // The server is unreachable before the first frame: Start shows the connecting panel, and
        // the next frame replaces it with the failure panel.
        PhotonServer.reachable = false;
        var s = LobbyScene.Build();
        var l = s.lobby;
        Step();
        Assert.True(l.ConnectingPanel.activeSelf);
        Step();
        Assert.True(l.ConnectionFailedPanel.activeSelf);
        Assert.False(l.ConnectingPanel.activeSelf);

        PhotonServer.reachable = true;
        // The connect button stores a guest name, "Guest" plus a number from 1 to 89, under
        // MainMenuName and shows the connecting panel again.
        l.ClickConnectButton();
        int guest = int.Parse(PlayerPrefs.GetString("MainMenuName").Substring("Guest".Length));
        Assert.InRange(guest, 1, 89);
        Assert.True(l.ConnectingPanel.activeSelf);
        Assert.False(l.ConnectionFailedPanel.activeSelf);
        // Two frames reach the lobby, which also switches on the multiplayer flag.
        Step(); Step();
        Assert.True(l.LobbyPanel.activeSelf);
        Assert.False(l.ConnectingPanel.activeSelf);
        Assert.True(MultiPlayerSceneFlag.multiPlayerFlag);
        // A second click inside the lobby leaves the lobby panel showing and the connecting panel
        // hidden.
        l.ClickConnectButton(); // already in the lobby
        Step(); Step();
        Assert.True(l.LobbyPanel.activeSelf);
        Assert.False(l.ConnectingPanel.activeSelf);

        // Losing the server while in the lobby shows the failure panel on the next frame, without
        // logging any error.
        PhotonServer.reachable = false;
        Step();
        Assert.True(l.ConnectionFailedPanel.activeSelf);
        Assert.False(l.LobbyPanel.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J27_RoomList_OneRowPerRoom_RebuiltOnF()
    {
        var s = JoinedLobby();
        PhotonServer.Join("Jungle_A", "Ann");
        PhotonServer.Join("Winter_B", "Bob");
        PhotonServer.Join("Winter_B", "Cid");
        // rooms[1] is Winter_B, the second room created; closing it makes its row read "Race In
        // Progress" while its 2/4 count stays.
        PhotonServer.rooms[1].open = false;
        // Without F the rows appear within 2.1 s; each row reads a 1-based number, the name,
        // players out of 4 and the status.
        Engine.Run(2.1f);
        Assert.Equal(new[] { "1 Jungle_A 1/4 Open", "2 Winter_B 2/4 Race In Progress" },
            s.Rows.Select(r => r.Number.text + " " + r.Name.text + " " + r.Players.text + " " + r.Status.text));

        PhotonServer.Join("City_C", "Dan");
        // After F the list is rebuilt in server order, with the new room as the third row,
        // numbered 3.
        Engine.Press(KeyCode.F);
        Step();
        Assert.Equal(new[] { "Jungle_A", "Winter_B", "City_C" }, s.Rows.Select(r => r.Name.text));
        Assert.Equal("3", s.Rows[2].Number.text);
    }

    [Fact]
    public void J28_CreateRoom_TakenNameFails_ReturnThenEmptyFieldMakesWinterRoom()
    {
        var s = JoinedLobby();
        var l = s.lobby;
        PhotonServer.Join("Winter_Fast", "Ann");
        // Dropdown entry 1 selects the winter track, so the typed name is prefixed with "Winter_".
        l.dropDownMenu.value = 1;
        l.CreateRoomLobbyButton();
        Assert.True(l.CreateRoomPanel.activeSelf);
        Assert.False(l.LobbyPanel.activeSelf);
        l.RoomNameField.text = "Fast";
        // "Fast" becomes Winter_Fast, which Ann already holds, so after the loading panel the
        // failure panel shows and no room is entered.
        l.CreateRoomPanelButton();
        Assert.True(l.CreateRoomNameLoadingPanel.activeSelf);
        Step();
        Assert.True(l.CreateRoomFailedPanel.activeSelf);
        Assert.False(l.CreateRoomNameLoadingPanel.activeSelf);
        Assert.Null(PhotonNetwork.room);

        l.CreateRoomFailedReturnButton();
        Assert.True(l.LobbyPanel.activeSelf);
        Assert.False(l.CreateRoomFailedPanel.activeSelf);
        // An empty field makes a random name, "Winter_R" plus 1 to 89, for a four-player room that
        // the room list includes.
        l.RoomNameField.text = "";
        l.CreateRoomPanelButton();
        Step();
        var room = PhotonNetwork.room;
        Assert.StartsWith("Winter_R", room.name);
        Assert.InRange(int.Parse(room.name.Substring("Winter_R".Length)), 1, 89);
        Assert.Equal(4, room.maxPlayers);
        Assert.Contains(room, PhotonNetwork.GetRoomList());
    }

    [Fact]
    public void J29_JoinFromList_OpenRoomJoins_FullAndRunningRoomsShowTheirPanelForOneSecond()
    {
        var s = JoinedLobby();
        var l = s.lobby;
        // Jungle_A has 2 players, City_Full has 4 and Winter_Run (rooms[2]) is closed, giving rows
        // 0, 1 and 2 after Refresh.
        PhotonServer.Join("Jungle_A", "Ann");
        PhotonServer.Join("Jungle_A", "Bob");
        foreach (var name in new[] { "Ann", "Bob", "Cid", "Dan" }) PhotonServer.Join("City_Full", name);
        PhotonServer.Join("Winter_Run", "Eve");
        PhotonServer.rooms[2].open = false;
        Refresh();
        var rows = s.Rows;
        Assert.Equal("2/4", rows[0].Players.text);

        // The full-room panel shows for about one second: on at 0.5 s, off by 1.1 s.
        rows[1].JoinRoomClick();
        Engine.Run(0.5f);
        Assert.True(l.RoomIsFullPanel.activeSelf);
        Engine.Run(0.6f);
        Assert.False(l.RoomIsFullPanel.activeSelf);

        // A closed room shows the in-progress panel for the same time and leaves this client
        // outside any room.
        rows[2].JoinRoomClick();
        Engine.Run(0.5f);
        Assert.True(l.GameInProgressPanel.activeSelf);
        Engine.Run(0.6f);
        Assert.False(l.GameInProgressPanel.activeSelf);
        Assert.Null(PhotonNetwork.room);

        // With the static RoomFilledFlag set, even the open 2/4 room is refused with the full-room
        // panel.
        Lobby2ManagerScript.RoomFilledFlag = true;
        rows[0].JoinRoomClick();
        Step(); Step();
        Assert.Null(PhotonNetwork.room);
        Assert.True(l.RoomIsFullPanel.activeSelf);

        // Once the flag is cleared, the join succeeds as the third player and the room name is
        // kept in NetworkManager.CurrentlyJoinedRoomName.
        Lobby2ManagerScript.RoomFilledFlag = false;
        rows[0].JoinRoomClick();
        Step();
        Assert.Equal("Jungle_A", PhotonNetwork.room.name);
        Assert.Equal(3, PhotonNetwork.room.playerCount);
        Assert.Equal("Jungle_A", NetworkManager.CurrentlyJoinedRoomName);
    }

    [Fact]
    public void J30_SlotAndWait_FourthJoinerTakesSlot4AfterThreeEarlierJoiners_NotCountingOneWhoLeft()
    {
        var s = JoinedLobby();
        // Each joiner sends a buffered IncrementSpawnPoint to the lobby view, as players entering
        // a room do.
        var joiners = new[] { "Ann", "Bob", "Dan", "Cid" }.Select(name => PhotonServer.Join("Jungle_A", name)).ToArray();
        foreach (var joiner in joiners)
            PhotonServer.RPC(joiner, Lobby, "IncrementSpawnPoint", PhotonTargets.AllBufferedViaServer);
        PhotonServer.Leave(joiners[2]); // Dan, who is no longer counted
        Refresh();
        s.Rows[0].JoinRoomClick();
        // Joining a room that already has players shows the loading panel with 30 s, and the three
        // replayed increments leave SpawnPoint at 4.
        Step();
        Assert.True(s.loading.gameObject.activeSelf);
        Assert.Equal(30, s.loading.LoadingTime);
        Assert.Equal(4, Lobby2ManagerScript.SpawnPoint);

        // After 3.1 s the client takes slot 4: spawn points 1 to 3 are marked taken, 4 is free,
        // the room counts as filled, SpawnPoint rises to 5 and the timer reads 30 - 3 = 27.
        Engine.Run(3.1f);
        Assert.Equal("Player4", NetworkManager.PlayerNameGivenAtLobby);
        Assert.True(NetworkManager.SpawnPoint1_Occupied && NetworkManager.SpawnPoint2_Occupied && NetworkManager.SpawnPoint3_Occupied);
        Assert.False(NetworkManager.SpawnPoint4_Occupied);
        Assert.True(Lobby2ManagerScript.RoomFilledFlag);
        Assert.Equal(5, Lobby2ManagerScript.SpawnPoint);
        Assert.Equal("27", s.loading.Timer.text);
    }

    [Fact]
    public void J30_SlotAndWait_AloneAtZeroShowsNoOneJoined_ALateJoinerSetsThirty()
    {
        NetworkManager.SpawnPoint1_Occupied = true; // as an earlier session in slot 2 left it
        var s = JoinedLobby();
        // Creating a room alone starts a 60 s loading time.
        s.lobby.CreateRoomPanelButton();
        Step();
        Assert.Equal(60, s.loading.LoadingTime);
        // Taking slot 1 clears the stale SpawnPoint1_Occupied flag.
        Engine.Run(3.1f);
        Assert.Equal("Player1", NetworkManager.PlayerNameGivenAtLobby);
        Assert.False(NetworkManager.SpawnPoint1_Occupied);
        // By 60.6 s in total the timer has run out with no one else in the room: the no-one-joined
        // panel replaces the lobby, the room stays open and no LoadMultiPlayerLevel RPC is sent.
        Engine.Run(57.5f);
        Assert.True(s.lobby.NoOneHasJoinedPanel.activeSelf);
        Assert.False(s.lobby.LobbyPanel.activeSelf);
        Assert.True(PhotonNetwork.room.open);
        Assert.DoesNotContain(PhotonServer.sent, r => r.method == "LoadMultiPlayerLevel");

        // A late joiner's IncreaseLoadingTime sets the loading time to 30 on the next frame, with
        // no errors logged.
        PhotonServer.RPC(PhotonServer.Join(PhotonNetwork.room.name, "Ann"), Lobby, "IncreaseLoadingTime", PhotonTargets.All);
        Step();
        Assert.Equal(30, s.loading.LoadingTime);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J31_LeavingTheLobby_MainMenuButtonAndSinglePlayerModeDisconnect_EscapeKeepsTheFlag()
    {
        var l = JoinedLobby().lobby;
        // The main-menu button disconnects, clears the multiplayer flag and loads MainMenu at
        // once.
        l.MainMenuButtonClick();
        Assert.False(PhotonNetwork.connected);
        Assert.False(MultiPlayerSceneFlag.multiPlayerFlag);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Step();

        l = JoinedLobby().lobby;
        // SinglePlayerMode is invoked by name; it clears the flag and shows the no-one-joined
        // panel, and only after about a second disconnects and loads MainMenu.
        Engine.Call(l, "SinglePlayerMode");
        Assert.False(MultiPlayerSceneFlag.multiPlayerFlag);
        Assert.True(l.NoOneHasJoinedPanel.activeSelf);
        Engine.Run(1.1f);
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        JoinedLobby();
        // Escape also loads MainMenu but, unlike the two paths above, leaves the multiplayer flag
        // set.
        Engine.Press(KeyCode.Escape);
        Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(MultiPlayerSceneFlag.multiPlayerFlag);
    }

    [Fact]
    public void J32_RaceStart_WholeWayFromLobbyToGo()
    {
        RaceScene race = null;
        Engine.RegisterScene("JungleScene", () => race = RaceScene.Build());
        var l = JoinedLobby().lobby;
        // With the dropdown left at its default the track is Jungle, so "Fast" gives Jungle_Fast.
        l.CreateRoomLobbyButton();
        l.RoomNameField.text = "Fast";
        l.CreateRoomPanelButton();
        Step();
        Assert.Equal("Jungle_Fast", PhotonNetwork.room.name);
        var rival = PhotonServer.Join("Jungle_Fast", "Rival");
        // The rival's IncreaseLoadingTime cuts the master's loading time to 30 s.
        PhotonServer.RPC(rival, Lobby, "IncreaseLoadingTime", PhotonTargets.All);
        Step();
        Assert.Equal(30, l.LP.LoadingTime);

        // Waits up to 40 s for JungleScene to be built; it happens 30 to 30.2 s in, when the 30 s
        // timer runs out, and the room is closed by then.
        Engine.Run(40, Frame, () => race != null);
        Assert.InRange(Time.time, 30f, 30.2f);
        Assert.False(PhotonNetwork.room.open);
        // Two frames later the own car stands at spawn point 1, (0, 0), the game runs at time
        // scale 0.001 and the label reads "Setting Up the Game" before the rival's car exists.
        Step(); Step();
        var own = GameObject.Find(RaceScene.PlayerPrefabName + "(Clone)Meeeee");
        Assert.Equal((0f, 0f), (own.transform.position.x, own.transform.position.z));
        Assert.True(NetworkManager.Player1Joined);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal("Setting Up the Game", race.NetworkManager.RaceTime.text);

        // The rival's car at spawn point 2, enabled by EnablePlayer2, lets the countdown start.
        var other = PhotonServer.Instantiate(rival, RaceScene.PlayerPrefabName, race.SpawnPoints[1].position, Quaternion.identity);
        PhotonServer.RPC(rival, other.GetComponent<PhotonView>().viewID, "EnablePlayer2", PhotonTargets.AllBufferedViaServer);
        var shown = new System.Collections.Generic.List<(float time, string text)>();
        // Over five seconds of frames, records the time of each change of the countdown label.
        for (int i = 0; i < 5 * 60; i++)
        {
            Step();
            if (shown.Count == 0 || shown.Last().text != race.NetworkManager.RaceTime.text) shown.Add((Time.time, race.NetworkManager.RaceTime.text));
        }
        Assert.Equal(new[] { "Setting Up the Game", "3", "2", "1", "0", "Go" }, shown.Select(x => x.text));
        // Starting at 2 skips the gap from the setup text to "3", which is not timed; each later
        // change comes about one second after the one before.
        for (int i = 2; i < shown.Count; i++) Assert.InRange(shown[i].time - shown[i - 1].time, 0.98f, 1.02f);
        // After "Go" the time scale is back to 1 and the own PlayerController is enabled.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(own.GetComponent<PlayerController>().enabled);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J32_RaceStart_AJoinerTakesSlot2AndFollowsTheMasterIntoItsTrack()
    {
        RaceScene race = null;
        Engine.RegisterScene("WinterScene", () => race = RaceScene.Build());
        var s = JoinedLobby();
        // The master is already in Winter_Fast with its increment sent, so joining its row gives
        // this client slot 2.
        var master = PhotonServer.Join("Winter_Fast", "Master");
        PhotonServer.RPC(master, Lobby, "IncrementSpawnPoint", PhotonTargets.AllBufferedViaServer);
        Refresh();
        s.Rows[0].JoinRoomClick();
        Engine.Run(3.1f);
        Assert.Equal("Player2", NetworkManager.PlayerNameGivenAtLobby);
        // Runs until the joiner's own loading timer reaches zero; the room closes, but the joiner
        // stays in Lobby.
        Engine.Run(30, Frame, () => s.loading.LoadingTime <= 0);
        Step();
        Assert.False(PhotonNetwork.room.open);
        Assert.Equal("Lobby", Application.loadedLevelName); // only the master loads the track

        // The master's level load brings this client into WinterScene on the next frame.
        PhotonServer.LoadLevel(master, "WinterScene");
        Step();
        Assert.Equal("WinterScene", Application.loadedLevelName);
        Step();
        var own = GameObject.Find(RaceScene.PlayerPrefabName + "(Clone)Meeeee");
        Assert.Equal((-15f, 0f), (own.transform.position.x, own.transform.position.z)); // spawn point 2
        // The master's car at spawn point 1 with EnablePlayer1 fills both slots; the countdown
        // then reaches "Go" within 5 s.
        var car = PhotonServer.Instantiate(master, RaceScene.PlayerPrefabName, race.SpawnPoints[0].position, Quaternion.identity);
        PhotonServer.RPC(master, Id(car), "EnablePlayer1", PhotonTargets.AllBufferedViaServer);
        Engine.Run(5, Frame, () => race.NetworkManager.RaceTime.text == "Go");
        Assert.Equal("Go", race.NetworkManager.RaceTime.text);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J32_CarsOnTheTrack_ModelOnOwnCarOnly_RemoteCarEasesTowardReceivedState()
    {
        // Cowboy is saved before the race, so the own car has a choice to show.
        PlayerPrefs.SetString("SelectedCharacter", "Cowboy");
        NetworkRace();
        var models = own.GetComponent<MultiPlayerCharacterEnabler>();
        Assert.True(models.Player_Cowboy.activeSelf);
        Assert.False(models.Player_Ninja.activeSelf);
        // No object named after a character is active anywhere under the rival's car, so character
        // models show on the own car only.
        Assert.DoesNotContain(other.GetComponentsInChildren<Transform>(true), t => RaceScene.CharacterNames.Contains(t.name) && t.gameObject.activeSelf);
        // Only the own car's camera target is active.
        Assert.Equal("TargetCamera", own.GetComponent<PlayerEnablerGrassLand>().CameraTarget.name);
        Assert.True(own.GetComponent<PlayerEnablerGrassLand>().CameraTarget.activeSelf);

        // The rival's car gets a name ending in NetworkPlayer and has gravity off.
        Assert.EndsWith("NetworkPlayer", other.name);
        Assert.False(other.GetComponent<Rigidbody>().useGravity);
        Assert.False(other.GetComponent<PlayerEnablerGrassLand>().CameraTarget.activeSelf);
        float z0 = other.transform.position.z;
        // A delivered z of 77 gives a target of 100; one frame moves z by (100 - z0) * Frame * 5,
        // for example 8.333 from z0 = 0.
        PhotonServer.Deliver(other.GetComponent<PhotonView>(), -15f, 77f);
        Step();
        Assert.Equal(z0 + (100 - z0) * Frame * 5, other.transform.position.z, 3);
        // After three more seconds the car has settled at x -15 and z 100.
        Engine.Run(3);
        Assert.Equal(-15f, other.transform.position.x, 2);
        Assert.Equal(100f, other.transform.position.z, 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J33_MultiplayerObstacles_Player1PlacesOnePerRow_OthersSendNone()
    {
        NetworkRace();
        Step(); Step();
        // Each GenerateSingleObstacle RPC carries x, the integer z and a zero-based prefab index.
        var rows = PhotonServer.sent.Where(r => r.method == "GenerateSingleObstacle").Select(r => r.args).ToList();
        var z = rows.Select(r => (int)r[1]).ToList();
        Assert.Equal(10, z[0]);
        // Rows start at z 10, are 20 to 39 apart and end within 39 of 600; x is one of five lanes
        // from -30 to 30.
        for (int i = 1; i < z.Count; i++) Assert.InRange(z[i] - z[i - 1], 20, 39);
        Assert.InRange(z.Last(), 600 - 39, 600);
        Assert.All(rows, r => Assert.Contains((float)r[0], new[] { -30f, -15f, 0f, 15f, 30f }));
        var placed = Engine.SceneObjects.Where(o => o.name.StartsWith("Obstacle") && o.name.EndsWith("(Clone)")).ToList();
        // Every row sent is placed locally too, in the same order, at y 0 and named Obstacle plus
        // the index + 1 with "(Clone)".
        Assert.Equal(rows.Select(r => ((float)r[0], 0f, (float)(int)r[1], "Obstacle" + ((int)r[2] + 1) + "(Clone)")),
            placed.Select(o => (o.transform.position.x, o.transform.position.y, o.transform.position.z, o.name)));

        // Reset clears the scene so the race can run again as Player2, who starts at x -15 and
        // sends no obstacles.
        Engine.Reset();
        NetworkRace("Player2");
        Step(); Step();
        Assert.Equal(-15f, own.transform.position.x);
        Assert.DoesNotContain(PhotonServer.sent, r => r.method == "GenerateSingleObstacle");
    }

    [Fact]
    public void J34_MultiplayerActions_KeysAndPowerUpsRunOnTheirOwnCar()
    {
        // One booster in stock, so the booster button has something to use.
        PlayerPrefs.SetInt("TotalBoosters", 1);
        NetworkRace("Player2");
        var pc = own.GetComponent<PlayerController>();
        var otherPc = other.GetComponent<PlayerController>();
        Step();
        // The taps act on the own car only; the rival's car gets the booster only through its own
        // SpeedBooster RPC naming its view id.
        Engine.Tap(race.SpeedBoosterButton);
        Engine.Tap(race.AttackButton);
        Step();
        Assert.True(pc.SpeedBoosterFlag);
        Assert.True(own.GetComponent<Attack>().ShurikenContainer.activeSelf);
        Assert.False(otherPc.SpeedBoosterFlag);
        Assert.False(other.GetComponent<Attack>().ShurikenContainer.activeSelf);
        PhotonServer.RPC(rival, Id(other), "SpeedBooster", PhotonTargets.AllBufferedViaServer, Id(other));
        Step();
        Assert.True(otherPc.SpeedBoosterFlag);

        // D sends TriggerRightTurnFunction to the other clients, buffered, from this player with
        // the own car's id.
        Engine.Press(KeyCode.D);
        Step();
        Assert.Contains(PhotonServer.sent, r => r.method == "TriggerRightTurnFunction" && r.target == PhotonTargets.OthersBuffered
            && r.sender == PhotonNetwork.player && (int)r.args[0] == Id(own));
        // After a second the own car has moved one lane right, from -15 to 0, which is lane 3 of
        // lanes 1 to 5, so lane n sits at x = 15 * (n - 3). The rival's car stays at 0 and no turn
        // is sent for it.
        Engine.Run(1);
        Assert.Equal((0f, 3), (own.transform.position.x, pc.CurrentLane));
        Assert.Equal(0f, other.transform.position.x, 2);
        Assert.DoesNotContain(PhotonServer.sent, r => r.method == "TriggerRightTurnFunction" && (int)r.args[0] == Id(other));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J34_MultiplayerActions_TheOwnCarAttacksAgainOnceAJumpOrSlideHasEnded()
    {
        NetworkRace("Player2");
        var shuriken = own.GetComponent<Attack>().ShurikenContainer;
        // W and S start a jump and a slide; a second later each must allow an attack again.
        foreach (var key in new[] { KeyCode.W, KeyCode.S })
        {
            Engine.Press(key);
            Engine.Run(1);
            Engine.Tap(race.AttackButton);
            Step();
            Assert.True(shuriken.activeSelf, "attack after " + key);
            Engine.Run(3.5f); // past the projectile and the cooldown
        }
    }

    [Fact]
    public void J34_MultiplayerActions_TimerSlowsOtherClientsOnly_FrogFormByRpc()
    {
        NetworkRace("Player2");
        var pc = own.GetComponent<PlayerController>();
        var gc = race.GameController;
        Step();
        // The timer power-up sends AttackTimerFlagExecute naming this client's slot and does not
        // slow this client's own GameController.
        pc.TimerPowerUpFunction();
        Step(); Step();
        Assert.Contains(PhotonServer.sent, r => r.method == "AttackTimerFlagExecute" && (string)r.args[0] == "Player2");
        Assert.False(gc.AttackTimerFlag);
        // The same RPC from the rival, naming Player1, slows this client for
        // AttackTimerEffectDuration: still on 0.1 s before its end, off 0.1 s after.
        PhotonServer.RPC(rival, Id(gc.gameObject), "AttackTimerFlagExecute", PhotonTargets.AllBufferedViaServer, "Player1");
        Step();
        Assert.True(gc.AttackTimerFlag);
        Engine.Run(gc.AttackTimerEffectDuration - 0.1f);
        Assert.True(gc.AttackTimerFlag);
        Engine.Run(0.2f);
        Assert.False(gc.AttackTimerFlag);

        // TurnOnFrog for the own car swaps its bodies for the frog body; 2.1 s later, just past
        // the 2f passed, this client sends TurnOffFrog itself and restores the bodies.
        PhotonServer.RPC(rival, Id(own), "TurnOnFrog", PhotonTargets.AllBufferedViaServer, Id(own), 2, 2f);
        Step();
        Assert.True(pc.FrogFlag && pc.FrogBody.activeSelf && !pc.BodiesCollection.activeSelf);
        Engine.Run(2.1f);
        Assert.Contains(PhotonServer.sent, r => r.method == "TurnOffFrog" && r.sender == PhotonNetwork.player);
        Assert.True(!pc.FrogFlag && !pc.FrogBody.activeSelf && pc.BodiesCollection.activeSelf);
    }

    [Fact]
    public void J35_MultiplayerFinish_CountsEarlierFinishersOnOtherClients_TellsTheOthers_FourthIsNoWin()
    {
        NetworkRace();
        var finish = race.FinishLine;
        // The rival's finish arrives as IncrementcurrentPlayersReached; the rival's car crossing
        // the line afterwards does not add to the count again.
        PhotonServer.RPC(rival, Id(finish.gameObject), "IncrementcurrentPlayersReached", PhotonTargets.OthersBuffered);
        Step();
        other.transform.position = finish.transform.position;
        Engine.Step(0.02f);
        Assert.Equal(1, finish.currentPlayersReached);

        // The own car finishes second: "Position :2", a 200-diamond reward that also counts as a
        // race won, and its own increment sent to the others.
        own.transform.position = finish.transform.position;
        Engine.Step(0.02f);
        Assert.Equal("Position :2", finish.playerPositionText.text);
        Assert.Equal(200, finish.Reward);
        Assert.Equal(200, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalRacesWon"));
        Assert.Contains(PhotonServer.sent, r => r.method == "IncrementcurrentPlayersReached" && r.sender == PhotonNetwork.player && r.target == PhotonTargets.OthersBuffered);
        Assert.True(race.GameController.RaceFinishedPanel.activeSelf);

        // Reset keeps PlayerPrefs, so this second race adds to the 200 diamonds and the one win
        // already stored.
        Engine.Reset();
        NetworkRace();
        // Three earlier finishers make this client fourth: 75 diamonds and no win, but TotalRaces
        // rises to 2.
        for (int i = 0; i < 3; i++) PhotonServer.RPC(rival, Id(race.FinishLine.gameObject), "IncrementcurrentPlayersReached", PhotonTargets.OthersBuffered);
        Step();
        own.transform.position = race.FinishLine.transform.position;
        Engine.Step(0.02f);
        Assert.Equal("Position :4", race.FinishLine.playerPositionText.text);
        Assert.Equal(200 + 75, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalRacesWon"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalRaces"));
    }

    [Fact]
    public void J36_ConnectionLostInRace_ShowsThePanel_ButtonLoadsMainMenu()
    {
        NetworkRace();
        Assert.False(race.NetworkManager.ConnectionFailedPanel.activeSelf);
        // Losing the server mid-race shows the race's connection-failed panel on the next frame;
        // its button loads MainMenu.
        PhotonServer.reachable = false;
        Step();
        Assert.True(race.NetworkManager.ConnectionFailedPanel.activeSelf);
        race.NetworkManager.ConnectionFailedPanelButtonClick();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
