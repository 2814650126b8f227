/*
 * Runs one race scene. At start it spreads obstacles down the track in multiplayer, places four
 * randomly chosen enemy runners, activates the stored character, and shows each power-up button
 * whose stored count is above zero. Obstacle placement is decided on the client whose lobby name
 * is "Player1". It is sent as buffered Photon RPCs, so each client instantiates the same obstacles
 * from its own prefab array. Pressing a power-up button spends one stored unit, hides the other
 * power-up buttons and starts a once-per-second countdown on the shared static PowerUpTime; when
 * that drops below zero the buttons are rebuilt from the stored counts. Other calls gray out the
 * attack button for a while, mark a timed attack effect sent by another player, freeze the game on
 * race finish and leave to other scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a PhotonView on the same GameObject, since both RPC senders look it up with
/// PhotonView.Get(this) and received RPCs are delivered through it.
/// </summary>
public class GameController: MonoBehaviour
{
    // Placing variables
    public GameObject Player_Ninja;
    public GameObject Player_Cowboy;
    public GameObject Player_Clown;
    public GameObject Player_BruceLee;
    public GameObject Player_Bunny;
    public GameObject Player_Witch;
    public GameObject Player_FantasyGirl;

    /// <summary>
    /// Seconds that AttackTimerFlag stays true after another player's attack-timer RPC arrives.
    /// </summary>
    public float AttackTimerEffectDuration;
    /// <summary>
    /// True only while AttackTimerFlagMultiPlayer is waiting; Start clears it.
    /// </summary>
    public bool AttackTimerFlag;

    /// <summary>
    /// Shown by TriggerRaceFinished at the moment the game is frozen.
    /// </summary>
    public GameObject RaceFinishedPanel;

    /// <summary>
    /// Each power-up has a button object, a Text for the running countdown and a Text for the
    /// stored count. The counts live in PlayerPrefs under TotalDoubleJump, TotalBoosters,
    /// TotalRadius, TotalShields, TotalPotions and TotalTimes, and all six timers rebuild every
    /// button from those keys.
    /// </summary>
    public GameObject DoubleJump;
    public Text DoubleJumpText;
    public Text DoubleJumpAmount;
    public GameObject SpeedBooster;
    public Text SpeedBoosterText;
    public Text SpeedBoosterAmount;
    public GameObject RadiusBlast;
    public Text RadiusBlastText;
    public Text RadiusBlastAmount;
    public GameObject ShieldButton;
    public Text ShieldButtonText;
    public Text ShieldButtonAmount;
    public GameObject HeadStartButton;
    public Text HeadStartButtonText;
    public Text HeadStartButtonAmount;
    public GameObject TimerAttackButton;
    public Text TimerAttackButtonText;
    public Text TimerAttackButtonAmount;
    /// <summary>
    /// Seconds left in the running power-up countdown. Static, so it is shared by all six timers
    /// and by every instance of this class. The timers here only read and decrement it, so it must
    /// already hold the wanted start value when a Show method starts one.
    /// </summary>
    public static int PowerUpTime;

    /// <summary>
    /// Grayed and made unclickable for a given time by DisableAttack.
    /// </summary>
    public GameObject AttackButton;
    public AudioSource BackgroundMusic;

    /// <summary>
    /// Permutation of 0 to 6 built by GenerateRandomIndexes; its first four entries pick which
    /// enemies run.
    /// </summary>
    private int[] RandomIndexes;
    /// <summary>
    /// Must hold at least seven entries, because the shuffled indexes used to address it go up to
    /// 6.
    /// </summary>
    public GameObject[] EnemyPlayers;  


    // Obstales Placiing
    private List<int> ObstaclesPositions;
    private List<int> ObstaclesTypes;
    /// <summary>
    /// Prefabs addressed by the type number carried in GenerateSingleObstacle. Every client needs
    /// the same array in the same order, or a sent index spawns a different obstacle on each
    /// client.
    /// </summary>
    public GameObject[] JungleMapObstacles;
    /// <summary>
    /// Holds only the most recently spawned obstacle; each GenerateSingleObstacle call overwrites
    /// it.
    /// </summary>
    private GameObject ObstacleObject;
    /// <summary>
    /// Largest Z at which an obstacle may be placed; the loop check is inclusive, so an obstacle
    /// can sit exactly at this value.
    /// </summary>
    public float MaxTrackDisatance;
    /// <summary>
    /// Bounds for the step between obstacle Z positions. The integer Random.Range excludes the max,
    /// so steps run from Min to Max minus one. A step of zero would keep the placement loop from
    /// advancing.
    /// </summary>
    public int MinDistanceBetweenObstacles;
    public int MaxDistanceBetweenObstacles;


    // RPCs
    [PunRPC]
    public void GenerateSingleObstacle(float LanePosition, int ZPosition, int ObstacleTypeNumber)
    {
        // Runs on every client that receives the buffered RPC, the sender included. It spawns the
        // chosen prefab at ground height 0, in the given lane X and at track Z; a type number
        // outside JungleMapObstacles throws here.
        ObstacleObject = Instantiate(JungleMapObstacles[ObstacleTypeNumber]);
        ObstacleObject.transform.position = new Vector3(LanePosition, 0, ZPosition);
    }

    /// <summary>
    /// Unity calls this once before the first frame. RandomIndexes has to be allocated before
    /// GenerateRandomIndexes writes into it, and the enemy loop has to come after the shuffle.
    /// </summary>
    void Start()
    {
        AttackTimerFlag = false;

        ObstaclesPositions = new List<int>();
        ObstaclesTypes = new List<int>();
        // Obstacles are placed only in multiplayer; in single-player both lists stay empty and no
        // RPC is sent.
        if (MultiPlayerSceneFlag.multiPlayerFlag)
        {
            // Obstacle positions start at Z 10 and advance by a random step until
            // MaxTrackDisatance is passed. With Min 20 and Max 40 the first obstacle is at 10 and
            // the second somewhere from 30 to 49.
            int i = 10;
            while (i <= MaxTrackDisatance)
            {
                // Every client draws its own positions and types, but only the values drawn on
                // Player1's client are sent. The other clients' lists therefore need not match the
                // obstacles that actually spawn.
                ObstaclesPositions.Add(i);

                // Integer Random.Range excludes its max, so obstacleType is always a valid index
                // into JungleMapObstacles.
                int obstacleType = UnityEngine.Random.Range(0, JungleMapObstacles.Length);
                ObstaclesTypes.Add(obstacleType);


                // Only the client whose lobby name is exactly "Player1" sends obstacles; if no
                // client has that name, none spawn anywhere. AllBufferedViaServer routes each call
                // through the server to every client, the sender too, and keeps it buffered so
                // clients joining later also receive it.
                if (NetworkManager.PlayerNameGivenAtLobby == "Player1")
                {
                    // Draws a lane from 1 to 5, mapped below to X -30, -15, 0, 15 and 30. For
                    // example, a draw of 4 sends X 15 together with the current Z and obstacle
                    // type.
                    int multiplayerLanePosition = UnityEngine.Random.Range(1, 6);

                    if (multiplayerLanePosition == 1)
                    {
                        PhotonView.Get(this).RPC("GenerateSingleObstacle", PhotonTargets.AllBufferedViaServer, new object[] { -30f, i, obstacleType });
                    }
                    if (multiplayerLanePosition == 2)
                    {
                        PhotonView.Get(this).RPC("GenerateSingleObstacle", PhotonTargets.AllBufferedViaServer, new object[] { -15f, i, obstacleType });
                    }
                    if (multiplayerLanePosition == 3)
                    {
                        PhotonView.Get(this).RPC("GenerateSingleObstacle", PhotonTargets.AllBufferedViaServer, new object[] { 0f, i, obstacleType });
                    }
                    if (multiplayerLanePosition == 4)
                    {
                        PhotonView.Get(this).RPC("GenerateSingleObstacle", PhotonTargets.AllBufferedViaServer, new object[] { 15f, i, obstacleType });
                    }
                    if (multiplayerLanePosition == 5)
                    {
                        PhotonView.Get(this).RPC("GenerateSingleObstacle", PhotonTargets.AllBufferedViaServer, new object[] { 30f, i, obstacleType });
                    }
                }
                // The step is drawn after the send, so the Z just sent belongs to this obstacle;
                // the loop ends once i exceeds MaxTrackDisatance.
                i = i + UnityEngine.Random.Range(MinDistanceBetweenObstacles, MaxDistanceBetweenObstacles);
            }
        }

        // Seven slots, one per enemy that the shuffle chooses from.
        RandomIndexes = new int[7];
        GenerateRandomIndexes();

        // Uses the first four shuffled indexes, so four distinct enemies are activated and the
        // other three stay as the scene left them. They get lane X -30, -15, 15 and 30 in turn,
        // which leaves X 0 free. Their scene Z is shifted by +40, +20, -20 and +40, and their Y is
        // kept.
        for (int i = 0; i < 4; i++)
        {
            if (i == 0)
            {
                EnemyPlayers[RandomIndexes[i]].SetActive(true);
                EnemyPlayers[RandomIndexes[i]].transform.position = new Vector3(-30, EnemyPlayers[RandomIndexes[i]].transform.position.y, EnemyPlayers[RandomIndexes[i]].transform.position.z + 40);
            }
            if (i == 1)
            {
                EnemyPlayers[RandomIndexes[i]].SetActive(true);
                EnemyPlayers[RandomIndexes[i]].transform.position = new Vector3(-15, EnemyPlayers[RandomIndexes[i]].transform.position.y, EnemyPlayers[RandomIndexes[i]].transform.position.z + 20);
            }
            if (i == 2)
            {
                EnemyPlayers[RandomIndexes[i]].SetActive(true);
                EnemyPlayers[RandomIndexes[i]].transform.position = new Vector3(15, EnemyPlayers[RandomIndexes[i]].transform.position.y, EnemyPlayers[RandomIndexes[i]].transform.position.z - 20);
            }
            if (i == 3)
            {
                EnemyPlayers[RandomIndexes[i]].SetActive(true);
                EnemyPlayers[RandomIndexes[i]].transform.position = new Vector3(30, EnemyPlayers[RandomIndexes[i]].transform.position.y, EnemyPlayers[RandomIndexes[i]].transform.position.z + 40);
            }
        }
        // The stored flag defaults to 0, so with no saved value the music volume is left as set in
        // the scene; a stored 1 sets it to zero.
        if (PlayerPrefs.GetInt("ismusicon", 0) == 1)
        {
            BackgroundMusic.volume = 0.0f;
        }
        // With the default "Ninja", a first run with nothing saved activates the Ninja. Each check
        // is independent, so a known name activates exactly one character and an unknown name
        // activates none.
        if (PlayerPrefs.GetString("SelectedCharacter", "Ninja") == "Ninja")
        {
            Player_Ninja.SetActive(true);
        }
        if (PlayerPrefs.GetString("SelectedCharacter", "Ninja") == "Cowboy")
        {
            Player_Cowboy.SetActive(true);
        }
        if (PlayerPrefs.GetString("SelectedCharacter", "Ninja") == "Clown")
        {
            Player_Clown.SetActive(true);
        }
        if (PlayerPrefs.GetString("SelectedCharacter", "Ninja") == "BruceLee")
        {
            Player_BruceLee.SetActive(true);
        }
        if (PlayerPrefs.GetString("SelectedCharacter", "Ninja") == "Bunny")
        {
            Player_Bunny.SetActive(true);
        }
        if (PlayerPrefs.GetString("SelectedCharacter", "Ninja") == "Witch")
        {
            Player_Witch.SetActive(true);
        }
        if (PlayerPrefs.GetString("SelectedCharacter", "Ninja") == "FantasyGirl")
        {
            Player_FantasyGirl.SetActive(true);
        }

        // Power Ups
        if (PlayerPrefs.GetInt("TotalDoubleJump", 0) > 0)
        {
            DoubleJump.SetActive(true);
            DoubleJumpText.enabled = false;
            DoubleJumpAmount.text = "" + PlayerPrefs.GetInt("TotalDoubleJump", 0);
        }
        if (PlayerPrefs.GetInt("TotalBoosters", 0) > 0)
        {
            SpeedBooster.SetActive(true);
            SpeedBoosterText.enabled = false;
            SpeedBoosterAmount.text = "" + PlayerPrefs.GetInt("TotalBoosters", 0);
        }
        if (PlayerPrefs.GetInt("TotalRadius", 0) > 0)
        {
            RadiusBlast.SetActive(true);
            RadiusBlastText.enabled = false;
            RadiusBlastAmount.text = "" + PlayerPrefs.GetInt("TotalRadius", 0);
        }
        if (PlayerPrefs.GetInt("TotalShields", 0) > 0)
        {
            ShieldButton.SetActive(true);
            ShieldButtonText.enabled = false;
            ShieldButtonAmount.text = "" + PlayerPrefs.GetInt("TotalShields", 0);
        }
        if (PlayerPrefs.GetInt("TotalPotions", 0) > 0)
        {
            HeadStartButton.SetActive(true);
            HeadStartButtonText.enabled = false;
            HeadStartButtonAmount.text = "" + PlayerPrefs.GetInt("TotalPotions", 0);
        }
        if (PlayerPrefs.GetInt("TotalTimes", 0) > 0)
        {
            TimerAttackButton.SetActive(true);
            TimerAttackButtonText.enabled = false;
            TimerAttackButtonAmount.text = "" + PlayerPrefs.GetInt("TotalTimes", 0);
        }
    }


    /// <summary>
    /// Called on the local client to start the attack-timer effect on the other players. The
    /// sender's lobby name travels with the RPC so each receiver can tell whether it sent the call
    /// itself.
    /// </summary>
    public void AttackTimerFlagRPC()
    {
        PhotonView.Get(this).RPC("AttackTimerFlagExecute", PhotonTargets.AllBufferedViaServer, new object[] { NetworkManager.PlayerNameGivenAtLobby });
    }

    [PunRPC]
    void AttackTimerFlagExecute(string name)
    {
        Debug.Log("AttackTimerFlagExecute");
        // The RPC goes via the server to all clients, so the sender runs this too, and the name
        // check makes it skip its own effect. Any players sharing one lobby name would all skip
        // it.
        if (name != NetworkManager.PlayerNameGivenAtLobby)
        {
            Debug.Log("name =" + name);
            // Uses the string form of StartCoroutine, so the name must match
            // AttackTimerFlagMultiPlayer exactly.
            StartCoroutine("AttackTimerFlagMultiPlayer");
        }
    }
    IEnumerator AttackTimerFlagMultiPlayer()
    {
        // Sets the flag, waits AttackTimerEffectDuration seconds of scaled game time, then clears
        // it; while Time.timeScale is 0 the wait does not advance.
        Debug.Log("AttackTimerFlagMultiPlayer");
        AttackTimerFlag = true;
        yield return new WaitForSeconds(AttackTimerEffectDuration);
        AttackTimerFlag = false;
    }

    /// <summary>
    /// Runs every frame; GetKeyDown is true only on the frame the key goes down, so one press
    /// triggers one scene load.
    /// </summary>
    public void Update()
    {
        // On Android, KeyCode.Escape is the back button. Pressing it leaves the race at once for
        // character selection, unfrozen as OnClickMainMenu leaves it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Time.timeScale = 1;
            Application.LoadLevel("CharacterSelectionScene");
        }
    }

    /// <summary>
    /// Fills RandomIndexes with 0 to 6 and shuffles it in place with Fisher–Yates. Walking n down
    /// from 6 to 1, slot n is swapped with a random slot k from 0 to n, so each of the 5040 orders
    /// is equally likely given the generator.
    /// </summary>
    public void GenerateRandomIndexes()
    {
        for (int i = 0; i < 7; i++)
        {
            RandomIndexes[i] = i;
        }

        // System.Random without a seed is seeded from the clock, so enemy choice varies between
        // races. It is separate from the UnityEngine.Random used for obstacles and power-up steps.
        System.Random rng = new System.Random();
        int k;
        int n = RandomIndexes.Length;
        while (n > 1)
        {
            n--;
            // Next(n + 1) returns 0 to n inclusive. With n at 6 that is any of the seven slots,
            // and k equal to n leaves the value where it is.
            k = rng.Next(n + 1);
            int value = RandomIndexes[k];
            RandomIndexes[k] = RandomIndexes[n];
            RandomIndexes[n] = value;
        }
    }

    // PowerUpTimers

    IEnumerator DoubleJumpTimer()
    {
        // Shows PowerUpTime, waits one second of scaled time, then decrements it, starting a fresh
        // copy of itself while the value is still 0 or more. A start value of 3 shows 3, 2, 1 and
        // 0, and the buttons are restored after four seconds when the value reaches -1.
        DoubleJumpText.text = "" + PowerUpTime;
        yield return new WaitForSeconds(1.0f);
        PowerUpTime--;
        // Each step starts a new coroutine instead of looping inside this one; the current
        // coroutine then runs to its end and stops.
        if (PowerUpTime >= 0)
        {
            StartCoroutine("DoubleJumpTimer");
        }
        // Countdown over: each power-up button is shown again if its stored count is above zero
        // and hidden otherwise, and every countdown text is switched off.
        if (PowerUpTime < 0)
        {
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) > 0)
            {
                DoubleJump.SetActive(true);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) <= 0)
            {
                DoubleJump.SetActive(false);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) > 0)
            {
                SpeedBooster.SetActive(true);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) <= 0)
            {
                SpeedBooster.SetActive(false);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) > 0)
            {
                RadiusBlast.SetActive(true);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) <= 0)
            {
                RadiusBlast.SetActive(false);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) > 0)
            {
                ShieldButton.SetActive(true);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) <= 0)
            {
                ShieldButton.SetActive(false);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) > 0)
            {
                HeadStartButton.SetActive(true);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) <= 0)
            {
                HeadStartButton.SetActive(false);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) > 0)
            {
                TimerAttackButton.SetActive(true);
                TimerAttackButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) <= 0)
            {
                TimerAttackButton.SetActive(false);
                TimerAttackButtonText.enabled = false;
            }
            // The used button is re-colored and made clickable even if it was just hidden for a
            // count of zero, so it works whenever it is next shown.
            DoubleJump.GetComponent<Image>().color = Color.white;
            DoubleJump.GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// Spends one double jump and starts its countdown. The Button component is disabled first, so
    /// presses do nothing until DoubleJumpTimer re-enables it. The other five power-up buttons are
    /// hidden, so only one countdown runs on the shared PowerUpTime.
    /// </summary>
    public void ShowDoubleJumpTimer()
    {
        DoubleJump.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(true);
        DoubleJumpText.enabled = true;
        DoubleJump.GetComponent<Image>().color = Color.gray;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        // No lower-bound check here; this class shows the button only while the stored count is
        // above zero. The new count is saved first, then the label is refreshed from it.
        PlayerPrefs.SetInt("TotalDoubleJump", PlayerPrefs.GetInt("TotalDoubleJump", 0) - 1);
        DoubleJumpAmount.text = "" + PlayerPrefs.GetInt("TotalDoubleJump", 0);
        // Started last, after the UI is set up; the string overload means the name must match
        // DoubleJumpTimer.
        StartCoroutine("DoubleJumpTimer");
    }

    /// <summary>
    /// Same steps as ShowDoubleJumpTimer, for the local player in a multiplayer race; nothing here
    /// is sent to other clients.
    /// </summary>
    public void ShowDoubleJumpTimerMultiPlayerGamePlayer()
    {
        DoubleJump.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(true);
        DoubleJumpText.enabled = true;
        DoubleJump.GetComponent<Image>().color = Color.gray;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalDoubleJump", PlayerPrefs.GetInt("TotalDoubleJump", 0) - 1);
        DoubleJumpAmount.text = "" + PlayerPrefs.GetInt("TotalDoubleJump", 0);

        StartCoroutine("DoubleJumpTimer");
    }
    public void ShowDoubleJumpTimerMultiPlayerOtherPlayer()
    {

    }

    IEnumerator SpeedBoosterTimer()
    {
        // Same countdown as DoubleJumpTimer, shown on SpeedBoosterText. When PowerUpTime drops
        // below zero, every button is rebuilt from its stored count and the speed booster button
        // becomes clickable and white again.
        SpeedBoosterText.text = "" + PowerUpTime;
        yield return new WaitForSeconds(1.0f);
        PowerUpTime--;
        if (PowerUpTime >= 0)
        {
            StartCoroutine("SpeedBoosterTimer");
        }
        if (PowerUpTime < 0)
        {
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) > 0)
            {
                DoubleJump.SetActive(true);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) <= 0)
            {
                DoubleJump.SetActive(false);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) > 0)
            {
                SpeedBooster.SetActive(true);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) <= 0)
            {
                SpeedBooster.SetActive(false);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) > 0)
            {
                RadiusBlast.SetActive(true);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) <= 0)
            {
                RadiusBlast.SetActive(false);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) > 0)
            {
                ShieldButton.SetActive(true);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) <= 0)
            {
                ShieldButton.SetActive(false);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) > 0)
            {
                HeadStartButton.SetActive(true);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) <= 0)
            {
                HeadStartButton.SetActive(false);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) > 0)
            {
                TimerAttackButton.SetActive(true);
                TimerAttackButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) <= 0)
            {
                TimerAttackButton.SetActive(false);
                TimerAttackButtonText.enabled = false;
            }
            SpeedBooster.GetComponent<Image>().color = Color.white;
            SpeedBooster.GetComponent<Button>().enabled = true;
        }
    }

    public void ShowSpeedBoosterTimer()
    {
        // Spends one speed booster: the button is disabled and grayed, the others are hidden, the
        // lowered TotalBoosters count is saved and shown, and SpeedBoosterTimer starts.
        SpeedBooster.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(true);
        SpeedBoosterText.enabled = true;
        SpeedBooster.GetComponent<Image>().color = Color.gray;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalBoosters", PlayerPrefs.GetInt("TotalBoosters", 0) - 1);
        SpeedBoosterAmount.text = "" + PlayerPrefs.GetInt("TotalBoosters", 0);
        StartCoroutine("SpeedBoosterTimer");
    }
    public void ShowSpeedBoosterTimerMultiPlayerGamePlayer()
    {
        // Same steps as ShowSpeedBoosterTimer, for the local multiplayer player; nothing is sent
        // over the network.
        SpeedBooster.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(true);
        SpeedBoosterText.enabled = true;
        SpeedBooster.GetComponent<Image>().color = Color.gray;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalBoosters", PlayerPrefs.GetInt("TotalBoosters", 0) - 1);
        SpeedBoosterAmount.text = "" + PlayerPrefs.GetInt("TotalBoosters", 0);
        StartCoroutine("SpeedBoosterTimer");
    }
    public void ShowSpeedBoosterTimerMultiPlayerGameOther()
    {

    }
    IEnumerator RadiusBlastTimer()
    {
        // Same countdown as DoubleJumpTimer, shown on RadiusBlastText. When PowerUpTime drops
        // below zero, every button is rebuilt from its stored count and the radius blast button
        // becomes usable again.
        RadiusBlastText.text = "" + PowerUpTime;
        yield return new WaitForSeconds(1.0f);
        PowerUpTime--;
        if (PowerUpTime >= 0)
        {
            StartCoroutine("RadiusBlastTimer");
        }
        if (PowerUpTime < 0)
        {
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) > 0)
            {
                DoubleJump.SetActive(true);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) <= 0)
            {
                DoubleJump.SetActive(false);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) > 0)
            {
                SpeedBooster.SetActive(true);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) <= 0)
            {
                SpeedBooster.SetActive(false);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) > 0)
            {
                RadiusBlast.SetActive(true);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) <= 0)
            {
                RadiusBlast.SetActive(false);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) > 0)
            {
                ShieldButton.SetActive(true);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) <= 0)
            {
                ShieldButton.SetActive(false);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) > 0)
            {
                HeadStartButton.SetActive(true);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) <= 0)
            {
                HeadStartButton.SetActive(false);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) > 0)
            {
                TimerAttackButton.SetActive(true);
                TimerAttackButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) <= 0)
            {
                TimerAttackButton.SetActive(false);
                TimerAttackButtonText.enabled = false;
            }
            RadiusBlast.GetComponent<Image>().color = Color.white;
            RadiusBlast.GetComponent<Button>().enabled = true;
        }
    }

    public void ShowRadiusBlastTimer()
    {
        // Spends one radius blast: the button is disabled and grayed, the others are hidden, the
        // lowered TotalRadius count is saved and shown, and RadiusBlastTimer starts.
        RadiusBlast.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(true);
        RadiusBlastText.enabled = true;
        RadiusBlast.GetComponent<Image>().color = Color.gray;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalRadius", PlayerPrefs.GetInt("TotalRadius", 0) - 1);
        RadiusBlastAmount.text = "" + PlayerPrefs.GetInt("TotalRadius", 0);
        StartCoroutine("RadiusBlastTimer");
    }

    public void ShowRadiusBlastTimerMultiPlayerGamePlayer()
    {
        // Same steps as ShowRadiusBlastTimer, for the local multiplayer player; nothing is sent
        // over the network.
        RadiusBlast.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(true);
        RadiusBlastText.enabled = true;
        RadiusBlast.GetComponent<Image>().color = Color.gray;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalRadius", PlayerPrefs.GetInt("TotalRadius", 0) - 1);
        RadiusBlastAmount.text = "" + PlayerPrefs.GetInt("TotalRadius", 0);
        StartCoroutine("RadiusBlastTimer");
    }

    public void ShowRadiusBlastTimerMultiPlayerGameOther()
    {

    }

    IEnumerator ShieldButtonTimer()
    {
        // Same countdown as DoubleJumpTimer, shown on ShieldButtonText. When PowerUpTime drops
        // below zero, every button is rebuilt from its stored count and the shield button becomes
        // usable again.
        ShieldButtonText.text = "" + PowerUpTime;
        yield return new WaitForSeconds(1.0f);
        PowerUpTime--;
        if (PowerUpTime >= 0)
        {
            StartCoroutine("ShieldButtonTimer");
        }
        if (PowerUpTime < 0)
        {
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) > 0)
            {
                DoubleJump.SetActive(true);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) <= 0)
            {
                DoubleJump.SetActive(false);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) > 0)
            {
                SpeedBooster.SetActive(true);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) <= 0)
			{
				SpeedBooster.SetActive(false);
				SpeedBoosterText.enabled = false; ;
			}
			if (PlayerPrefs.GetInt("TotalRadius", 0) > 0)
			{
				RadiusBlast.SetActive(true);
				RadiusBlastText.enabled = false;
			}
			if (PlayerPrefs.GetInt("TotalRadius", 0) <= 0)
			{
				RadiusBlast.SetActive(false);
				RadiusBlastText.enabled = false;
			}
			if (PlayerPrefs.GetInt("TotalShields", 0) > 0)
			{
				ShieldButton.SetActive(true);
				ShieldButtonText.enabled = false;
			}
			if (PlayerPrefs.GetInt("TotalShields", 0) <= 0)
			{
				ShieldButton.SetActive(false);
				ShieldButtonText.enabled = false;
			}
			if (PlayerPrefs.GetInt("TotalPotions", 0) > 0)
			{
				HeadStartButton.SetActive(true);
				HeadStartButtonText.enabled = false;
			}
			if (PlayerPrefs.GetInt("TotalPotions", 0) <= 0)
			{
				HeadStartButton.SetActive(false);
				HeadStartButtonText.enabled = false;
			}
			if (PlayerPrefs.GetInt("TotalTimes", 0) > 0)
			{
				TimerAttackButton.SetActive(true);
				TimerAttackButtonText.enabled = false;
			}
			if (PlayerPrefs.GetInt("TotalTimes", 0) <= 0)
			{
				TimerAttackButton.SetActive(false);
				TimerAttackButtonText.enabled = false;
			}
			ShieldButton.GetComponent<Image>().color = Color.white;
			ShieldButton.GetComponent<Button>().enabled = true;
        }
    }

    public void ShowShieldButtonTimer()
    {
        // Spends one shield: the button is disabled and grayed, the others are hidden, the lowered
        // TotalShields count is saved and shown, and ShieldButtonTimer starts.
        ShieldButton.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(true);
        ShieldButtonText.enabled = true;
        ShieldButton.GetComponent<Image>().color = Color.gray;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalShields", PlayerPrefs.GetInt("TotalShields", 0) - 1);
        ShieldButtonAmount.text = "" + PlayerPrefs.GetInt("TotalShields", 0);
        StartCoroutine("ShieldButtonTimer");
    }

    public void ShowShieldButtonTimerMultiPlayerGamePlayer()
    {
        // Same steps as ShowShieldButtonTimer, for the local multiplayer player; nothing is sent
        // over the network.
        ShieldButton.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(true);
        ShieldButtonText.enabled = true;
        ShieldButton.GetComponent<Image>().color = Color.gray;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalShields", PlayerPrefs.GetInt("TotalShields", 0) - 1);
        ShieldButtonAmount.text = "" + PlayerPrefs.GetInt("TotalShields", 0);
        StartCoroutine("ShieldButtonTimer");
    }

    public void ShowShieldButtonTimerMultiPlayerGameOther()
    {

    }

    IEnumerator HeadStartButtonTimer()
    {
        // Same countdown as DoubleJumpTimer, shown on HeadStartButtonText. When PowerUpTime drops
        // below zero, every button is rebuilt from its stored count and the head start button
        // becomes usable again.
        HeadStartButtonText.text = "" + PowerUpTime;
        yield return new WaitForSeconds(1.0f);
        PowerUpTime--;
        if (PowerUpTime >= 0)
        {
            StartCoroutine("HeadStartButtonTimer");
        }
        if (PowerUpTime < 0)
        {
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) > 0)
            {
                DoubleJump.SetActive(true);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) <= 0)
            {
                DoubleJump.SetActive(false);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) > 0)
            {
                SpeedBooster.SetActive(true);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) <= 0)
            {
                SpeedBooster.SetActive(false);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) > 0)
            {
                RadiusBlast.SetActive(true);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) <= 0)
            {
                RadiusBlast.SetActive(false);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) > 0)
            {
                ShieldButton.SetActive(true);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) <= 0)
            {
                ShieldButton.SetActive(false);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) > 0)
            {
                HeadStartButton.SetActive(true);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) <= 0)
            {
                HeadStartButton.SetActive(false);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) > 0)
            {
                TimerAttackButton.SetActive(true);
                TimerAttackButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) <= 0)
            {
                TimerAttackButton.SetActive(false);
                TimerAttackButtonText.enabled = false;
            }
            HeadStartButton.GetComponent<Image>().color = Color.white;
            HeadStartButton.GetComponent<Button>().enabled = true;
        }
    }

    public void ShowHeadStartButtonTimer()
    {
        // Spends one unit from the TotalPotions key: the button is disabled and grayed, the others
        // are hidden, the lowered count is saved and shown, and HeadStartButtonTimer starts.
        HeadStartButton.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(true);
        HeadStartButtonText.enabled = true;
        HeadStartButton.GetComponent<Image>().color = Color.gray;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalPotions", PlayerPrefs.GetInt("TotalPotions", 0) - 1);
        HeadStartButtonAmount.text = "" + PlayerPrefs.GetInt("TotalPotions", 0);
        StartCoroutine("HeadStartButtonTimer");
    }

    public void ShowHeadStartButtonTimerMultiPlayerGamePlayer()
    {
        // Same steps as ShowHeadStartButtonTimer, for the local multiplayer player; nothing is
        // sent over the network.
        HeadStartButton.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(true);
        HeadStartButtonText.enabled = true;
        HeadStartButton.GetComponent<Image>().color = Color.gray;
        TimerAttackButton.SetActive(false);
        TimerAttackButtonText.enabled = false;
        PlayerPrefs.SetInt("TotalPotions", PlayerPrefs.GetInt("TotalPotions", 0) - 1);
        HeadStartButtonAmount.text = "" + PlayerPrefs.GetInt("TotalPotions", 0);
        StartCoroutine("HeadStartButtonTimer");
    }

    public void ShowHeadStartButtonTimerMultiPlayerGameOther()
    {

    }


    IEnumerator TimerAttackButtonTimer()
    {
        // Same countdown as DoubleJumpTimer, shown on TimerAttackButtonText. When PowerUpTime
        // drops below zero, every button is rebuilt from its stored count and the timer attack
        // button becomes usable again.
        TimerAttackButtonText.text = "" + PowerUpTime;
        yield return new WaitForSeconds(1.0f);
        PowerUpTime--;
        if (PowerUpTime >= 0)
        {
            StartCoroutine("TimerAttackButtonTimer");
        }
        if (PowerUpTime < 0)
        {
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) > 0)
            {
                DoubleJump.SetActive(true);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalDoubleJump", 0) <= 0)
            {
                DoubleJump.SetActive(false);
                DoubleJumpText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) > 0)
            {
                SpeedBooster.SetActive(true);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalBoosters", 0) <= 0)
            {
                SpeedBooster.SetActive(false);
                SpeedBoosterText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) > 0)
            {
                RadiusBlast.SetActive(true);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalRadius", 0) <= 0)
            {
                RadiusBlast.SetActive(false);
                RadiusBlastText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) > 0)
            {
                ShieldButton.SetActive(true);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalShields", 0) <= 0)
            {
                ShieldButton.SetActive(false);
                ShieldButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) > 0)
            {
                HeadStartButton.SetActive(true);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalPotions", 0) <= 0)
            {
                HeadStartButton.SetActive(false);
                HeadStartButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) > 0)
            {
                TimerAttackButton.SetActive(true);
                TimerAttackButtonText.enabled = false;
            }
            if (PlayerPrefs.GetInt("TotalTimes", 0) <= 0)
            {
                TimerAttackButton.SetActive(false);
                TimerAttackButtonText.enabled = false;
            }
            TimerAttackButton.GetComponent<Image>().color = Color.white;
            TimerAttackButton.GetComponent<Button>().enabled = true;
        }
    }

    public void ShowTimerAttackButtonTimer()
    {
        // Spends one unit from the TotalTimes key: the button is disabled and grayed, the others
        // are hidden, the lowered count is saved and shown, and TimerAttackButtonTimer starts.
        TimerAttackButton.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(true);
        TimerAttackButtonText.enabled = true;
        TimerAttackButton.GetComponent<Image>().color = Color.gray;

        PlayerPrefs.SetInt("TotalTimes", PlayerPrefs.GetInt("TotalTimes", 0) - 1);
        TimerAttackButtonAmount.text = "" + PlayerPrefs.GetInt("TotalTimes", 0);
        StartCoroutine("TimerAttackButtonTimer");
    }
    public void ShowTimerAttackButtonTimerMultiPlayerGamePlayer()
    {
        // Same steps as ShowTimerAttackButtonTimer, for the local multiplayer player. This does
        // not call AttackTimerFlagRPC, so other clients are told nothing from here.
        TimerAttackButton.GetComponent<Button>().enabled = false;
        DoubleJump.SetActive(false);
        DoubleJumpText.enabled = false;
        SpeedBooster.SetActive(false);
        SpeedBoosterText.enabled = false;
        RadiusBlast.SetActive(false);
        RadiusBlastText.enabled = false;
        ShieldButton.SetActive(false);
        ShieldButtonText.enabled = false;
        HeadStartButton.SetActive(false);
        HeadStartButtonText.enabled = false;
        TimerAttackButton.SetActive(true);
        TimerAttackButtonText.enabled = true;
        TimerAttackButton.GetComponent<Image>().color = Color.gray;

        PlayerPrefs.SetInt("TotalTimes", PlayerPrefs.GetInt("TotalTimes", 0) - 1);
        TimerAttackButtonAmount.text = "" + PlayerPrefs.GetInt("TotalTimes", 0);
        StartCoroutine("TimerAttackButtonTimer");
    }







    public void ShowTimerAttackButtonTimerMultiPlayerGameOther()
    {

    }
    IEnumerator DisableAttack(float f)
    {
        // Grays the attack button and makes it unclickable, waits f seconds of scaled time, then
        // restores it. Each call starts its own copy, and each copy re-enables the button when its
        // own wait ends.
        AttackButton.GetComponent<Image>().color = Color.gray;
        AttackButton.GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(f);
        AttackButton.GetComponent<Image>().color = Color.white;
        AttackButton.GetComponent<Button>().enabled = true;
    }

    public void TriggerDisableAttackButton(float f)
    {
        // Lets other scripts block the attack button for f seconds. The string overload of
        // StartCoroutine passes f as the single argument that DisableAttack takes.
        StartCoroutine("DisableAttack", f);
    }

    // Race Finish Functions
    public void TriggerRaceFinished()
    {
        // The panel is shown before the freeze. With Time.timeScale at 0, every WaitForSeconds in
        // this class stops advancing, so running countdowns, the attack cooldown and the
        // attack-timer effect all halt while the panel is up.
        RaceFinishedPanel.SetActive(true);
        Time.timeScale = 0;
    }

    // On Click Functions
    public void OnClickMainMenu()
    {
        // Time.timeScale carries over across scene loads, so it is set back to 1 before leaving a
        // race that TriggerRaceFinished may have frozen.
        Time.timeScale = 1;
        // Needs an object named AdmobHandler carrying AdmobHandlerScript in the scene; if Find
        // returns null, this line throws and MainMenu is not loaded.
        GameObject.Find("AdmobHandler").GetComponent<AdmobHandlerScript>().ShowInterstetialGameEnd();
        Application.LoadLevel("MainMenu");
    }
}
