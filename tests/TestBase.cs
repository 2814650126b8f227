using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts on a new empty scene at time 0, with its own empty PlayerPrefs file and the
/// scripts' static state as a fresh start of the game leaves it.
/// </summary>
public abstract class TestBase
{
    protected TestBase()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "extremeracers-tests-" + Environment.ProcessId + ".txt"));
        PlayerPrefs.DeleteAll();
        Debug.unityLogger.logEnabled = false;
        Engine.Reset();
        MultiPlayerSceneFlag.multiPlayerFlag = false;
        NetworkManager.PlayerNameGivenAtLobby = null;
        NetworkManager.SpawnPoint1_Occupied = false;
        NetworkManager.SpawnPoint2_Occupied = false;
        NetworkManager.SpawnPoint3_Occupied = false;
        NetworkManager.SpawnPoint4_Occupied = false;
        Lobby2ManagerScript.RoomFilledFlag = false;
    }

    /// <summary>Runs frames of 1/60 s of real time.</summary>
    protected static void Run(float seconds) => Engine.Run(seconds);
}
