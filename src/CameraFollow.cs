/*
 * Chase camera that each frame eases its yaw and height toward the target and sits distance units
 * behind it, looking at it; Space cycles through targets.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	private Transform target;
	public GameObject[] targets;
	int targetId;


	// Use this for initialization
	void Start () {
		// targets must hold at least one entry; targetId starts at 0.
		target = targets [targetId].transform;	
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown (KeyCode.Space)) {

			targetId++;
			// Wraps around, e.g. with 3 targets the index goes 0, 1, 2, 0.
			if(targetId>=targets.Length)
				targetId = 0;
			
			target = targets[targetId].transform;	
		}
	}

	void LateUpdate()
	{
		if (!target)
			return;
		float targetRotationAngle = target.eulerAngles.y;
		float targetHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// The lerp factor is rate times frame time, e.g. 3 × 0.02 = 0.06, so the camera covers 6%
		// of the remaining angle in that frame.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, targetRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, targetHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		transform.position = target.position;
		// Steps back along the damped heading rather than the target's own facing, which smooths
		// turns.
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3 (transform.position.x,
			currentHeight, transform.position.z);
		transform.LookAt (target);
	}
}
