using UnityEngine;
using UnityEngine.UI;

public class WaitingPanelScript : MonoBehaviour
{
    //Used by inspector: for setting interval of time of the loading screen
    public int LoadingTime;
    public GameObject LoadingText;
    public Text Timer;

    public float SceneStartTime;
    private int elapsedSeconds = 0, countedSeconds = 0;

    void Start()
    {
        SceneStartTime = Time.time;
        elapsedSeconds = 0;
        countedSeconds = 0;
    }

    void Update()
    {
        //retrieving the current time that has elapsed since the scene was loaded:
        elapsedSeconds = (int)(Time.time - SceneStartTime);

        // Fires when the whole elapsed seconds change, taking off each second that passed.
        if (countedSeconds != elapsedSeconds)
        {
            LoadingTime -= elapsedSeconds - countedSeconds;
            Timer.text = "" + LoadingTime;
            countedSeconds = elapsedSeconds;
        }

        // Spins the indicator 4 degrees per frame, so its speed depends on frame rate.
        LoadingText.transform.Rotate(new Vector3(0f, 0f, -4f));
    }
}
