using UnityEngine;
using UnityEngine.UI;
public class LoadingPanel : MonoBehaviour {

    public int LoadingTime;
    public GameObject LoadingText;
    public Text Timer;
    public float SceneStartTime;
    int elapsedSeconds, countedSeconds;

    void Start()
    {
        SceneStartTime = Time.time;
        elapsedSeconds = 0;
        countedSeconds = 0;
    }

    void Update()
    {

        // Whole seconds since Start; a change in this value means at least one second passed.
        elapsedSeconds = (int)(Time.time - SceneStartTime);

        if (countedSeconds != elapsedSeconds)
        {
            // Counts down by the seconds elapsed since the last change; nothing clamps it at zero,
            // so it goes negative unless the lobby stops reading it.
            LoadingTime -= elapsedSeconds - countedSeconds;
            Timer.text = "" + LoadingTime;
            countedSeconds = elapsedSeconds;
        }


    }
}
