using UnityEngine;

public class ShurikenMover : MonoBehaviour {

	public GameObject Ninja;
	public GameObject Shuriken;

	public float difference;
	public float movementValue;
	public float xValue;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The offset grows by movementValue each frame, so speed follows frame rate; y stays
		// pinned to 0.
		difference+= movementValue;
		Shuriken.transform.position = new Vector3 (xValue, 0, Ninja.transform.position.z+difference);

	}
}
