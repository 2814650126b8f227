/*
 * Sets up the race scene. In multiplayer it nearly freezes time and spawns this client's car at
 * the first spawn point not marked occupied. It then waits until the joined flags, raised by each
 * car's buffered RPC, cover everyone in the room; single player skips this wait. After that a
 * coroutine counts down, enables the player and AI controllers, and raises static flags for other
 * scripts. Static fields carry state between the lobby and this scene, and Update mirrors them
 * into instance fields.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;



public class NetworkManager : MonoBehaviour
{
    public string RoomName = "ExtremeRacers";

    const string Version = "v0.0.1";

    public string PlayerPrefabName;
    public Transform SpawnPoint1;
    public Transform SpawnPoint2;
    public Transform SpawnPoint3;
    public Transform SpawnPoint4;
    /// <summary>
    /// Set in the lobby for slots taken by earlier joiners, or by the SpawnPoint…True RPCs; Start
    /// spawns at the first one that is false.
    /// </summary>
    public static bool SpawnPoint1_Occupied;
    public static bool SpawnPoint2_Occupied;
    public static bool SpawnPoint3_Occupied;
    public static bool SpawnPoint4_Occupied;

    public static String CurrentlyJoinedRoomName;

    public bool AllPlayersJoinedFlag;

    /// <summary>
    /// Holds Player1 to Player4 as fixed in the lobby; it chooses which EnablePlayer RPC the car
    /// sends.
    /// </summary>
    public static string PlayerNameGivenAtLobby;
    public string PlayerName;

    /// <summary>
    /// Raised on every client by the cars' buffered EnablePlayer RPCs; Update compares them with
    /// the room size.
    /// </summary>
    public static bool Player1Joined;
    public static bool Player2Joined;
    public static bool Player3Joined;
    public static bool Player4Joined;
    /// <summary>
    /// Instance copies of the statics, refreshed each Update so that they show in the Inspector.
    /// </summary>
    public bool Player1;
    public bool Player2;
    public bool Player3;
    public bool Player4;
    public bool Point1;
    public bool Point2;
    public bool Point3;
    public bool Point4;

    public static bool AIBotsFlag;
    public GameObject ConnectionFailedPanel;
    public GameObject RaceTimerPanel;
    public Text RaceTime;
    public bool RaceStarted;
    /// <summary>
    /// The countdown raises startRunning at its end, and destroyWorldsFlag 12 s later.
    /// </summary>
    public static bool startRunning;
    public GameObject PlayersCollection;
    public GameObject AIBots;
    public GameObject gameController;
    public static bool destroyWorldsFlag;



    void OnDisconnectedFromPhoton()
    {
        ConnectionFailedPanel.SetActive(true);

    }

    void Awake()
    {

        ConnectionFailedPanel.SetActive(false);


    }


    // Use this for initialization
    void Start()
    {
        AIBotsFlag = false;
        if (MultiPlayerSceneFlag.multiPlayerFlag)
        {
            // Nearly freezes the scene while clients load; Update restores full speed once
            // everyone has joined.
            Time.timeScale = 0.001f;
        }
        RaceTime.text = "Setting Up the Game";
        destroyWorldsFlag = false;
        RaceStarted = false;
        startRunning = false;
        AllPlayersJoinedFlag = false;
        if (!MultiPlayerSceneFlag.multiPlayerFlag)
        {
            // Single player does not wait for network joins.
            AllPlayersJoinedFlag = true;
        }

        Player1Joined = false;
        Player2Joined = false;
        Player3Joined = false;
        Player4Joined = false;

        if (MultiPlayerSceneFlag.multiPlayerFlag)
        {

            if (SpawnPoint1_Occupied == false)
            {
                // Example: a third joiner had slots 1 and 2 marked in the lobby, so its car spawns
                // at point 3. With all four marked, no car is created.
                PhotonNetwork.Instantiate(PlayerPrefabName, new Vector3(SpawnPoint1.position.x, SpawnPoint1.position.y, SpawnPoint1.position.z), SpawnPoint1.rotation, 0);
                Debug.Log("Car Instantiate at Spawn Point 1");
            }
            else if (SpawnPoint2_Occupied == false)
            {
                PhotonNetwork.Instantiate(PlayerPrefabName, new Vector3(SpawnPoint2.position.x, SpawnPoint2.position.y, SpawnPoint2.position.z), SpawnPoint2.rotation, 0);
                Debug.Log("Car Instantiate at Spawn Point 2");
            }
            else if (SpawnPoint3_Occupied == false)
            {
                PhotonNetwork.Instantiate(PlayerPrefabName, new Vector3(SpawnPoint3.position.x, SpawnPoint3.position.y, SpawnPoint3.position.z), SpawnPoint3.rotation, 0);
                Debug.Log("Car Instantiate at Spawn Point 3");
            }
            else if (SpawnPoint4_Occupied == false)
            {
                PhotonNetwork.Instantiate(PlayerPrefabName, new Vector3(SpawnPoint4.position.x, SpawnPoint4.position.y, SpawnPoint4.position.z), SpawnPoint4.rotation, 0);
                Debug.Log("Car Instantiate at Spawn Point 4");
            }
        }
    }

    /// <summary>
    /// The countdown takes about 4.3 s before the controllers are enabled.
    /// </summary>
    IEnumerator RaceStartTimerFunction()
    {
        if (!MultiPlayerSceneFlag.multiPlayerFlag)
        {
            PlayersCollection.SetActive(true);
            AIBots.SetActive(true);
        }
        RaceTime.text = "3";
        yield return new WaitForSeconds(1);
        RaceTime.text = "2";
        yield return new WaitForSeconds(1);
        RaceTime.text = "1";
        yield return new WaitForSeconds(1);
        RaceTime.text = "0";
        yield return new WaitForSeconds(1);
        RaceTime.text = "Go";
        yield return new WaitForSeconds(.3f);
        AIBotsFlag = true;

        RaceTimerPanel.SetActive(false);
        gameController.SetActive(true);

        if (!MultiPlayerSceneFlag.multiPlayerFlag)
        {
            AIBots.SetActive(true);

            PlayerController[] PlayersCollectionScript;
            // Enables each PlayerController under PlayersCollection and each EnemyAI under AIBots
            // that GetComponentsInChildren finds.
            PlayersCollectionScript = PlayersCollection.gameObject.GetComponentsInChildren<PlayerController>();
            foreach (PlayerController Script in PlayersCollectionScript)
            {
                Script.enabled = true;
            }
            EnemyAI[] EnemiesScript;
            EnemiesScript = AIBots.gameObject.GetComponentsInChildren<EnemyAI>();
            foreach (EnemyAI Script in EnemiesScript)
            {
                Script.enabled = true;
            }



        }
        if (MultiPlayerSceneFlag.multiPlayerFlag)
        {
            // In multiplayer every object tagged Player is enabled, remote copies included.
            GameObject[] PlayerObjects = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject player in PlayerObjects)
            {
                player.GetComponent<PlayerController>().enabled = true;
            }
        }
        startRunning = true;
        yield return new WaitForSeconds(12);
        destroyWorldsFlag = true;

    }


    // Update is called once per frame
    void Update()
    {
        Point1 = SpawnPoint1_Occupied;
        Point2 = SpawnPoint2_Occupied;
        Point3 = SpawnPoint3_Occupied;
        Point4 = SpawnPoint4_Occupied;

        PlayerName = PlayerNameGivenAtLobby;
        Player1 = Player1Joined;
        Player2 = Player2Joined;
        Player3 = Player3Joined;
        Player4 = Player4Joined;

        // RaceStarted keeps the countdown to a single start.
        if (AllPlayersJoinedFlag && !RaceStarted)
        {
            StartCoroutine("RaceStartTimerFunction");
            RaceStarted = true;

            if (MultiPlayerSceneFlag.multiPlayerFlag)
            {
                // WaitForSeconds runs on scaled time, so at 0.001 the countdown would take about a
                // thousand times longer.
                Time.timeScale = 1;
            }
        }
        if (!AllPlayersJoinedFlag)
        {
            PhotonPlayer[] players = PhotonNetwork.playerList;
            for (int i = 0; i < players.Length; i++)
            {
                Debug.Log("Player : " + players[i].name);
            }
            Debug.Log("Players list == " + (players.Length));
            // The join flags must cover the room size. Example: with three players listed, Player1
            // to Player3 must all have joined.
            if (players.Length == 1)
            {
                if (Player1Joined)
                {
                    Debug.Log("Set time = 4");
                    AllPlayersJoinedFlag = true;
                }
            }
            if (players.Length == 2)
            {
                if (Player1Joined && Player2Joined)
                {
                    AllPlayersJoinedFlag = true;
                }
            }
            if (players.Length == 3)
            {
                if (Player1Joined && Player2Joined && Player3Joined)
                {
                    AllPlayersJoinedFlag = true;
                }
            }
            if (players.Length == 4)
            {
                if (Player1Joined && Player2Joined && Player3Joined && Player4Joined)
                {
                    AllPlayersJoinedFlag = true;
                }
            }
        }
    }

    public void ConnectionFailedPanelButtonClick()
    {
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Marks a slot occupied on the receiving client.
    /// </summary>
    [PunRPC]
    public void SpawnPoint1True()
    {
        SpawnPoint1_Occupied = true;
    }
    [PunRPC]
    public void SpawnPoint2True()
    {
        SpawnPoint2_Occupied = true;
    }
    [PunRPC]
    public void SpawnPoint3True()
    {
        SpawnPoint3_Occupied = true;
    }
    [PunRPC]
    public void SpawnPoint4True()
    {
        SpawnPoint4_Occupied = true;
    }
}
