using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Multiplayer jobs J26–J36 on the Photon stand-in; the host plays the other players.</summary>
public class MultiplayerTests : TestBase
{
    const float Frame = 1f / 60f;

    static void Step() => Engine.Step(Frame);

    /// <summary>The lobby scene, run until its Start connected and joined the lobby.</summary>
    static LobbyScene JoinedLobby()
    {
        Application.LoadLevel("Lobby");
        var s = LobbyScene.Build();
        Engine.Run(1, Frame, () => PhotonNetwork.insideLobby);
        return s;
    }

    static int Lobby => LobbyScene.ViewID;

    /// <summary>F: the lobby lists the server's rooms now.</summary>
    static void Refresh()
    {
        Engine.Press(KeyCode.F);
        Step();
    }

    [Fact]
    public void J26_LobbyConnection_FailsWhileUnreachable_ConnectsAsGuest_FailsOnDisconnect()
    {
        PhotonServer.reachable = false;
        var s = LobbyScene.Build();
        var l = s.lobby;
        Step();
        Assert.True(l.ConnectingPanel.activeSelf);
        Step();
        Assert.True(l.ConnectionFailedPanel.activeSelf);
        Assert.False(l.ConnectingPanel.activeSelf);

        PhotonServer.reachable = true;
        l.ClickConnectButton();
        int guest = int.Parse(PlayerPrefs.GetString("MainMenuName").Substring("Guest".Length));
        Assert.InRange(guest, 1, 89);
        Assert.True(l.ConnectingPanel.activeSelf);
        Assert.False(l.ConnectionFailedPanel.activeSelf);
        Step(); Step();
        Assert.True(l.LobbyPanel.activeSelf);
        Assert.False(l.ConnectingPanel.activeSelf);
        Assert.True(MultiPlayerSceneFlag.multiPlayerFlag);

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
        PhotonServer.rooms[1].open = false;
        Engine.Run(2.1f);
        Assert.Equal(new[] { "1 Jungle_A 1/4 Open", "2 Winter_B 2/4 Race In Progress" },
            s.Rows.Select(r => r.Number.text + " " + r.Name.text + " " + r.Players.text + " " + r.Status.text));

        PhotonServer.Join("City_C", "Dan");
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
        l.dropDownMenu.value = 1;
        l.CreateRoomLobbyButton();
        Assert.True(l.CreateRoomPanel.activeSelf);
        Assert.False(l.LobbyPanel.activeSelf);
        l.RoomNameField.text = "Fast";
        l.CreateRoomPanelButton();
        Assert.True(l.CreateRoomNameLoadingPanel.activeSelf);
        Step();
        Assert.True(l.CreateRoomFailedPanel.activeSelf);
        Assert.False(l.CreateRoomNameLoadingPanel.activeSelf);
        Assert.Null(PhotonNetwork.room);

        l.CreateRoomFailedReturnButton();
        Assert.True(l.LobbyPanel.activeSelf);
        Assert.False(l.CreateRoomFailedPanel.activeSelf);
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
        PhotonServer.Join("Jungle_A", "Ann");
        PhotonServer.Join("Jungle_A", "Bob");
        foreach (var name in new[] { "Ann", "Bob", "Cid", "Dan" }) PhotonServer.Join("City_Full", name);
        PhotonServer.Join("Winter_Run", "Eve");
        PhotonServer.rooms[2].open = false;
        Refresh();
        var rows = s.Rows;
        Assert.Equal("2/4", rows[0].Players.text);

        rows[1].JoinRoomClick();
        Engine.Run(0.5f);
        Assert.True(l.RoomIsFullPanel.activeSelf);
        Engine.Run(0.6f);
        Assert.False(l.RoomIsFullPanel.activeSelf);

        rows[2].JoinRoomClick();
        Engine.Run(0.5f);
        Assert.True(l.GameInProgressPanel.activeSelf);
        Engine.Run(0.6f);
        Assert.False(l.GameInProgressPanel.activeSelf);
        Assert.Null(PhotonNetwork.room);

        rows[0].JoinRoomClick();
        Step();
        Assert.Equal("Jungle_A", PhotonNetwork.room.name);
        Assert.Equal(3, PhotonNetwork.room.playerCount);
        Assert.Equal("Jungle_A", NetworkManager.CurrentlyJoinedRoomName);
    }

    [Fact]
    public void J30_SlotAndWait_FourthJoinerTakesSlot4AfterThreeEarlierJoiners()
    {
        var s = JoinedLobby();
        foreach (var name in new[] { "Ann", "Bob", "Cid" })
            PhotonServer.RPC(PhotonServer.Join("Jungle_A", name), Lobby, "IncrementSpawnPoint", PhotonTargets.AllBufferedViaServer);
        Refresh();
        s.Rows[0].JoinRoomClick();
        Step();
        Assert.True(s.loading.gameObject.activeSelf);
        Assert.Equal(30, s.loading.LoadingTime);
        Assert.Equal(4, Lobby2ManagerScript.SpawnPoint);

        Engine.Run(3.1f);
        Assert.Equal("Player4", NetworkManager.PlayerNameGivenAtLobby);
        Assert.True(NetworkManager.SpawnPoint1_Occupied && NetworkManager.SpawnPoint2_Occupied && NetworkManager.SpawnPoint3_Occupied);
        Assert.False(NetworkManager.SpawnPoint4_Occupied);
        Assert.True(Lobby2ManagerScript.RoomFilledFlag);
        Assert.Equal(5, Lobby2ManagerScript.SpawnPoint);
        Assert.Equal("27", s.loading.Timer.text);
    }

    [Fact]
    public void J30_SlotAndWait_AloneAtZeroShowsNoOneJoined()
    {
        var s = JoinedLobby();
        s.lobby.CreateRoomPanelButton();
        Step();
        Assert.Equal(60, s.loading.LoadingTime);
        Engine.Run(3.1f);
        Assert.Equal("Player1", NetworkManager.PlayerNameGivenAtLobby);
        Engine.Run(57.5f);
        Assert.True(s.lobby.NoOneHasJoinedPanel.activeSelf);
        Assert.False(s.lobby.LobbyPanel.activeSelf);
        Assert.True(PhotonNetwork.room.open);
        Assert.DoesNotContain(PhotonServer.sent, r => r.method == "LoadMultiPlayerLevel");
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J31_LeavingTheLobby_MainMenuButtonAndSinglePlayerModeDisconnect_EscapeKeepsTheFlag()
    {
        var l = JoinedLobby().lobby;
        l.MainMenuButtonClick();
        Assert.False(PhotonNetwork.connected);
        Assert.False(MultiPlayerSceneFlag.multiPlayerFlag);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Step();

        l = JoinedLobby().lobby;
        Engine.Call(l, "SinglePlayerMode");
        Assert.False(MultiPlayerSceneFlag.multiPlayerFlag);
        Assert.True(l.NoOneHasJoinedPanel.activeSelf);
        Engine.Run(1.1f);
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        JoinedLobby();
        Engine.Press(KeyCode.Escape);
        Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(MultiPlayerSceneFlag.multiPlayerFlag);
    }
}
