/*
 * Shield trigger: it slows Player and Enemy objects through their "Blast" speed-reduction calls
 * and destroys objects tagged Obstacle or Arrow.
 */
using UnityEngine;

public class ShieldLogic : MonoBehaviour {

	void OnTriggerEnter(Collider collider)
	{

		Debug.Log ("Hield collider hited: " + collider.name);
		if (collider.tag == "Player") {

			// A Player-tagged collider must have a PlayerController, or this line throws.
			collider.gameObject.GetComponent<PlayerController>().ReduceSpeedFunctionForRpc("Blast");
		}


		if (collider.tag == "Enemy") {

			collider.gameObject.GetComponent<EnemyAI>().ReduceSpeed("Blast");
		}

		if (collider.tag == "Obstacle" || collider.tag == "Arrow") {

			Destroy(collider.gameObject);
		}

	}
}
