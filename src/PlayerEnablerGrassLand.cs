/*
 * Splits a networked car into its owned and remote forms. The owning client activates the camera
 * target and announces its lobby slot with a buffered RPC, which sets NetworkManager's joined flag
 * on every client. Remote copies turn off gravity and the camera target. They then ease toward the
 * x and z positions the owner streams through Photon serialization.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




public class PlayerEnablerGrassLand : Photon.MonoBehaviour
{
    public GameObject CameraTarget;
    public GameObject Player;

    public PlayerController playerController;
    public Rigidbody playerRigidBody;
    Vector3 position;
    Quaternion rotation;
    bool isAlive = true;
    float LerpSmothing = 5;

    public void OnClickBtn()
    {

    }

    void Awake()
    {
        PhotonView photonView = PhotonView.Get(this);

        // Only the owner's camera target is renamed, and this happens in Awake, before Start.
        if (photonView.isMine == true)
        {
            CameraTarget.name = "TargetCamera";
        }
    }

    public IEnumerator ChangePlayerLane()
    {
        yield return new WaitForSeconds(1f);
    }

    void Start()
    {

        Debug.Log("Player Name Given at lobby =" + NetworkManager.PlayerNameGivenAtLobby);

        PhotonView photonView = PhotonView.Get(this);


        if (photonView.isMine == true)
        {
            Debug.Log("My Photon VIew Executed");
            CameraTarget.SetActive(true);
            // GetComponentInParent checks the object itself first, so the suffix goes on this
            // car's own name.
            this.gameObject.GetComponentInParent<Transform>().gameObject.name = this.gameObject.GetComponentInParent<Transform>().gameObject.name + "Meeeee";
            if (NetworkManager.PlayerNameGivenAtLobby == "Player1")
            {
                // Buffered so that clients loading the scene later still set the flag
                // NetworkManager waits for.
                photonView.RPC("EnablePlayer1", PhotonTargets.AllBufferedViaServer);
            }
            if (NetworkManager.PlayerNameGivenAtLobby == "Player2")
            {
                photonView.RPC("EnablePlayer2", PhotonTargets.AllBufferedViaServer);
            }
            if (NetworkManager.PlayerNameGivenAtLobby == "Player3")
            {
                photonView.RPC("EnablePlayer3", PhotonTargets.AllBufferedViaServer);
            }
            if (NetworkManager.PlayerNameGivenAtLobby == "Player4")
            {
                photonView.RPC("EnablePlayer4", PhotonTargets.AllBufferedViaServer);
            }
        }


        else
        {
            this.gameObject.GetComponentInParent<Transform>().gameObject.name = this.gameObject.GetComponentInParent<Transform>().gameObject.name + "NetworkPlayer";
            // Position comes from the stream, so gravity is turned off for the copy.
            playerRigidBody.useGravity = false;
            CameraTarget.SetActive(false);
            // Until the first state arrives the car eases toward where it was spawned.
            position = transform.position;
            StartCoroutine("Alive");
        }
    }

    [PunRPC]
    public void EnablePlayer1()
    {
        NetworkManager.Player1Joined = true;
    }

    [PunRPC]
    public void EnablePlayer2()
    {
        NetworkManager.Player2Joined = true;
    }

    [PunRPC]
    public void EnablePlayer3()
    {
        NetworkManager.Player3Joined = true;
    }

    [PunRPC]
    public void EnablePlayer4()
    {
        NetworkManager.Player4Joined = true;
    }

    [PunRPC]
    void OnTriggerEnter(Collider collider)
    {
    }



    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Read order must match write order: x first, then z.
        if (stream.isWriting)
        {
            stream.SendNext(transform.position.x);
            stream.SendNext(transform.position.z);
        }
        else
        {
            float x = (float)stream.ReceiveNext();
            float z = (float)stream.ReceiveNext();
            // Height stays local and z is shifted by 23; for example, a received (10, 5) gives a
            // target of (10, y, 28).
            position = new Vector3(x, transform.position.y, z + 23f);
        }
    }

    IEnumerator Alive()
    {
        while (isAlive)
        {
            // Each frame closes deltaTime times 5 of the remaining gap, about 8% at 60 frames per
            // second; the loop runs as long as the object lives.
            transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * LerpSmothing);
            yield return null;
        }
    }


}
