/*
 * Pressing R toggles the character between animation and ragdoll physics. Start gathers every
 * Transform in the hierarchy, including the root, and leaves ragdoll mode off. Enabling it makes
 * the bone rigidbodies dynamic and pushes them. It also turns off the Animator, NavMeshAgent and
 * Agent so they stop driving the body, and disabling reverses this.
 */
using UnityEngine;
using UnityEngine.AI;

public class RagdollToggle : MonoBehaviour {
	
	private Transform[] bones;
	/// <summary>
	/// Starts false, which matches the DisableRagDoll call made in Start.
	/// </summary>
	private bool ragDollActivated;
	
	// Use this for initialization
	void Start () {
		
		bones = transform.GetComponentsInChildren<Transform>();
		DisableRagDoll ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.R)) {
			if(!ragDollActivated)
			{
				EnableRagDoll();
				ragDollActivated = true;
				
			}

			
			else{
				DisableRagDoll();
				ragDollActivated = false;
			}
		}


	}
	
	void EnableRagDoll()
	{
		foreach (Transform bone in bones) {
			Rigidbody rd = bone.GetComponent<Rigidbody>();
			
			if(rd!=null)
			{

				rd.isKinematic = false;
				rd.detectCollisions = true;
				rd.drag = 1f;

				// The impulse direction is up plus a random offset in the unit sphere. The integer
				// Range gives a strength from 2000 to 5999, applied at the root's position.
				rd.AddForceAtPosition((Vector3.up + Random.insideUnitSphere) * Random.Range(2000,6000) ,transform.position);
			}
		}

		// The object needs Animator, NavMeshAgent and Agent components, or these lines throw.
		GetComponent<Animator>().enabled = false;
		GetComponent<NavMeshAgent> ().enabled = false;
		GetComponent<Agent> ().enabled = false;
	}

	public void DisableRagDoll()
	{
		foreach (Transform bone in bones) {
			Rigidbody rd = bone.GetComponent<Rigidbody>();
			
			if(rd!=null)
			{
				// Kinematic bones with collisions off let the Animator pose them without any
				// physics interference.
				rd.isKinematic = true;
				rd.detectCollisions = false;
				
			}
		}
		GetComponent<Animator>().enabled = true;
		GetComponent<NavMeshAgent> ().enabled = true;
		GetComponent<Agent> ().enabled = true;
	}
	
}
