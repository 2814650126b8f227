/*
 * Keeps the finishing order at a race finish trigger. AI racers are frozen and counted as they
 * cross. When the player crosses, they get a position and a diamond reward saved to PlayerPrefs,
 * race totals and mission flags are updated, and the GameController is told the race is over. One
 * counter, currentPlayersReached, is shared by three sources: enemy crossings, the local player's
 * own crossing and the RPC sent by other clients. The player's position is that counter's value
 * just after the player's own increment. Start must run first so the counters and the reward text
 * begin at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishLineScript : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until the player is placed, then holds their 1-based finishing position for the rest
    /// of the race.
    /// </summary>
    public int playerPosition = 0;
    /// <summary>
    /// Finishers seen by this client so far: enemies, the local player and remote players reported
    /// by RPC.
    /// </summary>
    public int currentPlayersReached;
    public Text playerPositionText;
    

    /// <summary>
    /// Diamonds granted for this race. It stays 0 until the player finishes, then matches the
    /// amount added to TotalDiamonds.
    /// </summary>
    public int Reward;
    public Text RewardText;

    // Start is called before the first frame update
    void Start()
    {
   
        // Zeroing the counters here means a scene that is loaded again starts its order from first
        // place, and the reward label reads 0 until the player places.
        Reward = 0;
        playerPosition = 0;
        currentPlayersReached = 0;
        RewardText.text = Reward.ToString();
    }

    /// <summary>
    /// Unity calls this for each collider entering the trigger. An object can enter more than once,
    /// so each branch guards against counting it twice.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        // The FinishLineBoolean check means an enemy is counted only on its first entry, even if
        // it touches the trigger again.
        if (collider.tag == "Enemy" && !collider.gameObject.GetComponent<EnemyAI>().FinishLineBoolean)
        {
            // The flag is set before the increment so any later entry by this enemy fails the
            // guard above.
            collider.gameObject.GetComponent<EnemyAI>().FinishLineBoolean = true;
            currentPlayersReached += 1;
            // The stored original and booster speeds are zeroed along with the current one.
            // Copying either back into EnemySpeed still leaves the enemy at 0.
            collider.gameObject.GetComponent<EnemyAI>().enabled = false;
            collider.gameObject.GetComponent<EnemyAI>().EnemySpeed = 0f;
            collider.gameObject.GetComponent<EnemyAI>().OriginalEnemySpeed = 0f;
            collider.gameObject.GetComponent<EnemyAI>().SpeedBoosterSpeed = 0f;
            collider.gameObject.GetComponent<EnemyAI>().OriginalSpeedBoosterSpeeed = 0f;
            
        }

        // playerPosition is 0 until the player is placed, so a second crossing scores nothing.
        if(collider.tag == "Player" && playerPosition == 0)
        {
            if (MultiPlayerSceneFlag.multiPlayerFlag == true)
            {
                // PhotonView.Get(this) finds the view on this object, which the RPC call needs.
                PhotonView photonView = PhotonView.Get(this);
                // Only a player object whose name contains "Mee" is scored here. Any other player
                // object entering this trigger in multiplayer changes nothing.
                if (collider.gameObject.name.Contains("Mee"))
                {
                    // OthersBuffered runs IncrementcurrentPlayersReached on every other client,
                    // and on clients that join later, so each raises its own count. If one remote
                    // racer already finished, this client's count is 1, so this player becomes
                    // position 2.
                    photonView.RPC("IncrementcurrentPlayersReached", PhotonTargets.OthersBuffered);
                    currentPlayersReached += 1;
                    // For example, if two enemies crossed first, the count goes from 2 to 3 and
                    // the player is third.
                    playerPosition = currentPlayersReached;
                    playerPositionText.text = "Position :" + playerPosition;
                    // TotalRaces goes up on every finish, whatever the position.
                    PlayerPrefs.SetInt("TotalRaces", (PlayerPrefs.GetInt("TotalRaces", 0) + 1));
                    // Mission1 is tested only while it is 0. Once TotalRaces reaches 30, both
                    // Mission1 and Mission1Claimed become 1, and nothing here sets them back.
                    if (PlayerPrefs.GetInt("Mission1", 0) == 0)
                    {
                        if (PlayerPrefs.GetInt("TotalRaces", 0) >= 30)
                        {
                            PlayerPrefs.SetInt("Mission1Claimed", 1);
                            PlayerPrefs.SetInt("Mission1", 1);
                        }
                    }
                    // Multiplayer pays 300, 200 and 100 diamonds for positions 1 to 3, and 75 for
                    // any lower place.
                    if (playerPosition == 1)
                    {
                        Reward = 300;
                        RewardText.text = Reward.ToString();
                        PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 300));
                        // TotalRacesWon counts any top-three finish, not only first place, so
                        // second and third also move Missions 2 and 3 forward.
                        PlayerPrefs.SetInt("TotalRacesWon", (PlayerPrefs.GetInt("TotalRacesWon", 0) + 1));
                        // Mission2 unlocks at 50 top-three finishes and Mission3 at 100. Both use
                        // the same check-once-while-0 pattern as Mission1.
                        if (PlayerPrefs.GetInt("Mission2", 0) == 0)
                        {
                            if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 50)
                            {
                                PlayerPrefs.SetInt("Mission2Claimed", 1);
                                PlayerPrefs.SetInt("Mission2", 1);
                            }
                        }
                        if (PlayerPrefs.GetInt("Mission3", 0) == 0)
                        {
                            if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 100)
                            {
                                PlayerPrefs.SetInt("Mission3Claimed", 1);
                                PlayerPrefs.SetInt("Mission3", 1);
                            }
                        }
                    }
                    else if (playerPosition == 2)
                    {
                        Reward = 200;
                        RewardText.text = Reward.ToString();
                        PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 200));
                        PlayerPrefs.SetInt("TotalRacesWon", (PlayerPrefs.GetInt("TotalRacesWon", 0) + 1));
                        if (PlayerPrefs.GetInt("Mission2", 0) == 0)
                        {
                            if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 50)
                            {
                                PlayerPrefs.SetInt("Mission2Claimed", 1);
                                PlayerPrefs.SetInt("Mission2", 1);
                            }
                        }
                        if (PlayerPrefs.GetInt("Mission3", 0) == 0)
                        {
                            if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 100)
                            {
                                PlayerPrefs.SetInt("Mission3Claimed", 1);
                                PlayerPrefs.SetInt("Mission3", 1);
                            }
                        }
                    }
                    else if (playerPosition == 3)
                    {
                        Reward = 100;
                        RewardText.text = Reward.ToString();
                        PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 100));
                        PlayerPrefs.SetInt("TotalRacesWon", (PlayerPrefs.GetInt("TotalRacesWon", 0) + 1));
                        if (PlayerPrefs.GetInt("Mission2", 0) == 0)
                        {
                            if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 50)
                            {
                                PlayerPrefs.SetInt("Mission2Claimed", 1);
                                PlayerPrefs.SetInt("Mission2", 1);
                            }
                        }
                        if (PlayerPrefs.GetInt("Mission3", 0) == 0)
                        {
                            if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 100)
                            {
                                PlayerPrefs.SetInt("Mission3Claimed", 1);
                                PlayerPrefs.SetInt("Mission3", 1);
                            }
                        }
                    }
                    else
                    {
                        // Fourth place or lower adds diamonds only. TotalRacesWon and the mission
                        // checks are left alone.
                        Reward = 75;
                        RewardText.text = Reward.ToString();
                        PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 75));
                    }
                    // The GameController is found by object name and told only after all
                    // PlayerPrefs writes for this finish are done.
                    GameObject.Find("GameController").GetComponent<GameController>().TriggerRaceFinished();


                }
                
            }

            // This is a separate if, not an else, so the flag is read again. The multiplayer
            // branch does not change it, so only one branch runs.
            if (MultiPlayerSceneFlag.multiPlayerFlag == false)
            {
                // In single player there is no RPC and no name check. Enemies are the only other
                // source of the count, so the position is the number of enemies already across
                // plus one.
                currentPlayersReached += 1;
                playerPosition = currentPlayersReached;
                playerPositionText.text = "Position :" + playerPosition;
                PlayerPrefs.SetInt("TotalRaces", (PlayerPrefs.GetInt("TotalRaces", 0) + 1));
                if (PlayerPrefs.GetInt("Mission1", 0) == 0)
                {
                    if (PlayerPrefs.GetInt("TotalRaces", 0) >= 30)
                    {
                        PlayerPrefs.SetInt("Mission1Claimed", 1);
                        PlayerPrefs.SetInt("Mission1", 1);
                    }
                }
                // Single player pays 100, 50 and 25 diamonds for positions 1 to 3, and 5 for any
                // lower place.
                if (playerPosition == 1)
                {
                    Reward = 100;
                    RewardText.text = Reward.ToString();
                    PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 100));
                    PlayerPrefs.SetInt("TotalRacesWon", (PlayerPrefs.GetInt("TotalRacesWon", 0) + 1));
                    if (PlayerPrefs.GetInt("Mission2", 0) == 0)
                    {
                        if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 50)
                        {
                            PlayerPrefs.SetInt("Mission2Claimed", 1);
                            PlayerPrefs.SetInt("Mission2", 1);
                        }
                    }
                    if (PlayerPrefs.GetInt("Mission3", 0) == 0)
                    {
                        if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 100)
                        {
                            PlayerPrefs.SetInt("Mission3Claimed", 1);
                            PlayerPrefs.SetInt("Mission3", 1);
                        }
                    }
                }
                else if (playerPosition == 2)
                {
                    Reward = 50;
                    RewardText.text = Reward.ToString();
                    PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 50));
                    PlayerPrefs.SetInt("TotalRacesWon", (PlayerPrefs.GetInt("TotalRacesWon", 0) + 1));
                    if (PlayerPrefs.GetInt("Mission2", 0) == 0)
                    {
                        if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 50)
                        {
                            PlayerPrefs.SetInt("Mission2Claimed", 1);
                            PlayerPrefs.SetInt("Mission2", 1);
                        }
                    }
                    if (PlayerPrefs.GetInt("Mission3", 0) == 0)
                    {
                        if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 100)
                        {
                            PlayerPrefs.SetInt("Mission3Claimed", 1);
                            PlayerPrefs.SetInt("Mission3", 1);
                        }
                    }
                }
                else if (playerPosition == 3)
                {
                    Reward = 25;
                    RewardText.text = Reward.ToString();
                    PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 25));
                    PlayerPrefs.SetInt("TotalRacesWon", (PlayerPrefs.GetInt("TotalRacesWon", 0) + 1));
                    if (PlayerPrefs.GetInt("Mission2", 0) == 0)
                    {
                        if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 50)
                        {
                            PlayerPrefs.SetInt("Mission2Claimed", 1);
                            PlayerPrefs.SetInt("Mission2", 1);
                        }
                    }
                    if (PlayerPrefs.GetInt("Mission3", 0) == 0)
                    {
                        if (PlayerPrefs.GetInt("TotalRacesWon", 0) >= 100)
                        {
                            PlayerPrefs.SetInt("Mission3Claimed", 1);
                            PlayerPrefs.SetInt("Mission3", 1);
                        }
                    }
                }
                else
                {
                    // As in multiplayer, a finish outside the top three adds only diamonds.
                    Reward = 5;
                    RewardText.text = Reward.ToString();
                    PlayerPrefs.SetInt("TotalDiamonds", (PlayerPrefs.GetInt("TotalDiamonds", 0) + 5));
                }

                // Race completion is signalled once, because the playerPosition == 0 guard blocks
                // later entries by the player.
                GameObject.Find("GameController").GetComponent<GameController>().TriggerRaceFinished();
            }
        }
        
    }

    /// <summary>
    /// PunRPC lets Photon call this method on remote clients. It only raises the count and never
    /// sets playerPosition, so a remote finish can only push this player's eventual position lower.
    /// </summary>
    [PunRPC]
    void IncrementcurrentPlayersReached()
    {
        currentPlayersReached += 1;
    }
}
