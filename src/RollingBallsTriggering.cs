/*
 * Object and enemy contact with this trigger spawns one random hazard ahead of it. The hazard is a
 * left or right rolling-ball set, or an arrow container in one of five lanes. A seven-second
 * cooldown stops repeated entries from spawning again. Each spawn is parented to this object, so
 * it follows this object's transform and is destroyed with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RollingBallsTriggering : MonoBehaviour {

	public GameObject LeftRollingBalls;
	public GameObject RightRollingBalls;

	public GameObject ArrowContainer;
	public GameObject ArrowContainer2;
	public GameObject ArrowContainer3;
	public GameObject ArrowContainer4;
	public GameObject ArrowContainer5;

	/// <summary>
	/// Gate for spawning: true when ready. DelayRolling sets it false for seven seconds after each
	/// spawn.
	/// </summary>
	public bool RollingFlag;

	// Use this for initialization
	void Start () {

		RollingFlag = true;

	}
	/// <summary>
	/// Cooldown coroutine that clears the flag, waits 7 seconds of scaled time and sets it again.
	/// </summary>
	IEnumerator DelayRolling()
	{

		RollingFlag = false;
		yield return new WaitForSeconds(7);

		RollingFlag = true;
			

	


	}

	void OnTriggerEnter(Collider collider)
	{


		if (collider.tag == "Player" || collider.tag=="Enemy") {

			if(RollingFlag){

				// The coroutine clears the flag at once, before the spawn below, so any further
				// entry in the next 7 seconds finds RollingFlag false and spawns nothing.
				StartCoroutine("DelayRolling");

				int obstacle;
				// The integer Range excludes its upper bound, so obstacle is 1, 2 or 3, each with
				// equal chance.
				obstacle = Random.Range (1, 4);

				if(obstacle==1)
				{
					// Left balls appear at x = 30, between 100 and 300 units ahead of this trigger
					// on z. They use this object's rotation.
					GameObject rolling = Instantiate(LeftRollingBalls,new Vector3(30,0,gameObject.transform.position.z+Random.Range(100f,300f)),gameObject.transform.rotation);
					rolling.transform.parent = gameObject.transform;
				}

				if(obstacle==2)
				{
					// Right balls mirror that placement at x = -30.
					GameObject rolling = Instantiate(RightRollingBalls,new Vector3(-30,0,gameObject.transform.position.z+Random.Range(100f,300f)),gameObject.transform.rotation);
					rolling.transform.parent = gameObject.transform;
					
				}

				if(obstacle==3)
				{	
					
					
					// Only scenes whose name contains "City" choose among the five arrow
					// containers. Other scenes always use the first one.
					if(Application.loadedLevelName.Contains("City") ){
						
						// This default is kept only if no branch below matches. Because arrow is
						// always 1 to 5, one of them always does.
						GameObject arrowobject = ArrowContainer;
						
						int arrow = Random.Range (1, 6);
						
						if(arrow==1)
						{
							
							arrowobject = ArrowContainer;
						}
						
						
						if(arrow==2)
						{
							arrowobject = ArrowContainer2;
						}
						
						if(arrow==3)
						{
							arrowobject = ArrowContainer3;
						}
						
						if(arrow==4)
						{
							arrowobject = ArrowContainer4;
						}
						if(arrow==5)
						{
							arrowobject = ArrowContainer5;
						}
						
						int lane;
						
						// Lane 1 to 5 maps to x = -30, -15, 0, 15, 30, which is 15 units apart.
						// For example, lane 4 gives x = 15.
						lane = Random.Range (1, 6);
						
						
						
						if(lane==1)
						{
							// Arrows spawn farther out than the balls, 400 to 800 units ahead, so
							// they arrive later.
							GameObject rolling = Instantiate(arrowobject,new Vector3(-30,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==2)
						{
							GameObject rolling = Instantiate(arrowobject,new Vector3(-15,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==3)
						{
							GameObject rolling = Instantiate(arrowobject,new Vector3(0,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==4)
						{
							GameObject rolling = Instantiate(arrowobject,new Vector3(15,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==5)
						{
							GameObject rolling = Instantiate(arrowobject,new Vector3(30,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}

					}
					
					else{
						// Same five-lane placement as above, but always with ArrowContainer.
						int lane;
						lane = Random.Range (1, 6);
						
						if(lane==1)
						{
							GameObject rolling = Instantiate(ArrowContainer,new Vector3(-30,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==2)
						{
							GameObject rolling = Instantiate(ArrowContainer,new Vector3(-15,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==3)
						{
							GameObject rolling = Instantiate(ArrowContainer,new Vector3(0,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==4)
						{
							GameObject rolling = Instantiate(ArrowContainer,new Vector3(15,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}
						if(lane==5)
						{
							GameObject rolling = Instantiate(ArrowContainer,new Vector3(30,0,gameObject.transform.position.z+Random.Range(400f,800f)),gameObject.transform.rotation);
							rolling.transform.parent = gameObject.transform;
						}

					}
				}
			}
		}
	}
}
