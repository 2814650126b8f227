/*
 * When an object tagged Obstacle or Tree enters the trigger, every Renderer on it and its active
 * children is switched on. Both branches of the multiplayer flag do exactly this.
 */
using UnityEngine;

public class RendererController : MonoBehaviour {

	void OnTriggerEnter(Collider collider)
	{
		if (MultiPlayerSceneFlag.multiPlayerFlag) {
			if(collider.tag=="Obstacle" ||collider.tag=="Tree")
			{
				// GetComponentsInChildren includes the collider's own object as well as its
				// children.
				Renderer[] rends = collider.gameObject.GetComponentsInChildren<Renderer>();
				foreach(Renderer rd in rends)
				{
					rd.enabled = true;
				}

			}
		}

		else{
			if(collider.tag=="Obstacle" ||collider.tag=="Tree")
			{
				Renderer[] rends = collider.gameObject.GetComponentsInChildren<Renderer>();
				foreach(Renderer rd in rends)
				{
					rd.enabled = true;
				}
				
			}
			
		}
	}
}
