// Stand-ins for three plug-ins the scripts call: a native OS dialog, an ad service, and an asset's
// navigation script.
using UnityEngine;

/// <summary>A native OS dialog: the stand-in prints it and keeps the last one shown.</summary>
public class MobileNativeMessage
{
    public static MobileNativeMessage last;
    public string title, message;

    public MobileNativeMessage(string title, string message)
    {
        this.title = title;
        this.message = message;
        last = this;
        System.Console.WriteLine("[dialog] " + title + ": " + message);
    }
}

/// <summary>The ad service: the stand-in counts interstitial requests and shows nothing.</summary>
public class AdmobHandlerScript : MonoBehaviour
{
    public int interstitialRequests;

    public void ShowInterstetialGameEnd()
    {
        interstitialRequests++;
    }
}

/// <summary>The navigation script RagdollToggle switches; nothing of its own.</summary>
public class Agent : MonoBehaviour { }
