/*
 * Turns this object by -2.5 degrees about z each frame, so the spin speed follows the frame rate.
 */
using UnityEngine;

public class ConnectingImageRotator : MonoBehaviour
{

    void Update()
    {
        gameObject.transform.Rotate(new Vector3(0, 0, -2.5f));
    }
}
