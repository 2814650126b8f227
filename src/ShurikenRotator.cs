using UnityEngine;

public class ShurikenRotator : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Turns one degree about local z per frame, so spin speed follows frame rate.
		gameObject.transform.Rotate (new Vector3 (0, 0, 1));
	}
}
