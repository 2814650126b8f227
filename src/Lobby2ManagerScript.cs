/*
 * Drives the multiplayer lobby: it connects to Photon, joins the default lobby, lists rooms,
 * creates and joins rooms of up to four players, and starts the race scene. Photon callbacks
 * switch which UI panel is shown, while Update polls flags and timers. After a room is joined, a
 * coroutine waits for buffered RPCs to settle the shared SpawnPoint counter. That counter fixes
 * this client's player name and the spawn points NetworkManager later treats as taken. When the
 * LoadingPanel countdown reaches zero, the room is closed and a buffered RPC makes Player1 load
 * the scene chosen in the dropdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using System.Collections.Generic;

public class Lobby2ManagerScript : MonoBehaviour
{
    public string RoomName = "ExtremeRacers";

    /// <summary>
    /// Its value picks the map, 0 jungle, 1 winter and 2 city, both for the room name prefix and
    /// for the scene Player1 loads; any other value matches no branch.
    /// </summary>
    public Dropdown dropDownMenu;

    //using the below static variable for setting the spanwpoint correlated to the client that is in that game 
    public static int SpawnPoint;
    //cars need to instantiate at those locations when game starts

    public GameObject RoomsListPanel;
    public Row_Room_Container_Script Row_Room;
    /// <summary>
    /// Passed to ConnectUsingSettings; Photon keeps clients with different version strings apart.
    /// </summary>
    const string Version = "v0.0.1";
    public GameObject LoadingPanel;
    /// <summary>
    /// Assigned from the LoadingPanel object in IncreaseLoadingTime; Update reads its countdown
    /// every frame.
    /// </summary>
    public LoadingPanel LP;

    /// <summary>
    /// Fire is the Time.time at which Update next rebuilds the room list; FireRate is the gap in
    /// seconds, set to 2 in Start.
    /// </summary>
    public float Fire;
    public float FireRate;

    public GameObject LobbyPanel;
    public GameObject ConnectingPanel;
    public GameObject ConnectionFailedPanel;
    public GameObject CreateRoomPanel;
    public InputField RoomNameField;
    public GameObject CreateRoomNameLoadingPanel;
    public GameObject CreateRoomFailedPanel;
    public InputField NameStartingPanel;
    public GameObject NamePanel;
    public GameObject GameInProgressPanel;
    /// <summary>
    /// GameInProgressFlag and RoomIsFullFlag are static, so they can be raised without a reference
    /// to this object; Update then flashes the matching panel for one second.
    /// </summary>
    public static bool GameInProgressFlag;
    public GameObject RoomIsFullPanel;
    public static bool RoomIsFullFlag;
    public AudioSource audio;
    public AudioClip BriefCaseSound;
    public GameObject LoadingObject;
    /// <summary>
    /// Keeps the zero-countdown branch in Update from running more than once.
    /// </summary>
    public bool LoadLevelFlag;
    /// <summary>
    /// Set once this client has claimed a spawn slot, so the join coroutine claims at most one.
    /// </summary>
    public bool JoinedFlag;
    public Text TempText;
    /// <summary>
    /// Keeps the lone-player panel from replacing the connection-failed panel when the countdown
    /// ends.
    /// </summary>
    public bool ConnectionFailedFlag;
    public GameObject NewPlayerJoinedPanel;
    public GameObject SinglePlayerModePanel;
    /// <summary>
    /// Set on every client by the buffered RoomFilled RPC that the fourth joiner sends.
    /// </summary>
    public static bool RoomFilledFlag;

    public GameObject NoOneHasJoinedPanel;


    void Awake()
    {
        // Shown before Start begins connecting, so the connecting state is visible from the first
        // frame.
        ConnectingPanel.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        ConnectionFailedFlag = false;
        RoomFilledFlag = false;
        LoadingObject.SetActive(false);
        GameInProgressFlag = false;
        RoomIsFullFlag = false;
        JoinedFlag = false;
        // Every client starts at slot 1; buffered IncrementSpawnPoint RPCs from earlier joiners
        // raise it after a room is joined.
        SpawnPoint = 1;
        // The spawn points an earlier session marked are free again.
        NetworkManager.SpawnPoint1_Occupied = false;
        NetworkManager.SpawnPoint2_Occupied = false;
        NetworkManager.SpawnPoint3_Occupied = false;
        NetworkManager.SpawnPoint4_Occupied = false;


        LoadLevelFlag = false;

        // With Fire set to now, the first room list rebuild happens almost at once.
        Fire = Time.time;
        FireRate = 2;

        // The result arrives through OnConnectedToMaster or OnFailedToConnectToPhoton.
        PhotonNetwork.ConnectUsingSettings(Version);

    }

    void OnConnectedToMaster()
    {
        Debug.Log("Master Server Connected");
        // Being in the lobby is what lets GetRoomList in Update return rooms.
        PhotonNetwork.JoinLobby(TypedLobby.Default);
    }


    void OnFailedToConnectToPhoton()
    {

        LobbyPanel.SetActive(false);
        ConnectingPanel.SetActive(false);
        ConnectionFailedPanel.SetActive(true);


        ConnectionFailedFlag = true;

    }

    /// <summary>
    /// Handles a drop at any stage, including inside a room, with the same failed panel.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        LobbyPanel.SetActive(false);
        ConnectingPanel.SetActive(false);

        ConnectionFailedPanel.SetActive(true);

        ConnectionFailedFlag = true;
    }

    void OnJoinedLobby()
    {
        Debug.Log("joined lobby");
        // With this on, a scene the master client loads through PhotonNetwork.LoadLevel is loaded
        // by the other clients in the room too.
        PhotonNetwork.automaticallySyncScene = true;

        LobbyPanel.SetActive(true);
        ConnectingPanel.SetActive(false);
        ConnectionFailedPanel.SetActive(false);

        // Set here so the race scene loaded later sets up networked play; SinglePlayerMode and
        // MainMenuButtonClick clear it.
        MultiPlayerSceneFlag.multiPlayerFlag = true;





    }

    /// <summary>
    /// Claims this client's slot after joining a room. The three second wait gives buffered
    /// IncrementSpawnPoint calls from earlier joiners time to arrive, so SpawnPoint equals one plus
    /// their count. Example: the third joiner sees two buffered increments, so SpawnPoint is 3. It
    /// marks slots 1 and 2 occupied, becomes Player3 and broadcasts its own increment, making
    /// SpawnPoint 4 on every client. A value above 4 matches no branch, so that client gets no
    /// name.
    /// </summary>
    public IEnumerator JoinRommCoroutine()
    {
        Debug.Log("Room joined");
        yield return new WaitForSeconds(3);


        if (!JoinedFlag)
        {
            if (SpawnPoint == 1)
            {
                PhotonView photonView = PhotonView.Get(this);
                // AllBufferedViaServer routes the call through the server to everyone, this client
                // included, and stores it so later joiners replay it.
                photonView.RPC("IncrementSpawnPoint", PhotonTargets.AllBufferedViaServer);
                NetworkManager.PlayerNameGivenAtLobby = "Player1";
                JoinedFlag = true;
            }
            else if (SpawnPoint == 2)
            {
                // Lower slots belong to earlier joiners; NetworkManager spawns the car at the
                // first slot still false.
                NetworkManager.SpawnPoint1_Occupied = true;
                PhotonView photonView = PhotonView.Get(this);
                photonView.RPC("IncrementSpawnPoint", PhotonTargets.AllBufferedViaServer);

                NetworkManager.PlayerNameGivenAtLobby = "Player2";
                JoinedFlag = true;
            }
            else if (SpawnPoint == 3)
            {
                NetworkManager.SpawnPoint1_Occupied = true;
                NetworkManager.SpawnPoint2_Occupied = true;
                PhotonView photonView = PhotonView.Get(this);
                photonView.RPC("IncrementSpawnPoint", PhotonTargets.AllBufferedViaServer);
                NetworkManager.PlayerNameGivenAtLobby = "Player3";
                JoinedFlag = true;
            }
            else if (SpawnPoint == 4)
            {
                NetworkManager.SpawnPoint1_Occupied = true;
                NetworkManager.SpawnPoint2_Occupied = true;
                NetworkManager.SpawnPoint3_Occupied = true;
                PhotonView photonView = PhotonView.Get(this);
                photonView.RPC("IncrementSpawnPoint", PhotonTargets.AllBufferedViaServer);
                NetworkManager.PlayerNameGivenAtLobby = "Player4";
                JoinedFlag = true;
                // Only the fourth joiner sends this, marking the room as full on every client.
                photonView.RPC("RoomFilled", PhotonTargets.AllBufferedViaServer);


            }
        }
    }

    void OnJoinedRoom()
    {
        // Started before the loading UI changes; its wait runs alongside the countdown.
        StartCoroutine("JoinRommCoroutine");

        CreateRoomNameLoadingPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        PhotonView photonView = PhotonView.Get(this);
        // Sent to PhotonTargets.All without buffering, so everyone already in the room restarts
        // their countdown; a later joiner gets its own reset from its own call.
        photonView.RPC("IncreaseLoadingTime", PhotonTargets.All);



    }

    void OnPhotonCreateRoomFailed()
    {
        CreateRoomNameLoadingPanel.SetActive(false);
        LobbyPanel.SetActive(false);
        CreateRoomFailedPanel.SetActive(true);

    }

    /// <summary>
    /// Runs once per joiner on every client, in server order, so all clients reach the same count.
    /// </summary>
    [PunRPC]
    public void IncrementSpawnPoint()
    {
        SpawnPoint++;
    }
    [PunRPC]
    public void RoomFilled()
    {
        RoomFilledFlag = true;
    }


    /// <summary>
    /// Each join restarts the countdown: 60 s while alone, 30 s once others are present. Example:
    /// when a second player joins, both clients run this with two players listed and restart from
    /// 30.
    /// </summary>
    [PunRPC]
    public void IncreaseLoadingTime()
    {
        StartCoroutine("NewPlayerJoined");
        PhotonPlayer[] players = PhotonNetwork.playerList;
        if (players.Length == 1)
        {
            LP = LoadingPanel.GetComponent<LoadingPanel>();
            LP.LoadingTime = 60;
        }
        if (players.Length > 1)
        {
            LP = LoadingPanel.GetComponent<LoadingPanel>();
            LP.LoadingTime = 30;
        }
    }

    /// <summary>
    /// Every client receives this, but only the one named Player1 loads a scene, picked from its
    /// own dropdown; the others follow through automaticallySyncScene.
    /// </summary>
    [PunRPC]
    public void LoadMultiPlayerLevel()
    {

        if (NetworkManager.PlayerNameGivenAtLobby == "Player1")
        {
            if (dropDownMenu.value == 0)
            {
                MultiPlayerSceneFlag.multiPlayerFlag = true;
                PhotonNetwork.LoadLevel("JungleScene");
            }
            if (dropDownMenu.value == 1)
            {
                MultiPlayerSceneFlag.multiPlayerFlag = true;
                PhotonNetwork.LoadLevel("WinterScene");
            }
            if (dropDownMenu.value == 2)
            {
                MultiPlayerSceneFlag.multiPlayerFlag = true;
                PhotonNetwork.LoadLevel("CityScene");

            }
        }
    }

    /// <summary>
    /// Clears the flag first so Update does not start the coroutine again on the next frame.
    /// </summary>
    public IEnumerator GameInProgress()
    {
        GameInProgressFlag = false;
        GameInProgressPanel.SetActive(true);
        yield return new WaitForSeconds(1f);
        GameInProgressPanel.SetActive(false);
    }
    public IEnumerator RoomIsFull()
    {
        RoomIsFullFlag = false;
        RoomIsFullPanel.SetActive(true);
        yield return new WaitForSeconds(1f);
        RoomIsFullPanel.SetActive(false);
    }
    public IEnumerator NewPlayerJoined()
    {
        NewPlayerJoinedPanel.SetActive(true);
        yield return new WaitForSeconds(1f);
        NewPlayerJoinedPanel.SetActive(false);
    }

    /// <summary>
    /// Clears the multiplayer flag before leaving, so a later race scene sets up local play.
    /// </summary>
    public IEnumerator SinglePlayerMode()
    {
        MultiPlayerSceneFlag.multiPlayerFlag = false;
        LobbyPanel.SetActive(false);
        NoOneHasJoinedPanel.SetActive(true);
        yield return new WaitForSeconds(1f);
        PhotonNetwork.Disconnect();
        Application.LoadLevel("MainMenu");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MainMenu");
        }
        if (GameInProgressFlag)
        {
            StartCoroutine("GameInProgress");
        }
        if (RoomIsFullFlag)
        {
            StartCoroutine("RoomIsFull");
        }
        // Shows the shared slot counter as a readout.
        TempText.text = "Spawn Point Number= " + SpawnPoint;

        // Fires once the countdown reaches zero; LoadLevelFlag limits it to one run.
        if (LP.LoadingTime <= 0 && !LoadLevelFlag)
        {
            LoadingObject.SetActive(true);
            LoadingPanel.SetActive(false);
            PhotonPlayer[] players = PhotonNetwork.playerList;
            Debug.Log("Time is 0 : " + players.Length);
            // A lone player gets the no-one-joined panel unless the connection has already failed.
            if (!ConnectionFailedFlag && players.Length == 1)
            {
                LobbyPanel.SetActive(false);
                LoadingObject.SetActive(false);
                NoOneHasJoinedPanel.SetActive(true);
            }
            if (players.Length > 1)
            {
                PhotonView photonView = PhotonView.Get(this);
                // Closing the room stops further joins and lists it as Race In Progress for
                // others.
                PhotonNetwork.room.open = false;
                MultiPlayerSceneFlag.multiPlayerFlag = true;
                // Every client whose countdown ends may send this; only Player1 acts on it.
                photonView.RPC("LoadMultiPlayerLevel", PhotonTargets.AllBufferedViaServer);
            }
            LoadLevelFlag = true;

        }

        // Rebuilds the room list every FireRate seconds.
        if (Time.time > Fire)
        {
            // Children are copied out before new rows are parented, so only the old rows are
            // destroyed.
            Transform[] CardTransformList = new Transform[RoomsListPanel.transform.childCount];
            Debug.Log("Child Count " + RoomsListPanel.transform.childCount);


            for (int i = 0; i < RoomsListPanel.transform.childCount; i++)
            {
                CardTransformList[i] = RoomsListPanel.transform.GetChild(i);
            }


            foreach (Transform child in CardTransformList)
            {
                // Destroy takes effect at the end of the frame, so old and new rows coexist until
                // then.
                GameObject.Destroy(child.gameObject);
            }


            RoomInfo[] rooms = PhotonNetwork.GetRoomList();
            Debug.Log("Length" + rooms.Length);
            for (int i = 0; i < rooms.Length; i++)
            {
                RoomInfo Room = rooms[i];
                var go = Instantiate(Row_Room);
                // Rows are numbered from 1, so the third room gets 3, and the players column reads
                // like 2/4.
                string CardNum = "" + (i + 1);
                string RoomName = Room.name;
                string PlayerList = "" + Room.playerCount + "/" + Room.maxPlayers;
                string Status = null;
                if (Room.open)
                {
                    Status = "Open";
                }
                else
                {
                    Status = "Race In Progress";
                }
                go.SetNumber(CardNum);
                go.SetName(RoomName);
                go.SetPlayers(PlayerList);
                go.SetStatus(Status);

                // SetParent keeps the world transform, so scale and depth are reset to fit the
                // panel.
                go.transform.SetParent(RoomsListPanel.transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0.0f);

            }
            Fire = Time.time + FireRate;
        }

        // F rebuilds the list at once without moving the next timed rebuild.
        if (Input.GetKeyDown(KeyCode.F))
        {
            Debug.Log("F is Pressed");
            Transform[] CardTransformList = new Transform[RoomsListPanel.transform.childCount];
            Debug.Log("Child Count " + RoomsListPanel.transform.childCount);


            for (int i = 0; i < RoomsListPanel.transform.childCount; i++)
            {
                CardTransformList[i] = RoomsListPanel.transform.GetChild(i);
            }


            foreach (Transform child in CardTransformList)
            {
                GameObject.Destroy(child.gameObject);
            }


            RoomInfo[] rooms = PhotonNetwork.GetRoomList();
            Debug.Log("Length" + rooms.Length);
            for (int i = 0; i < rooms.Length; i++)
            {
                RoomInfo Room = rooms[i];
                var go = Instantiate(Row_Room);
                string CardNum = "" + (i + 1);
                string RoomName = Room.name;
                string PlayerList = "" + Room.playerCount + "/" + Room.maxPlayers;
                string Status = null;
                if (Room.open)
                {
                    Status = "Open";
                }
                else
                {
                    Status = "Race In Progress";
                }
                go.SetNumber(CardNum);
                go.SetName(RoomName);
                go.SetPlayers(PlayerList);
                go.SetStatus(Status);

                // Unlike the timed rebuild, this places each row at the panel origin with no
                // rotation and leaves scale as parenting sets it.
                go.transform.parent = RoomsListPanel.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

            }
        }
    }

    public void CreateRoom()
    {
        // Random.Range with ints excludes the upper bound, so names run from Room1 to Room14.
        PhotonNetwork.CreateRoom("Room" + Random.Range(1, 15));
    }

    public void CreateRoomLobbyButton()
    {
        audio.PlayOneShot(BriefCaseSound);
        CreateRoomPanel.SetActive(true);
        LobbyPanel.SetActive(false);

    }

    public void CreateRoomPanelButton()
    {
        audio.PlayOneShot(BriefCaseSound);
        string RoomName = "";

        // An empty field gives a random suffix from 1 to 89, such as Winter_R7 for dropdown 1;
        // otherwise the typed text follows the map prefix.
        if (RoomNameField.text.Equals(""))
        {
            if (dropDownMenu.value == 0)
            {
                RoomName = "Jungle_R" + UnityEngine.Random.Range(1, 90);
            }
            if (dropDownMenu.value == 1)
            {
                RoomName = "Winter_R" + UnityEngine.Random.Range(1, 90);
            }
            if (dropDownMenu.value == 2)
            {
                RoomName = "City_R" + UnityEngine.Random.Range(1, 90);
            }
        }
        else
        {
            if (dropDownMenu.value == 0)
            {
                RoomName = "Jungle_" + RoomNameField.text;
            }
            if (dropDownMenu.value == 1)
            {
                RoomName = "Winter_" + RoomNameField.text;
            }
            if (dropDownMenu.value == 2)
            {
                RoomName = "City_" + RoomNameField.text;
            }
        }


        RoomOptions opt = new RoomOptions();
        opt.isVisible = true;
        // Four matches the four spawn slots the join coroutine hands out.
        opt.maxPlayers = 4;

        PhotonNetwork.CreateRoom(RoomName, opt, TypedLobby.Default);
        CreateRoomPanel.SetActive(false);
        // This panel stays up until OnJoinedRoom or OnPhotonCreateRoomFailed hides it.
        CreateRoomNameLoadingPanel.SetActive(true);
    }
    public void CreateRoomFailedReturnButton()
    {
        audio.PlayOneShot(BriefCaseSound);
        LobbyPanel.SetActive(true);
        CreateRoomFailedPanel.SetActive(false);
    }
    public void MainMenuButtonClick()
    {
        audio.PlayOneShot(BriefCaseSound);
        // Disconnects before loading the menu, so the next lobby visit reconnects from Start.
        PhotonNetwork.Disconnect();
        MultiPlayerSceneFlag.multiPlayerFlag = false;

        Application.LoadLevelAsync("MainMenu");
    }

    public void ClickConnectButton()
    {
        audio.PlayOneShot(BriefCaseSound);
        if (NameStartingPanel.text.Equals(""))
        {
            // Only an empty name is replaced; a typed name is not saved here.
            PlayerPrefs.SetString("MainMenuName", "Guest" + UnityEngine.Random.Range(1, 90));
        }
        NamePanel.SetActive(false);

        // Start may have joined the lobby already; it then stays shown, as the connect call below
        // does nothing while connected.
        LobbyPanel.SetActive(PhotonNetwork.insideLobby);
        ConnectingPanel.SetActive(!PhotonNetwork.insideLobby);
        ConnectionFailedPanel.SetActive(false);

        PhotonNetwork.ConnectUsingSettings(Version);
    }

}
