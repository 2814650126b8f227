/*
 * Destroys a collider tagged Obstacle or Tree when it enters this object's trigger. The
 * multiplayer flag is checked, but both modes remove such objects.
 */
using UnityEngine;

public class MultiPlayerObstacleDestroyer : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (collider.tag == "Obstacle" || collider.tag == "Tree")
            {
                Destroy(collider.gameObject);
            }
        }
        else
        {
            if (collider.tag == "Obstacle" || collider.tag == "Tree")
            {
                Destroy(collider.gameObject);
            }
        }
    }
}
