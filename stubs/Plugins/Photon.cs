// Stand-in for PUN (Photon Unity Networking) as the scripts call it. Types only for now.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public string name;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible = true;
    public byte maxPlayers;
}

public class RoomInfo
{
    public string name { get; internal set; }
    public int playerCount { get; internal set; }
    public byte maxPlayers { get; internal set; }
    public bool open { get; set; } = true;
}

public class Room : RoomInfo { }

public class PhotonMessageInfo { }

public class PhotonStream
{
    public bool isWriting { get; internal set; }
    public void SendNext(object o) { }
    public object ReceiveNext() => null;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public bool isMine => true;
    public PhotonPlayer owner;
    public static PhotonView Get(Component component) => component.GetComponentInParent<PhotonView>();
    public void RPC(string methodName, PhotonTargets target, params object[] parameters) { }
}

public static class PhotonNetwork
{
    public static bool automaticallySyncScene;
    public static PhotonPlayer[] playerList => new PhotonPlayer[0];
    public static Room room => null;
    public static bool ConnectUsingSettings(string gameVersion) => true;
    public static void Disconnect() { }
    public static bool JoinLobby(TypedLobby lobby) => true;
    public static RoomInfo[] GetRoomList() => new RoomInfo[0];
    public static bool CreateRoom(string roomName) => true;
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) => true;
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) => true;
    public static void LoadLevel(string levelName) => Application.LoadLevel(levelName);
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) => null;
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}
