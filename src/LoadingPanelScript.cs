/*
 * Spins the assigned car image by -4 degrees about z every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoadingPanelScript : MonoBehaviour {


    public GameObject LoadingCarImage;

    void Update()
    {

        LoadingCarImage.transform.Rotate(new Vector3(0, 0, -4));

    }
}
