using UnityEngine;
using UnityEngine.UI;
public class LoadingPanel : MonoBehaviour {

    public int LoadingTime;
    public GameObject LoadingText;
    public Text Timer;
    public float SceneStartTime;
    int n, m;

    void Start()
    {
        SceneStartTime = Time.time;
        n = 0;
        m = 0;
    }

    void Update()
    {

        // Whole seconds since Start; a change in this value marks one elapsed second.
        n = (int)(Time.time - SceneStartTime);

        if (m != n)
        {
            // Counts down by the seconds elapsed since the last change; nothing clamps it at zero,
            // so it goes negative unless the lobby stops reading it.
            LoadingTime -= n - m;
            Timer.text = "" + LoadingTime;
            m = n;
        }


    }
}
