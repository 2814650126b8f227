// Stand-in for PUN (Photon Unity Networking), the client side as the scripts call it: PhotonNetwork,
// PhotonView, rooms, players and streams. The requests go to the in-process server in PhotonServer.cs;
// its answers (the On* callbacks) reach every active MonoBehaviour at a later frame, as PUN's do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PhotonTargets { All, OthersBuffered, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public string name;
    /// <summary>The player's number in its room, from 1 in the order of joining.</summary>
    internal int ID { get; set; }

    public PhotonPlayer(string name) { this.name = name; }
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible = true;
    /// <summary>0: no limit.</summary>
    public byte maxPlayers;
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal bool visible = true;
    public string name { get; internal set; }
    public int playerCount => players.Count;
    public byte maxPlayers { get; internal set; }
    public bool open { get; set; } = true;
}

/// <summary>A room on the server; PhotonNetwork.room is the one this client is in.</summary>
public class Room : RoomInfo
{
    internal readonly List<PhotonServer.Rpc> buffered = new List<PhotonServer.Rpc>();
    internal int lastActor;
    /// <summary>The level the master client loaded last.</summary>
    internal string level;
    /// <summary>The master client: the earliest joiner still in the room.</summary>
    internal PhotonPlayer master => players.FirstOrDefault();
}

public class PhotonMessageInfo { }

public class PhotonStream
{
    internal readonly List<object> values = new List<object>();
    int read;

    internal PhotonStream(bool writing, params object[] values)
    {
        isWriting = writing;
        this.values.AddRange(values);
    }

    public bool isWriting { get; }
    public void SendNext(object o) => values.Add(o);
    public object ReceiveNext() => values[read++];
}

/// <summary>
/// Views placed in the scene carry the viewID the scene gives them and belong to the room's master
/// client; views made by PhotonNetwork.Instantiate get ownerID * 1000 + n and belong to that player.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    PhotonPlayer creator;
    bool claimed;

    public PhotonPlayer owner { get { Claim(); return creator ?? PhotonNetwork.room?.master; } }
    public bool isMine => owner != null && owner == PhotonNetwork.player;

    public static PhotonView Get(Component component) => component.GetComponentInParent<PhotonView>();

    void Awake() => Claim();

    /// <summary>An instantiated view learns its owner and id while PhotonServer instantiates it.</summary>
    internal void Claim()
    {
        if (claimed) return;
        claimed = true;
        if (PhotonServer.instantiating == null) return;
        creator = PhotonServer.instantiating;
        viewID = creator.ID * 1000 + ++PhotonServer.lastViewNumber;
    }

    /// <summary>Runs the [PunRPC] method of that name on this view's object, here and on the others as
    /// the target says.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters) =>
        PhotonServer.Send(PhotonNetwork.player, viewID, methodName, target, parameters);
}

public static class PhotonNetwork
{
    public static bool automaticallySyncScene;
    /// <summary>This client's player.</summary>
    public static PhotonPlayer player { get; internal set; } = new PhotonPlayer("");
    public static bool connected { get; internal set; }
    public static bool insideLobby { get; internal set; }
    public static Room room { get; internal set; }
    public static PhotonPlayer[] playerList => room == null ? new PhotonPlayer[0] : room.players.ToArray();

    /// <summary>OnConnectedToMaster, or OnFailedToConnectToPhoton where the server is unreachable.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected) return false;
        if (!PhotonServer.reachable)
        {
            PhotonServer.Later(() => Engine.Broadcast("OnFailedToConnectToPhoton"));
            return true;
        }
        connected = true;
        PhotonServer.Later(() => Engine.Broadcast("OnConnectedToMaster"));
        return true;
    }

    /// <summary>Leaves the room and the server; OnDisconnectedFromPhoton follows.</summary>
    public static void Disconnect()
    {
        if (!connected) return;
        if (room != null) PhotonServer.Leave(player);
        connected = false;
        insideLobby = false;
        PhotonServer.Later(() => Engine.Broadcast("OnDisconnectedFromPhoton"));
    }

    public static bool JoinLobby(TypedLobby lobby)
    {
        if (!connected || room != null) return false;
        PhotonServer.Later(() =>
        {
            insideLobby = true;
            Engine.Broadcast("OnJoinedLobby");
        });
        return true;
    }

    /// <summary>The server's visible rooms.</summary>
    public static RoomInfo[] GetRoomList() =>
        connected ? PhotonServer.rooms.Where(r => r.visible).ToArray<RoomInfo>() : new RoomInfo[0];

    public static bool CreateRoom(string roomName) => CreateRoom(roomName, null, null);

    /// <summary>OnJoinedRoom, or OnPhotonCreateRoomFailed where the name is taken.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || room != null) return false;
        PhotonServer.Later(() =>
        {
            if (PhotonServer.Find(roomName) != null) Engine.Broadcast("OnPhotonCreateRoomFailed");
            else PhotonServer.Enter(player, PhotonServer.Open(roomName, roomOptions));
        });
        return true;
    }

    /// <summary>Joins the room of that name, or creates it; OnPhotonJoinRoomFailed where it is full
    /// or closed.</summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || room != null) return false;
        PhotonServer.Later(() =>
        {
            var r = PhotonServer.Find(roomName) ?? PhotonServer.Open(roomName, roomOptions);
            if (!r.open || (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers)) Engine.Broadcast("OnPhotonJoinRoomFailed");
            else PhotonServer.Enter(player, r);
        });
        return true;
    }

    /// <summary>Loads the level; on the master client it also becomes the room's level, which the
    /// other clients follow where automaticallySyncScene is on.</summary>
    public static void LoadLevel(string levelName)
    {
        PhotonServer.LoadLevel(player, levelName);
        Application.LoadLevel(levelName);
    }

    /// <summary>Instantiates the prefab the host registered under that name, with views this client
    /// owns.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (room == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate needs a room: " + prefabName);
            return null;
        }
        return PhotonServer.Instantiate(player, prefabName, position, rotation);
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}
