using UnityEngine;

/// <summary>
/// One per menu scene. The shop and the diamond store play their success sound through the
/// instance that woke last.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager _Instance;
    public AudioClip SuccessSound;

    void Awake()
    {
        _Instance = this;
    }

    public void playSuccessSound()
    {
        GetComponent<AudioSource>().PlayOneShot(SuccessSound);
    }
}
