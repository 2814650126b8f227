/*
 * The first Player or Enemy to enter spawns one of three world prefabs at TriggerPoint, copying
 * its position and rotation. Later entries spawn nothing.
 */
using UnityEngine;

public class TriggerNewWorld : MonoBehaviour {

	public GameObject World1;
	public GameObject World2;
	public GameObject World3;

	public GameObject TriggerPoint;
	public bool NewWorldTriggeredFlag;

	// Use this for initialization
	void Start () {
		// Start overrides any value set in the Inspector, so the first entry always spawns.
		NewWorldTriggeredFlag = false;

	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player" || collider.gameObject.tag=="Enemy") {

			if(!NewWorldTriggeredFlag)
			{

				int world;

				// The integer Range excludes 4, so world is 1, 2 or 3, each with a one-in-three
				// chance.
				world = Random.Range(1,4);

				if(world == 1)
				{

					Instantiate (World1, TriggerPoint.transform.position, TriggerPoint.transform.rotation);
				}

				if(world == 2)
				{
					
					Instantiate (World2, TriggerPoint.transform.position, TriggerPoint.transform.rotation);
				}
				if(world == 3)
				{
					
					Instantiate (World3, TriggerPoint.transform.position, TriggerPoint.transform.rotation);
				}
				// The flag is never reset, so each instance of this trigger spawns at most one
				// world.
				NewWorldTriggeredFlag = true;
				
			}
		
		}
	}
}
