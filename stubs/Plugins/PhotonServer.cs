// Stand-in for the Photon cloud server and the other players' clients: an in-process server that holds
// rooms and players, relays RPCs (keeping the buffered ones for later joiners) and keeps what owned
// views write. Its answers reach this client at the start of the next frame. The host (example,
// tests) plays the other players through the hooks below.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonServer
{
    public class Rpc
    {
        public PhotonPlayer sender;
        public int viewID;
        public string method;
        public PhotonTargets target;
        public object[] args;
    }

    public static readonly List<Room> rooms = new List<Room>();
    /// <summary>Every RPC that reached the server, in order.</summary>
    public static readonly List<Rpc> sent = new List<Rpc>();
    /// <summary>What each owned view wrote last, by viewID.</summary>
    public static readonly Dictionary<int, object[]> serialized = new Dictionary<int, object[]>();
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    static List<Action> queue = new List<Action>();
    static bool isReachable = true;
    /// <summary>How often a second owned views are written.</summary>
    const float SendRate = 10;
    static float nextWrite;
    internal static PhotonPlayer instantiating;
    internal static int lastViewNumber;

    static PhotonServer()
    {
        Engine.FrameStarting += Dispatch;
        Engine.Resetting += Reset;
    }

    /// <summary>Host: false makes connecting fail and drops a client that is connected.</summary>
    public static bool reachable
    {
        get => isReachable;
        set { isReachable = value; if (!value) PhotonNetwork.Disconnect(); }
    }

    /// <summary>Host: takes the object out of the scene as the prefab PhotonNetwork.Instantiate finds
    /// under that name.</summary>
    public static void RegisterPrefab(string name, GameObject prefab) => prefabs[name] = Engine.MakePrefab(prefab);

    /// <summary>Host: another player joins the room (made visible, for four, if there is none).</summary>
    public static PhotonPlayer Join(string roomName, string playerName)
    {
        var player = new PhotonPlayer(playerName);
        Enter(player, Find(roomName) ?? Open(roomName, new RoomOptions { maxPlayers = 4 }));
        return player;
    }

    /// <summary>Host: a player leaves its room, and the RPCs it buffered are dropped, as the server does
    /// by default; an empty room closes.</summary>
    public static void Leave(PhotonPlayer player)
    {
        var room = rooms.FirstOrDefault(r => r.players.Contains(player));
        if (room == null) return;
        room.players.Remove(player);
        room.buffered.RemoveAll(rpc => rpc.sender == player);
        if (room.playerCount == 0) rooms.Remove(room);
        if (player == PhotonNetwork.player) PhotonNetwork.room = null;
    }

    /// <summary>Instantiates a registered prefab with views that player owns (for the host: another
    /// player's car, which this client does not own).</summary>
    public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        if (!prefabs.TryGetValue(prefabName, out var prefab))
        {
            Debug.LogError("No prefab registered as " + prefabName);
            return null;
        }
        instantiating = owner;
        try
        {
            var go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            foreach (var view in go.GetComponentsInChildren<PhotonView>(true)) view.Claim();
            return go;
        }
        finally { instantiating = null; }
    }

    /// <summary>A room's master client loads a level: it becomes the room's level. Where the master is
    /// another player (for the host), this client, in that room with automaticallySyncScene on, loads
    /// it at the next frame. Nothing happens for a player who is no room's master.</summary>
    public static void LoadLevel(PhotonPlayer master, string levelName)
    {
        var room = rooms.FirstOrDefault(r => r.master == master);
        if (room == null) return;
        room.level = levelName;
        if (master != PhotonNetwork.player && room == PhotonNetwork.room && PhotonNetwork.automaticallySyncScene)
            Later(() => Application.LoadLevel(room.level));
    }

    /// <summary>Host: an RPC from another player, reaching this client as its target says.</summary>
    public static void RPC(PhotonPlayer sender, int viewID, string method, PhotonTargets target, params object[] args) =>
        Send(sender, viewID, method, target, args);

    /// <summary>Host: a state for a view this client does not own (OnPhotonSerializeView, reading).</summary>
    public static void Deliver(PhotonView view, params object[] values) => Serialize(view, new PhotonStream(false, values));

    internal static void Send(PhotonPlayer sender, int viewID, string method, PhotonTargets target, object[] args)
    {
        var room = rooms.FirstOrDefault(r => r.players.Contains(sender));
        if (room == null)
        {
            Debug.LogError("RPC " + method + " can only be sent in a room");
            return;
        }
        var rpc = new Rpc { sender = sender, viewID = viewID, method = method, target = target, args = args };
        sent.Add(rpc);
        if (target != PhotonTargets.All) room.buffered.Add(rpc);
        if (sender != PhotonNetwork.player)
        {
            if (room == PhotonNetwork.room) Later(() => Execute(rpc));
        }
        else if (target == PhotonTargets.All) Execute(rpc);
        else if (target == PhotonTargets.AllBufferedViaServer) Later(() => Execute(rpc));
    }

    /// <summary>Calls the [PunRPC] method on the components of the view's object.</summary>
    static void Execute(Rpc rpc)
    {
        var view = Views().FirstOrDefault(v => v.viewID == rpc.viewID);
        if (view == null)
        {
            Debug.Log("RPC " + rpc.method + " for view " + rpc.viewID + ", which is not in this scene");
            return;
        }
        bool found = false;
        foreach (var mb in view.gameObject.GetComponents<MonoBehaviour>())
            if (IsRpc(mb.GetType(), rpc.method)) { found = true; Engine.Call(mb, rpc.method, rpc.args); }
        if (!found) Debug.LogError("No [PunRPC] method " + rpc.method + " on " + view.name);
    }

    static bool IsRpc(Type type, string method) => Engine.FindMethod(type, method)?.IsDefined(typeof(PunRPC), true) == true;

    internal static Room Find(string name) => rooms.FirstOrDefault(r => r.name == name);

    internal static Room Open(string name, RoomOptions options)
    {
        var room = new Room { name = name, maxPlayers = options?.maxPlayers ?? 0, visible = options?.isVisible ?? true };
        rooms.Add(room);
        return room;
    }

    /// <summary>The player joins; for this client, OnJoinedRoom and then the room's buffered RPCs.</summary>
    internal static void Enter(PhotonPlayer player, Room room)
    {
        player.ID = ++room.lastActor;
        room.players.Add(player);
        if (player != PhotonNetwork.player) return;
        var buffered = room.buffered.ToList();
        PhotonNetwork.room = room;
        PhotonNetwork.insideLobby = false;
        Engine.Broadcast("OnJoinedRoom");
        foreach (var rpc in buffered) Execute(rpc);
    }

    internal static void Later(Action action) => queue.Add(action);

    static List<PhotonView> Views() => Engine.SceneObjects.SelectMany(o => o.GetComponents<PhotonView>()).ToList();

    static void Serialize(PhotonView view, PhotonStream stream)
    {
        foreach (var mb in view.gameObject.GetComponents<MonoBehaviour>())
            Engine.Call(mb, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
    }

    /// <summary>Each frame: the answers that have arrived, then, at the send rate, what owned views write.</summary>
    static void Dispatch()
    {
        var arrived = queue;
        queue = new List<Action>();
        foreach (var action in arrived) action();
        if (PhotonNetwork.room == null || Time.time < nextWrite) return;
        nextWrite = Time.time + 1 / SendRate;
        foreach (var view in Views())
        {
            if (!view.isMine || !view.gameObject.activeInHierarchy) continue;
            var stream = new PhotonStream(true);
            Serialize(view, stream);
            if (stream.values.Count > 0) serialized[view.viewID] = stream.values.ToArray();
        }
    }

    static void Reset()
    {
        rooms.Clear(); sent.Clear(); serialized.Clear(); prefabs.Clear(); queue.Clear();
        isReachable = true;
        nextWrite = 0;
        lastViewNumber = 0;
        PhotonNetwork.player = new PhotonPlayer("");
        PhotonNetwork.connected = false;
        PhotonNetwork.insideLobby = false;
        PhotonNetwork.room = null;
        PhotonNetwork.automaticallySyncScene = false;
    }
}
