/*
 * Carries a static multiplayer switch across scene loads; when it is set, Awake activates the
 * network manager and deactivates the local player controller and AI bots.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MultiPlayerSceneFlag : MonoBehaviour
{
    public static bool multiPlayerFlag;
    public GameObject NetworkManager;
    public GameObject PlayerController;
    public GameObject AIBots;

    void Awake()
    {
        if (multiPlayerFlag)
        {
            NetworkManager.SetActive(true);
            PlayerController.SetActive(false);
            AIBots.SetActive(false);
        }
    }

}
