/*
 * In single-player only, fills a 600-unit stretch from this object's z with random obstacles,
 * rolling-ball triggers and power-ups, each placed at y 0 in one of five lanes.
 */
using UnityEngine;

public class ObstacleGenerator : MonoBehaviour
{

    public GameObject StartPosition;
    public GameObject EndPosition;
    public GameObject Obstacle1;
    public GameObject Obstacle2;
    public GameObject Obstacle3;
    public GameObject Obstacle4;
    public GameObject Obstacle5;
    public GameObject Obstacle6;
    public GameObject Obstacle7;
    public GameObject Obstacle8;
    public GameObject Obstacle9;
    public GameObject RollingBallTrigger;

    public GameObject PowerUp1;
    public GameObject PowerUp2;
    public GameObject PowerUp3;
    public GameObject PowerUp4;

    GameObject tempObstacle;
    void Awake()
    {
        // Unity does not call Start on a disabled component, so disabling it in Awake stops all
        // generation in multiplayer.
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            this.gameObject.GetComponent<ObstacleGenerator>().enabled = false;
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            this.gameObject.GetComponent<ObstacleGenerator>().enabled = true;
        }

    }
    void Start()
    {
        // Creates an empty scene object as the initial value. tempTemplate keeps a handle to it
        // for the Destroy after the loop, because every roll from 1 to 15 replaces tempObstacle
        // before it is used.
        tempObstacle = new GameObject();
        var tempTemplate = tempObstacle;
        var minZPos = this.gameObject.transform.position.z;
        var maxZPos = this.gameObject.transform.position.z + 600;
        var pass = 0;
        while (minZPos < maxZPos)
        {
            pass++;
            Debug.Log(this.gameObject.name + " :" + pass);
            // Integer Random.Range excludes its upper bound, so gaps are 20 to 39. z advances
            // before spawning, so the last item can land up to 39 units past the limit. Starting
            // at z 0, between 16 and 30 items are placed.
            minZPos = minZPos + Random.Range(20, 40);
            // Rolls 1 to 15. Both 10 and 11 pick RollingBallTrigger, giving it 2 in 15 odds
            // against 1 in 15 for each other prefab.
            var random = Random.Range(1, 16);
            if (random == 1)
                tempObstacle = Obstacle1;
            if (random == 2)
                tempObstacle = Obstacle2;
            if (random == 3)
                tempObstacle = Obstacle3;
            if (random == 4)
                tempObstacle = Obstacle4;
            if (random == 5)
                tempObstacle = Obstacle5;
            if (random == 6)
                tempObstacle = Obstacle6;
            if (random == 7)
                tempObstacle = Obstacle7;
            if (random == 8)
                tempObstacle = Obstacle8;
            if (random == 9)
                tempObstacle = Obstacle9;
            if (random == 10)
                tempObstacle = RollingBallTrigger;
            if (random == 11)
                tempObstacle = RollingBallTrigger;
            if (random == 12)
                tempObstacle = PowerUp1;
            if (random == 13)
                tempObstacle = PowerUp2;
            if (random == 14)
                tempObstacle = PowerUp3;
            if (random == 15)
                tempObstacle = PowerUp4;
            // Lanes 1 to 5 map to x = -30, -15, 0, 15 and 30, and each spawn keeps the prefab's
            // own rotation.
            var lane = Random.Range(1, 6);
            if (lane == 1)
            {
                GameObject.Instantiate(tempObstacle, new Vector3(-30, 0, minZPos), tempObstacle.transform.rotation);
            }
            else if (lane == 2)
            {
                GameObject.Instantiate(tempObstacle, new Vector3(-15, 0, minZPos), tempObstacle.transform.rotation);
            }
            else if (lane == 3)
            {
                GameObject.Instantiate(tempObstacle, new Vector3(0, 0, minZPos), tempObstacle.transform.rotation);
            }
            else if (lane == 4)
            {
                GameObject.Instantiate(tempObstacle, new Vector3(15, 0, minZPos), tempObstacle.transform.rotation);
            }
            else if (lane == 5)
            {
                GameObject.Instantiate(tempObstacle, new Vector3(30, 0, minZPos), tempObstacle.transform.rotation);
            }
        }
        GameObject.Destroy(tempTemplate);
    }

}
