using UnityEngine;

//This script allows the camera to shift in accordance with the player.
public class CameraScript : MonoBehaviour
{
    public GameObject player;
    public float OffsetX;
    public float OffsetY;
    public float OffsetZ;

    // Update is called once per frame
    //when the player moves, the camera will shift along with the player's new position
    void Update()
    {
        // The offsets are subtracted, so a positive OffsetZ keeps the camera behind the player
        // along z; rotation is left unchanged.
        this.gameObject.transform.position = new Vector3(player.transform.position.x - OffsetX, player.transform.position.y - OffsetY, player.transform.position.z - OffsetZ);
    }
}
