/*
 * In multiplayer, the owning client announces its chosen character, and each client activates the
 * matching model on that networked player. Start sends the RPC and EnableCharacter receives it.
 */
using UnityEngine;

public class MultiPlayerCharacterEnabler : MonoBehaviour
{
    public GameObject Player_Ninja;
    public GameObject Player_Cowboy;
    public GameObject Player_Clown;
    public GameObject Player_BruceLee;
    public GameObject Player_Bunny;
    public GameObject Player_Witch;
    public GameObject Player_FantasyGirl;

    // Start is called before the first frame update
    void Start()
    {

        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView pv = PhotonView.Get(this);
            // Only the owner sends, so each player is announced once. Buffering via the server
            // means clients that join later also receive the call. A missing preference defaults
            // to "Ninja".
            if (pv.isMine)
            {
                pv.RPC("EnableCharacter", PhotonTargets.AllBufferedViaServer, pv.viewID, PlayerPrefs.GetString("SelectedCharacter", "Ninja"));
                Debug.Log("My Photon VIew Executed");
            }
        }

    }

    [PunRPC]
    void EnableCharacter(int id, string name)
    {
        // The model is activated only on the view whose viewID equals the one sent.
        if (PhotonView.Get(this).viewID == id)
        {
            // Names outside the seven listed ones activate nothing. Models already active are not
            // deactivated here.
            if (name == "Ninja")
            {
                Player_Ninja.SetActive(true);
            }
            if (name == "Cowboy")
            {
                Player_Cowboy.SetActive(true);
            }
            if (name == "Clown")
            {
                Player_Clown.SetActive(true);
            }
            if (name == "BruceLee")
            {
                Player_BruceLee.SetActive(true);
            }
            if (name == "Bunny")
            {
                Player_Bunny.SetActive(true);
            }
            if (name == "Witch")
            {
                Player_Witch.SetActive(true);
            }
            if (name == "FantasyGirl")
            {
                Player_FantasyGirl.SetActive(true);
            }
        }


    }
}
