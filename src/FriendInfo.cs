/*
 * Holds a user's id, online state and current room, and formats them as a one-line status.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;

public class FriendInfo
{
    [Obsolete("Use UserId.")]
    public string Name
    {
        get { return this.UserId; }
    }

    public string UserId { get; protected internal set; }

    
    public bool IsOnline { get; protected internal set; }


    public string Room { get; protected internal set; }


    public bool IsInRoom
    {
        get { return this.IsOnline && !string.IsNullOrEmpty(this.Room); }
    }

    public override string ToString()
    {
        // Example: online with a null or empty Room gives "on master", online with a room name
        // gives "playing", and offline gives "offline" whatever Room holds.
        return string.Format("{0}\t is: {1}", this.UserId, this.IsOnline ? this.IsInRoom ? "playing" : "on master" : "offline");
    }
}
