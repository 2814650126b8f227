/*
 * A lobby row that shows one room's number, name, player count and status, and when clicked either
 * flags the room as full, joins or creates it by name, or flags a race in progress. The setters
 * fill the texts that the click handler then compares, so callers must use the exact strings it
 * expects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Row_Room_Container_Script : MonoBehaviour
{
    public Text Number, Name, Players, Status;


    public void JoinRoomClick()
    {
        // Only the exact text "Open" allows joining; any other status skips to the in-progress
        // check.
        if (Status.text.Equals("Open"))
        {
            // Fullness is read from the displayed text, so the count must be formatted exactly as
            // "4/4".
            if (Players.text.Equals("4/4"))
            {
                Debug.Log("Room is full");
                Lobby2ManagerScript.RoomIsFullFlag = true;
                return;
            }
            else
            {
                PhotonPlayer[] players = PhotonNetwork.playerList;
                Debug.Log("Players Length: " + players.Length);

                if (!Lobby2ManagerScript.RoomFilledFlag)
                {
                    //(((For rejoining, the below line helps in setting desired room name and also maintaining game match till
                    //one round has ended(and not started a new round ending the game match))))
                    NetworkManager.CurrentlyJoinedRoomName = Name.text;

                    // The room is hidden from listings and capped at four players, matching the
                    // "4/4" check.
                    RoomOptions r = new RoomOptions() { isVisible = false, maxPlayers = 4 };
                    PhotonNetwork.JoinOrCreateRoom(roomName: Name.text, roomOptions: r, typedLobby: TypedLobby.Default);
                }

                if (Lobby2ManagerScript.RoomFilledFlag)
                {
                    Debug.Log("Room is full");
                    Lobby2ManagerScript.RoomIsFullFlag = true;
                }
            }
        }

        if (Status.text.Equals("Race In Progress"))
        {
            Lobby2ManagerScript.GameInProgressFlag = true;
        }
    }


    void Start()
    {
        GetComponent<RectTransform>().sizeDelta = Vector2.up;
    }

    void Update()
    {
        // Update reapplies the size delta of (0,1) every frame, overriding any layout change.
        GetComponent<RectTransform>().sizeDelta = Vector2.up;
    }

    public void SetNumber(string value)
    {
        // Null becomes empty text.
        Number.text = value ?? "";
    }
    public void SetName(string value)
    {
        Name.text = value ?? "";
    }
    public void SetPlayers(string value)
    {
        Players.text = value ?? "";
    }
    public void SetStatus(string value)
    {
        Status.text = value ?? "";
    }
}
