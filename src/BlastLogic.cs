/*
 * Slows any player or enemy entering this trigger, passing "Blast" to the player's RPC wrapper or
 * the enemy's ReduceSpeed.
 */
using UnityEngine;

public class BlastLogic : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        Debug.Log("Blast collider hited: " + collider.name);
        // Colliders with any other tag are only logged.
        if (collider.tag == "Player")
        {
            collider.gameObject.GetComponent<PlayerController>().ReduceSpeedFunctionForRpc("Blast");
        }

        if (collider.tag == "Enemy")
        {
            collider.gameObject.GetComponent<EnemyAI>().ReduceSpeed("Blast");
        }
    }
}
