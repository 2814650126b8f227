using UnityEngine;

public class CardRotator : MonoBehaviour
{
    public float x;
    public float y;
    public float z;
    // Update is called once per frame
    void Update()
    {
        //Rotating the Parent Folder causes all child objects to rotate as well.
        //I created cards by positioning 4 of them in a transparent box such that
        //the middle (Midpoint of 4 cards) is the center of rotation.
        //By rotating this transparent box about the z-axis, it causes a variant of a carousel
        this.gameObject.transform.Rotate(new Vector3(0, 0, z));
    }
}
