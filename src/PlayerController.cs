/*
 * Runs a five-lane runner character. Each frame it moves the character forward along z at a speed
 * picked from attack slowdown, timer attack, speed booster or base speed, then handles jumps, lane
 * changes and lane snapping started by keys or swipes. In multiplayer, input on an object whose
 * name contains "Mee" is sent to other clients as Photon RPCs and also run locally, and each RPC
 * handler acts only when the passed view ID matches this object's view ID. Power-ups go through a
 * public ...Function method, then an RPC handler that plays HitSound and starts a timed coroutine
 * that turns effects and flags on, waits, and turns them off. TransitionFlag is the shared gate:
 * DisableTransition closes it for a while, which blocks new jumps, slides, turns and lane
 * snapping.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

    /// <summary>
    /// Base forward speed in units per second, scaled by Time.deltaTime in Update. Slowdown
    /// coroutines temporarily set it to a fraction of OriginalPlayerSpeed and then put that value
    /// back.
    /// </summary>
    public float PlayerSpeed;
    public float SpeedBoosterSpeed;
    public float SpeedBoosterTime;
    /// <summary>
    /// Copy of PlayerSpeed taken in Start. Every slowdown divides this copy and restores
    /// PlayerSpeed from it, so slowdowns do not stack on an already reduced speed.
    /// </summary>
    public float OriginalPlayerSpeed;
    /// <summary>
    /// Copy of SpeedBoosterSpeed taken in Start, used by TriggerTimerPowerUpEffect to restore the
    /// booster speed after its slowdown.
    /// </summary>
    public float OriginalSpeedBoosterSpeeed;
    /// <summary>
    /// Sideways distance of one lane change. The lane centres used for snapping are 15 apart (-30,
    /// -15, 0, 15, 30), so a lane change ends on a centre when this is 15.
    /// </summary>
    public int LaneDifference;
    /// <summary>
    /// Lane index from 1 (x = -30, leftmost) to 5 (x = 30, rightmost). Start and the snapping in
    /// Update set it from the x position, and the turn methods step it by one.
    /// </summary>
    public int CurrentLane;
    /// <summary>
    /// The turn methods set these, and Update clears them when the target x is reached or a lane
    /// snap happens; a new turn starts only while both are false.
    /// </summary>
    public bool LeftMovementFlag;
    public bool RightMovementFlag;
    /// <summary>
    /// Gate for jump, slide, turn and lane snapping. DisableTransition holds it false for
    /// TransitionTime plus an extra delay.
    /// </summary>
    public bool TransitionFlag;
    public float TransitionTime;
    /// <summary>
    /// Update moves 1 + movementSpeed * Time.fixedDeltaTime units sideways per frame. With 50 and
    /// 0.02 that is 2 units, so a 15-unit lane change takes 8 frames.
    /// </summary>
    public float movementSpeed;
    public bool SpeedBoosterFlag;
    public Vector3 OldPosition;
    /// <summary>
    /// Target of the current lane change. Update moves toward NewPosition.x until it reaches or
    /// passes it.
    /// </summary>
    public Vector3 NewPosition;
    /// <summary>
    /// Update raises a single jump until y reaches JumpHeight - 1, then sets y to JumpHeight.
    /// DoubleJumpHeight works the same way while DoubleJumpFlag is set.
    /// </summary>
    public float JumpHeight;

    public float DoubleJumpHeight;
    public bool JumpFlag;
    public bool DoubleJumpFlag;
    /// <summary>
    /// Seconds the double-jump power-up lasts. It is truncated to an int for
    /// GameController.PowerUpTime, so 7.9 shows as 7.
    /// </summary>
    public float DoubleJumpTime;
    /// <summary>
    /// The rise per frame is 1 - jumpSpeed * Time.fixedDeltaTime, doubled in the subtracted part
    /// for double jumps. With 10 and 0.02 that is 0.8 units, or 0.6 for a double jump, so larger
    /// values rise more slowly. The rise is upward only while the subtracted part stays below 1.
    /// </summary>
    public float jumpSpeed;
    /// <summary>
    /// Taken in Start. Update pushes it down while the character is above y = 3 and not jumping.
    /// </summary>
    Rigidbody rb;
    public GameObject BlastObjects;
    public float BlastTime;
    public GameObject ShieldObjects;
    public float ShieldTime;
    public float HeadStartTime;
    public GameObject PlayerBody;
    /// <summary>
    /// TriggerSlide swaps these two colliders for half a second: 1 is the normal one and 2 is used
    /// while sliding.
    /// </summary>
    public BoxCollider PlayerCollider1;
    public BoxCollider PlayerCollider2;
    /// <summary>
    /// Copied in Start from GameController.AttackTimerEffectDuration; it is how long
    /// TriggerTimerPowerUpEffect keeps speeds at one fifth.
    /// </summary>
    public float TimerPowerUpEffectTime;
	public Animator anim;
	/// <summary>
	/// Time.time until which the attack slowdown applies. Start sets it to the current time, so no
	/// slowdown is active at first.
	/// </summary>
	public float AttackTime;
    /// <summary>
    /// Forward speed used while Time.time &lt; AttackTime. The base-speed branch of Update resets
    /// it to PlayerSpeed each frame it runs.
    /// </summary>
    public float AttackEffectPlayerSpeed;
    public GameObject DoubleJumpParticleEffect;
    public GameObject SpeedBoosterParticleEffect;
    public GameObject RadiusBlastEffect;
    public GameObject ShieldEffect;
    public GameObject HeadStartParticleEffect;
    public AudioSource HitSound;
    public float BlastDurationTime;
    /// <summary>
    /// Marks the frog form. In multiplayer the owner sends TurnOffFrog once AttackTime has passed;
    /// in single-player the base-speed branch of Update clears it and restores the bodies.
    /// </summary>
    public bool FrogFlag;
    public GameObject BodiesCollection;
    public GameObject FrogBody;
    public GameObject RendererEnabler;
    public GameObject MultiPlayerObjectsDestroyer;
    /// <summary>
    /// Forward speed while GameController.AttackTimerFlag is set in multiplayer; Start sets it to
    /// one fifth of PlayerSpeed.
    /// </summary>
    public float AttackTimerSpeed;
    /// <summary>
    /// Closes the gate, waits TransitionTime + f seconds, then reopens it. Because StartCoroutine
    /// runs this up to its first yield at once, the gate is already false when the caller's next
    /// line runs.
    /// </summary>
    private IEnumerator DisableTransition(float f)
    {
        TransitionFlag = false;
        yield return new WaitForSeconds(TransitionTime + f);
        TransitionFlag = true;
    }
    /// <summary>
    /// Screen position saved when the first touch begins. Swipe distances in LateUpdate are
    /// measured from it.
    /// </summary>
    private Vector2 startPos;
    /// <summary>
    /// Swipe thresholds in screen pixels. A Moved touch farther than these from startPos counts as
    /// a vertical or horizontal swipe.
    /// </summary>
    public float minSwipeDistY;
    public float minSwipeDistX;
    /// <summary>
    /// Last measured swipe distances, stored so they can be inspected; they are recomputed on each
    /// Moved frame.
    /// </summary>
    public float swipeDistVertical;
    public float swipeDistHorizontal;

    /// <summary>
    /// Starts a jump only when the gate is open and no jump is rising. Setting JumpFlag makes
    /// Update raise the character. The gate stays closed for TransitionTime + 1 seconds (1.2 with
    /// double jump), and JumpFlag is cleared after TransitionTime + 0.5 (0.7) seconds if Update has
    /// not cleared it first. With TransitionTime 0.5, a single jump stops rising by 1.0 s and the
    /// next action is allowed at 1.5 s.
    /// </summary>
    public IEnumerator NewJump() 
	{
        if (TransitionFlag == true)
        {
            if (JumpFlag == false)
            {
                anim.SetTrigger("Jump");
                JumpFlag = true;
                Debug.Log("Jump is working =" + JumpFlag);
                if (DoubleJumpFlag == false)
                {
                    StartCoroutine("DisableTransition",1f);
                    yield return new WaitForSeconds(TransitionTime + 0.5f);
                }
                else if (DoubleJumpFlag == true)
                {
                    StartCoroutine("DisableTransition", 1.2f);
                    yield return new WaitForSeconds(TransitionTime + 0.7f);
                }
                // Ends the rise even if the target height was not reached in time, so gravity and
                // the downward push in Update take over.
                JumpFlag = false;
				

            }
        }
    }

    /// <summary>
    /// The id is the view ID of the object that sent the input. In multiplayer only the copy with
    /// that view ID jumps; single-player ignores id, and callers pass 0.
    /// </summary>
    [PunRPC]
    public void TriggerJump(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag==true)
        {
            if (PhotonView.Get(this).viewID == id)
            {
                StartCoroutine("NewJump");
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag==false)
        {
            StartCoroutine("NewJump");
        }

    }
    /// <summary>
    /// Same view-ID filter as TriggerJump, starting TriggerSlide instead.
    /// </summary>
    [PunRPC]
    public void TriggerSlideFunction(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (PhotonView.Get(this).viewID == id)
            {
                StartCoroutine("TriggerSlide");
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            StartCoroutine("TriggerSlide");
        }

    }

    /// <summary>
    /// Has three branches. The owner's copy sets PowerUpTime and shows the owner's timer, a remote
    /// copy shows the other-player timer without setting PowerUpTime, and single-player shows the
    /// plain timer. In all three, DoubleJumpFlag stays true for DoubleJumpTime seconds, which makes
    /// NewJump hold the gate longer and Update climb to DoubleJumpHeight.
    /// </summary>
    public IEnumerator TriggerDoubleJump()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (PhotonView.Get(this).isMine == true) 
            {
                GameController.PowerUpTime = (int)DoubleJumpTime;
                GameObject.Find("GameController").GetComponent<GameController>().ShowDoubleJumpTimerMultiPlayerGamePlayer();

                DoubleJumpParticleEffect.SetActive(true);
                DoubleJumpFlag = true;
                yield return new WaitForSeconds(DoubleJumpTime);
                DoubleJumpFlag = false;
                DoubleJumpParticleEffect.SetActive(false);
            }
            else // If task is done by Other Player than the Player itself.
            {
                GameObject.Find("GameController").GetComponent<GameController>().ShowDoubleJumpTimerMultiPlayerOtherPlayer();

                DoubleJumpParticleEffect.SetActive(true);
                DoubleJumpFlag = true;
                yield return new WaitForSeconds(DoubleJumpTime);
                DoubleJumpFlag = false;
                DoubleJumpParticleEffect.SetActive(false);
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            GameController.PowerUpTime = (int)DoubleJumpTime;
            GameObject.Find("GameController").GetComponent<GameController>().ShowDoubleJumpTimer();

            DoubleJumpParticleEffect.SetActive(true);
            DoubleJumpFlag = true;
            yield return new WaitForSeconds(DoubleJumpTime);
            DoubleJumpFlag = false;
            DoubleJumpParticleEffect.SetActive(false);
        }

    }

    //  TriggerSlideFunction RPC,IEnumerator
    public IEnumerator TriggerSlide()
    {
        if (TransitionFlag == true)
        {
            
            Debug.Log("Triggered Slide");
            anim.SetTrigger("Slide");
            PlayerCollider1.enabled = false;
            PlayerCollider2.enabled = true;
            StartCoroutine("DisableTransition", 0f);
            yield return new WaitForSeconds(0.5f);
            PlayerCollider1.enabled = true;
            PlayerCollider2.enabled = false;
        }
    }

    /// <summary>
    /// Keeps SpeedBoosterFlag true for SpeedBoosterTime. Update then moves at SpeedBoosterSpeed
    /// unless an attack slowdown (or, in multiplayer, the timer attack) takes priority.
    /// TriggerHeadStart sets and clears the same flag, so whichever ends first clears it.
    /// </summary>
    public IEnumerator TriggerSpeedBooster()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (PhotonView.Get(this).isMine == true)
            {
                GameController.PowerUpTime = (int)SpeedBoosterTime;
                GameObject.Find("GameController").GetComponent<GameController>().ShowSpeedBoosterTimerMultiPlayerGamePlayer();

                SpeedBoosterParticleEffect.SetActive(true);
                SpeedBoosterFlag = true;
                yield return new WaitForSeconds(SpeedBoosterTime);
                SpeedBoosterFlag = false;
                SpeedBoosterParticleEffect.SetActive(false);
            }
            else // If task is done by Other Player than the Player itself.
            {
                GameObject.Find("GameController").GetComponent<GameController>().ShowSpeedBoosterTimerMultiPlayerGameOther();
                SpeedBoosterParticleEffect.SetActive(true);
                SpeedBoosterFlag = true;
                yield return new WaitForSeconds(SpeedBoosterTime);
                SpeedBoosterFlag = false;
                SpeedBoosterParticleEffect.SetActive(false);
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            GameController.PowerUpTime = (int)SpeedBoosterTime;
            GameObject.Find("GameController").GetComponent<GameController>().ShowSpeedBoosterTimer();

            SpeedBoosterParticleEffect.SetActive(true);
            SpeedBoosterFlag = true;
            yield return new WaitForSeconds(SpeedBoosterTime);
            SpeedBoosterFlag = false;
            SpeedBoosterParticleEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Activates BlastObjects and the blast effect for BlastTime seconds, with the same owner,
    /// remote and single-player timer split as the other power-ups.
    /// </summary>
    public IEnumerator TriggerBlast()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (PhotonView.Get(this).isMine == true)
            {
                GameController.PowerUpTime = (int)BlastTime;
                GameObject.Find("GameController").GetComponent<GameController>().ShowRadiusBlastTimerMultiPlayerGamePlayer();

                RadiusBlastEffect.SetActive(true);
                BlastObjects.SetActive(true);
                yield return new WaitForSeconds(BlastTime);
                BlastObjects.SetActive(false);
                RadiusBlastEffect.SetActive(false);
            }
            else // If task is done by Other Player than the Player itself.
            {
                GameObject.Find("GameController").GetComponent<GameController>().ShowRadiusBlastTimerMultiPlayerGameOther();

                RadiusBlastEffect.SetActive(true);
                BlastObjects.SetActive(true);
                yield return new WaitForSeconds(BlastTime);
                BlastObjects.SetActive(false);
                RadiusBlastEffect.SetActive(false);
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            GameController.PowerUpTime = (int)BlastTime;
            GameObject.Find("GameController").GetComponent<GameController>().ShowRadiusBlastTimer();

            RadiusBlastEffect.SetActive(true);
            BlastObjects.SetActive(true);
            yield return new WaitForSeconds(BlastTime);
            BlastObjects.SetActive(false);
            RadiusBlastEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Activates ShieldObjects and the shield effect for ShieldTime seconds. TriggerHeadStart also
    /// toggles ShieldObjects, so overlapping uses switch it off at the first end.
    /// </summary>
    public IEnumerator TriggerShield()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (PhotonView.Get(this).isMine == true)
            {
                GameController.PowerUpTime = (int)ShieldTime;
                GameObject.Find("GameController").GetComponent<GameController>().ShowShieldButtonTimerMultiPlayerGamePlayer();

                ShieldEffect.SetActive(true);
                ShieldObjects.SetActive(true);
                yield return new WaitForSeconds(ShieldTime);
                ShieldObjects.SetActive(false);
                ShieldEffect.SetActive(false);
            }
            else // If task is done by Other Player than the Player itself.
            {
                GameObject.Find("GameController").GetComponent<GameController>().ShowShieldButtonTimerMultiPlayerGameOther();

                ShieldEffect.SetActive(true);
                ShieldObjects.SetActive(true);
                yield return new WaitForSeconds(ShieldTime);
                ShieldObjects.SetActive(false);
                ShieldEffect.SetActive(false);
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            GameController.PowerUpTime = (int)ShieldTime;
            GameObject.Find("GameController").GetComponent<GameController>().ShowShieldButtonTimer();

            ShieldEffect.SetActive(true);
            ShieldObjects.SetActive(true);
            yield return new WaitForSeconds(ShieldTime);
            ShieldObjects.SetActive(false);
            ShieldEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Combines a speed boost and the shield objects for HeadStartTime seconds, using the same
    /// SpeedBoosterFlag and ShieldObjects as the separate power-ups.
    /// </summary>
    public IEnumerator TriggerHeadStart()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (PhotonView.Get(this).isMine == true)
            {
                GameController.PowerUpTime = (int)HeadStartTime;
                GameObject.Find("GameController").GetComponent<GameController>().ShowHeadStartButtonTimerMultiPlayerGamePlayer();
                HeadStartParticleEffect.SetActive(true);
                SpeedBoosterFlag = true;
                ShieldObjects.SetActive(true);
                yield return new WaitForSeconds(HeadStartTime);
                ShieldObjects.SetActive(false);
                SpeedBoosterFlag = false;
                HeadStartParticleEffect.SetActive(false);
            }
            else // If task is done by Other Player than the Player itself.
            {
                GameObject.Find("GameController").GetComponent<GameController>().ShowHeadStartButtonTimerMultiPlayerGameOther();
                HeadStartParticleEffect.SetActive(true);
                SpeedBoosterFlag = true;
                ShieldObjects.SetActive(true);
                yield return new WaitForSeconds(HeadStartTime);
                ShieldObjects.SetActive(false);
                SpeedBoosterFlag = false;
                HeadStartParticleEffect.SetActive(false);
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            GameController.PowerUpTime = (int)HeadStartTime;
            GameObject.Find("GameController").GetComponent<GameController>().ShowHeadStartButtonTimer();
            HeadStartParticleEffect.SetActive(true);
            SpeedBoosterFlag = true;
            ShieldObjects.SetActive(true);
            yield return new WaitForSeconds(HeadStartTime);
            ShieldObjects.SetActive(false);
            SpeedBoosterFlag = false;
            HeadStartParticleEffect.SetActive(false);
        }
        
    }

    /// <summary>
    /// View-ID filter as in TriggerJump; the turn runs directly rather than as a coroutine.
    /// </summary>
    [PunRPC]
    public void TriggerLeftTurnFunction(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag==true)
        {
            if (PhotonView.Get(this).viewID == id)
            {
                TriggerLeftTurn();
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag==false)
        {
            TriggerLeftTurn();
        }
    }
    [PunRPC]
    public void TriggerRightTurnFunction(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (PhotonView.Get(this).viewID == id)
            {
                TriggerRightTurn();
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            TriggerRightTurn();
        }
    }

    /// <summary>
    /// With the gate open and no sideways move under way, sets the target one LaneDifference to the
    /// left, lowers CurrentLane by one, raises LeftMovementFlag and closes the gate for
    /// TransitionTime. The checks run in ascending order while the lane goes down, so the new lane
    /// value never matches a later check and one call moves one lane; reordering them would chain
    /// moves.
    /// </summary>
    public void TriggerLeftTurn()
    {

        Debug.Log("TriggerLeftTurn");

        if (TransitionFlag == true)
        {
            if ((LeftMovementFlag == false) && (RightMovementFlag == false))
            {
                // Lane 1 is the left edge, so nothing moves; lanes outside 1 to 5 also match no
                // branch.
                if (CurrentLane == 1)
                {
                    return;
                }
                if (CurrentLane == 2)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    LeftMovementFlag = true;
                    CurrentLane = 1;
                    StartCoroutine("DisableTransition", 0f);
                }
                if (CurrentLane == 3)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    LeftMovementFlag = true;
                    CurrentLane = 2;
                    StartCoroutine("DisableTransition", 0f);
                }
                if (CurrentLane == 4)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    LeftMovementFlag = true;
                    CurrentLane = 3;
                    StartCoroutine("DisableTransition", 0f);
                }
                if (CurrentLane == 5)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    LeftMovementFlag = true;
                    CurrentLane = 4;
                    StartCoroutine("DisableTransition", 0f);
                }
            }
        }
    }


    /// <summary>
    /// Mirror of TriggerLeftTurn. The checks run from 4 down to 1 while the lane goes up, so one
    /// call moves exactly one lane to the right.
    /// </summary>
    public void TriggerRightTurn()
    {
        Debug.Log("TriggerRightTurn");

        if (TransitionFlag == true)
        {
            if ((LeftMovementFlag == false) && (RightMovementFlag == false))
            {
                if (CurrentLane == 5)
                {
                    return;
                }
                if (CurrentLane == 4)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    RightMovementFlag = true;
                    CurrentLane = 5;
                    StartCoroutine("DisableTransition", 0f);
                }
                if (CurrentLane == 3)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    RightMovementFlag = true;
                    CurrentLane = 4;
                    StartCoroutine("DisableTransition", 0f);
                }
                if (CurrentLane == 2)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    RightMovementFlag = true;
                    CurrentLane = 3;
                    StartCoroutine("DisableTransition", 0f);
                }
                if (CurrentLane == 1)
                {
                    OldPosition = gameObject.transform.position;
                    NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                    RightMovementFlag = true;
                    CurrentLane = 2;
                    StartCoroutine("DisableTransition", 0f);

                }
            }
        }
    }

    // Use this for initialization

    void Start () 
    {
        // In multiplayer, RendererEnabler and MultiPlayerObjectsDestroyer are first switched off
        // and then switched back on only on the copy this client owns; single-player always has
        // them on.
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photonView = PhotonView.Get(this);
            RendererEnabler.SetActive(false);
            MultiPlayerObjectsDestroyer.SetActive(false);
            if (photonView.isMine == true)
            {
                RendererEnabler.SetActive(true);
                MultiPlayerObjectsDestroyer.SetActive(true);
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            RendererEnabler.SetActive(true);
            MultiPlayerObjectsDestroyer.SetActive(true);
        }
        // Saved before any slowdown can change SpeedBoosterSpeed, so TriggerTimerPowerUpEffect can
        // restore it.
        OriginalSpeedBoosterSpeeed = SpeedBoosterSpeed;
        TimerPowerUpEffectTime = GameObject.Find("GameController").GetComponent<GameController>().AttackTimerEffectDuration;
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            // Multiplayer fallback: a base speed of 1 or less becomes 50. This runs before
            // OriginalPlayerSpeed is copied, so the copy and AttackTimerSpeed use 50.
            if (PlayerSpeed <= 1)
            {
                PlayerSpeed = 50;
            }
        }
        FrogFlag = false;
        HitSound = GameObject.FindGameObjectWithTag("UsePowerUpSound").GetComponent<AudioSource>();
        // A stored value of 1 under this key sets HitSound's volume to 0; the default 0 leaves the
        // volume unchanged.
        if (PlayerPrefs.GetInt("issoundon", 0) == 1)
        {
            HitSound.volume = 0;
        }
        AttackEffectPlayerSpeed = PlayerSpeed;
        // Setting AttackTime to the current time means Time.time < AttackTime is false from the
        // next frame on, so Update starts with no attack slowdown.
        AttackTime = Time.time;
        anim.SetTrigger("Running");
        OriginalPlayerSpeed = PlayerSpeed;
        // One fifth of the base speed, for example 50 becomes 10, used during the multiplayer
        // timer attack.
        AttackTimerSpeed = PlayerSpeed / 5;
        // Snaps a start x within 1 of a lane centre onto that centre and sets the lane. A position
        // outside all five bands keeps the existing CurrentLane.
        if ((gameObject.transform.position.x >= -31) && (gameObject.transform.position.x <= -29))
        {
            gameObject.transform.position = new Vector3(-30, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 1;
        }
        if ((gameObject.transform.position.x >= -16) && (gameObject.transform.position.x <= -14))
        {
            gameObject.transform.position = new Vector3(-15, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 2;
        }
        if ((gameObject.transform.position.x >= -1) && (gameObject.transform.position.x <= 1))
        {
            gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 3;
        }
        if ((gameObject.transform.position.x >= 14) && (gameObject.transform.position.x <= 16))
        {
            gameObject.transform.position = new Vector3(15, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 4;
        }
        if ((gameObject.transform.position.x >= 29) && (gameObject.transform.position.x <= 31))
        {
            gameObject.transform.position = new Vector3(30, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 5;
        }

        JumpFlag = false;
        LeftMovementFlag = false;
        RightMovementFlag = false;
        // Opens the gate so the first input and the lane snapping in Update can run.
        TransitionFlag = true;
        rb = gameObject.GetComponent<Rigidbody>();
        // Moves the spawn by lobby name: Player2 to -15, Player3 to 15 and Player4 to -30; other
        // names keep their position. This runs after the lane snap, so CurrentLane is set by the
        // snapping in Update on the first frame.
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            if (NetworkManager.PlayerNameGivenAtLobby == "Player2")
            {
                gameObject.transform.position = new Vector3(-15, gameObject.transform.position.y, gameObject.transform.position.z);
            }
            else if (NetworkManager.PlayerNameGivenAtLobby == "Player3")
            {
                gameObject.transform.position = new Vector3(15, gameObject.transform.position.y, gameObject.transform.position.z);
            }
            else if (NetworkManager.PlayerNameGivenAtLobby == "Player4")
            {
                gameObject.transform.position = new Vector3(-30, gameObject.transform.position.y, gameObject.transform.position.z);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps x inside the outer lanes: anything beyond ±31 is put back at ±30.
        if (gameObject.transform.position.x < -31)
        {
            gameObject.transform.position = new Vector3(-30, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        if (gameObject.transform.position.x > 31)
        {
            gameObject.transform.position = new Vector3(30, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        
        // Falling below y = -1 resets the character to the middle lane at height 2; with the gate
        // open, the lane snap then sets CurrentLane to 3.
        if (gameObject.transform.position.y < -1)
        {
            gameObject.transform.position = new Vector3(0, 2, gameObject.transform.position.z);
        }
        // Above y = 3 and not rising, each frame adds 1.5 units/s of downward velocity regardless
        // of mass, which brings the character down after a jump ends at its top height.
        if (gameObject.transform.position.y > 3)
        {
            if (JumpFlag == false)
            {
                rb.AddForce(0, -1.5f, 0, ForceMode.VelocityChange);
            }
        }
        // Forward movement in multiplayer is applied only to objects whose name contains "Mee".
        // The priority is attack slowdown, then timer attack, then speed booster, then base speed;
        // at 50 units/s and a 0.02 s frame the character moves 1 unit.
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if(gameObject.name.Contains("Mee")==true)
            {
                if (Time.time < AttackTime)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (AttackEffectPlayerSpeed * Time.deltaTime));
                }
                else if (GameObject.Find("GameController").GetComponent<GameController>().AttackTimerFlag == true)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (AttackTimerSpeed * Time.deltaTime));
                }
                else if (SpeedBoosterFlag == true)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (SpeedBoosterSpeed * Time.deltaTime));
                }
                else
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (PlayerSpeed * Time.deltaTime));
                    // Only the base branch keeps AttackEffectPlayerSpeed in step with PlayerSpeed,
                    // so a later attack starts from the current speed.
                    AttackEffectPlayerSpeed = PlayerSpeed;
                }
            }

            // FrogFlag is cleared before sending, so TurnOffFrog goes out once when the attack
            // time has passed rather than every frame.
            if ((photon.isMine == true) && (Time.time > AttackTime) && (FrogFlag == true))
            {
                FrogFlag = false;
                Debug.Log("FrogFlag= " + FrogFlag + "Turn OFF Frog RPC");
                photon.RPC("TurnOffFrog", PhotonTargets.AllBufferedViaServer, photon.viewID);
            }
            
        }
        else
        {
            // Single-player uses the same chain without the timer-attack step.
            if (Time.time < AttackTime)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (AttackEffectPlayerSpeed * Time.deltaTime));
            }
            else if (SpeedBoosterFlag == true)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (SpeedBoosterSpeed * Time.deltaTime));
            }
            else
            {
                // The frog form ends only when neither the attack slowdown nor the booster is
                // active.
                if (FrogFlag == true)
                {
                    FrogFlag = false;
                    BodiesCollection.SetActive(true);
                    FrogBody.SetActive(false);
                }
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + (PlayerSpeed * Time.deltaTime));
                AttackEffectPlayerSpeed = PlayerSpeed;
            }
        }

        // While a jump is rising, the method returns after the climb step. Lane moves, keyboard
        // input and lane snapping pause until JumpFlag is cleared.
        if (JumpFlag == true)
        {
            if (DoubleJumpFlag == true)
            {
                // Climbs until within 1 of the target height, then sets y to the target and ends
                // the rise. For example, DoubleJumpHeight 10 at 0.6 per frame takes 15 frames to
                // pass 9.
                if (gameObject.transform.position.y < DoubleJumpHeight -1)
                {
                    transform.Translate(Vector3.up - new Vector3(0, jumpSpeed * 2 * Time.fixedDeltaTime, 0), Space.Self);
                }
                else
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, DoubleJumpHeight, gameObject.transform.position.z);
                    JumpFlag = false;
                }
                return;
            }
            else if (DoubleJumpFlag == false)
            {
                if (gameObject.transform.position.y < JumpHeight - 1)
                {
                    transform.Translate(Vector3.up - new Vector3(0, jumpSpeed * Time.fixedDeltaTime, 0), Space.Self);
                }
                else
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, JumpHeight, gameObject.transform.position.z);
                    JumpFlag = false;
                }
                return;
            }

        }

        // Moves left by 1 + movementSpeed * fixedDeltaTime each frame until x reaches or passes
        // NewPosition.x, then places x on the target and clears both flags so a new turn can
        // start.
        if (LeftMovementFlag == true)
        {
            if (gameObject.transform.position.x > NewPosition.x)
            {
                transform.Translate(Vector3.left - new Vector3(movementSpeed * Time.fixedDeltaTime, 0, 0), Space.Self);
            }
            else
            {
                gameObject.transform.position = new Vector3(NewPosition.x, gameObject.transform.position.y, gameObject.transform.position.z);
                LeftMovementFlag = false;
                RightMovementFlag = false;

            }
        }
        // Mirror of the left move: steps right until x reaches or passes the target x, then lands
        // on it.
        if (RightMovementFlag == true)
        {
            if (gameObject.transform.position.x < NewPosition.x)
            {
                transform.Translate(Vector3.right + new Vector3(movementSpeed * Time.fixedDeltaTime, 0, 0), Space.Self);
            }
            else
            {
                gameObject.transform.position = new Vector3(NewPosition.x, gameObject.transform.position.y, gameObject.transform.position.z);
                RightMovementFlag = false;
                LeftMovementFlag = false;

            }
        }

        //Triggering Jump When Player Presses 'W' Key        
        if (Input.GetKeyDown(KeyCode.W))
        {
            // In multiplayer the RPC goes to other clients and is buffered for later joiners, and
            // the same call runs locally with this object's view ID so the ID filter passes.
            // Single-player passes 0, which the filter ignores.
            if (MultiPlayerSceneFlag.multiPlayerFlag == true)
            {
                PhotonView photonView = PhotonView.Get(this);
                if (gameObject.name.Contains("Mee") == true)
                {
                    photonView.RPC("TriggerJump", PhotonTargets.OthersBuffered, photonView.viewID);
                    TriggerJump(photonView.viewID);
                }
            }
            else
            {
                TriggerJump(0);
            }
        }
        //Triggering Slide When Player Presses 'S' Key        
        if (Input.GetKeyDown(KeyCode.S))
        {
            // Same send-then-run-locally pattern as the W key, for the slide.
            if (MultiPlayerSceneFlag.multiPlayerFlag == true)
            {
                PhotonView photonView = PhotonView.Get(this);
                if (gameObject.name.Contains("Mee") == true)
                {
                    photonView.RPC("TriggerSlideFunction", PhotonTargets.OthersBuffered, photonView.viewID);
                    TriggerSlideFunction(photonView.viewID);
                }
            }
            else
            {
                TriggerSlideFunction(0);
            }
        }
        
        //Triggering LeftTurn When Player Presses 'A' Key
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Same pattern for a left turn; TriggerLeftTurn itself rejects the turn when the gate
            // is closed or a move is under way.
            if (MultiPlayerSceneFlag.multiPlayerFlag == true)
            {
                PhotonView photonView = PhotonView.Get(this);
                if (gameObject.name.Contains("Mee") == true)
                {
                    photonView.RPC("TriggerLeftTurnFunction", PhotonTargets.OthersBuffered, photonView.viewID);
                    TriggerLeftTurnFunction(photonView.viewID);
                }
            }
            else
            {
                TriggerLeftTurnFunction(0);
            }
        }

        //Triggering RightTurn When Player Presses 'D' Key        
        if (Input.GetKeyDown(KeyCode.D))
        {
            // Same pattern for a right turn.
            if (MultiPlayerSceneFlag.multiPlayerFlag == true)
            {
                PhotonView photonView = PhotonView.Get(this);
                if (gameObject.name.Contains("Mee") == true)
                {
                    photonView.RPC("TriggerRightTurnFunction", PhotonTargets.OthersBuffered, photonView.viewID);
                    TriggerRightTurnFunction(photonView.viewID);
                }
            }
            else
            {
                TriggerRightTurnFunction(0);
            }
        }

        // With the gate open, any x within 1 of a centre is put onto it, and the lane and movement
        // flags are reset. The gate stays closed for TransitionTime after a turn starts, so the
        // move is not pulled back to its start lane. At 2 units per frame, a move from 0 toward
        // -15 is snapped at -15 once it enters [-16, -14].
        if (TransitionFlag == true)
        {
            if ((gameObject.transform.position.x >= -31) && (gameObject.transform.position.x <= -29))
            {
                gameObject.transform.position = new Vector3(-30, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 1;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }

            if ((gameObject.transform.position.x >= -16) && (gameObject.transform.position.x <= -14))
            {
                gameObject.transform.position = new Vector3(-15, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 2;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            if ((gameObject.transform.position.x >= -1) && (gameObject.transform.position.x <= 1))
            {
                gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 3;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            if ((gameObject.transform.position.x >= 14) && (gameObject.transform.position.x <= 16))
            {
                gameObject.transform.position = new Vector3(15, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 4;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            if ((gameObject.transform.position.x >= 29) && (gameObject.transform.position.x <= 31))
            {
                gameObject.transform.position = new Vector3(30, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 5;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            
        }

    }

    // Touches are read every frame, since a touch is in its Began phase for one frame only.
    void LateUpdate()
    {
        // Multiplayer swipe input is read only on objects whose name contains "Mee", and only from
        // the first touch.
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photonView = PhotonView.Get(this);
            if (gameObject.name.Contains("Mee") == true)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.touches[0];
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            startPos = touch.position;
                            break;
                        case TouchPhase.Moved:
                            // This is the absolute vertical distance from the touch start. A swipe
                            // past the threshold fires again on each Moved frame, so an RPC goes
                            // out each such frame, and the jump and slide gates decide whether
                            // anything happens.
                            swipeDistVertical = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                            if (swipeDistVertical > minSwipeDistY)
                            {
                                float swipeValue = Mathf.Sign(touch.position.y - startPos.y);
                                if (swipeValue > 0)
                                {
                                    photonView.RPC("TriggerJump", PhotonTargets.OthersBuffered, photonView.viewID);
                                    TriggerJump(photonView.viewID);
                                }
                                else if (swipeValue < 0)
                                {
                                    // A downward swipe also requires this client to own the view
                                    // before the slide is sent; upward and sideways swipes do not
                                    // check this.
                                    if (photonView.isMine == true)
                                    {
                                        photonView.RPC("TriggerSlideFunction", PhotonTargets.OthersBuffered, photonView.viewID);
                                        TriggerSlideFunction(photonView.viewID);
                                    }

                                }
                            }
                            // Both axes are checked in the same frame. A jump or slide from the
                            // vertical check closes the gate at once, so on a diagonal swipe past
                            // both thresholds the turn that follows is rejected.
                            swipeDistHorizontal = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
                            if (swipeDistHorizontal > minSwipeDistX)
                            {
                                float swipeValue = Mathf.Sign(touch.position.x - startPos.x);
                                if (swipeValue > 0)
                                {
                                    photonView.RPC("TriggerRightTurnFunction", PhotonTargets.OthersBuffered, photonView.viewID);
                                    TriggerRightTurnFunction(photonView.viewID);
                                }
                                else if (swipeValue < 0)
                                {
                                    photonView.RPC("TriggerLeftTurnFunction", PhotonTargets.OthersBuffered, photonView.viewID);
                                    TriggerLeftTurnFunction(photonView.viewID);

                                }
                            }
                            break;
                    }
                }
            }
        }

        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            // Single-player swipes use the same thresholds and call the handlers directly with id
            // 0.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        startPos = touch.position;
                        break;
                    case TouchPhase.Moved:
                        swipeDistVertical = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                        if (swipeDistVertical > minSwipeDistY)
                        {
                            float swipeValue = Mathf.Sign(touch.position.y - startPos.y);
                            if (swipeValue > 0)
                            {
                                TriggerJump(0);
                            }
                            else if (swipeValue < 0)
                            {
                                TriggerSlideFunction(0);
                            }
                        }
                        swipeDistHorizontal = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
                        if (swipeDistHorizontal > minSwipeDistX)
                        {
                            float swipeValue = Mathf.Sign(touch.position.x - startPos.x);
                            if (swipeValue > 0)
                            {
                                TriggerRightTurnFunction(0);
                            }
                            else if (swipeValue < 0)
                            {
                                TriggerLeftTurnFunction(0);
                            }
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// In multiplayer the RPC goes to all clients including this one through the server, so the
    /// local effect also arrives by RPC; single-player calls the handler directly.
    /// </summary>
    public void DoubleJumpFunction()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);            
            photon.RPC("DoubleJump", PhotonTargets.AllBufferedViaServer, photon.viewID);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {            
            DoubleJump(0);
        }

    }

    /// <summary>
    /// On the copy whose view ID matches, or in single-player, plays HitSound and starts the timed
    /// double-jump coroutine.
    /// </summary>
    [PunRPC]
    public void DoubleJump(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                HitSound.Play();
                StartCoroutine("TriggerDoubleJump");
            }

        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            HitSound.Play();
            StartCoroutine("TriggerDoubleJump");
        }
    }

    /// <summary>
    /// Broadcast-or-direct wrapper for the speed booster, following the same pattern as
    /// DoubleJumpFunction.
    /// </summary>
    public void SpeedBoosterFunction()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            photon.RPC("SpeedBooster", PhotonTargets.AllBufferedViaServer, photon.viewID);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            SpeedBooster(0);
        }
    }

    /// <summary>
    /// View-ID-filtered handler that plays HitSound and starts TriggerSpeedBooster.
    /// </summary>
    [PunRPC]
    public void SpeedBooster(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                HitSound.Play();
                StartCoroutine("TriggerSpeedBooster");
            }

        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            HitSound.Play();
            StartCoroutine("TriggerSpeedBooster");
        }
    }


    /// <summary>
    /// Broadcast-or-direct wrapper for the blast power-up.
    /// </summary>
    public void EnableBlastFunction()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            photon.RPC("EnableBlast", PhotonTargets.AllBufferedViaServer, photon.viewID);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            EnableBlast(0);
        }




    }

    /// <summary>
    /// View-ID-filtered handler that plays HitSound and starts TriggerBlast.
    /// </summary>
    [PunRPC]
    public void EnableBlast(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                HitSound.Play();
                StartCoroutine("TriggerBlast");
            }

        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            HitSound.Play();
            StartCoroutine("TriggerBlast");
        }
    }

    /// <summary>
    /// Broadcast-or-direct wrapper for the shield power-up.
    /// </summary>
    public void EnableShieldFunction()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            photon.RPC("EnableShield", PhotonTargets.AllBufferedViaServer, photon.viewID);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            EnableShield(0);
        }
    }

    /// <summary>
    /// View-ID-filtered handler that plays HitSound and starts TriggerShield.
    /// </summary>
    [PunRPC]
    public void EnableShield(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                HitSound.Play();
                StartCoroutine("TriggerShield");
            }

        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            HitSound.Play();
            StartCoroutine("TriggerShield");
        }
    }

    /// <summary>
    /// Broadcast-or-direct wrapper for the head start power-up.
    /// </summary>
    public void EnableHeadStartFunction()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            photon.RPC("EnableHeadStart", PhotonTargets.AllBufferedViaServer, photon.viewID);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            EnableHeadStart(0);
        }
    }

    /// <summary>
    /// View-ID-filtered handler that plays HitSound and starts TriggerHeadStart.
    /// </summary>
    [PunRPC]
    public void EnableHeadStart(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                HitSound.Play();
                StartCoroutine("TriggerHeadStart");
            }

        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            HitSound.Play();
            StartCoroutine("TriggerHeadStart");
        }
    }

    /// <summary>
    /// Broadcast-or-direct wrapper for the timer attack, handled by TimerPowerUp.
    /// </summary>
    public void TimerPowerUpFunction()
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            photon.RPC("TimerPowerUp", PhotonTargets.AllBufferedViaServer, photon.viewID);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            TimerPowerUp(0);
        }

    }


    /// <summary>
    /// Acts only on the copy this client owns, and only when the sender's view ID differs from its
    /// own, so the sender is not slowed by its own attack. It then sets a 12-second slowdown to one
    /// fifth of the original speed, for example 50 down to 10.
    /// </summary>
    [PunRPC]
    public void TriggerTimer2(int id)
    {
        Debug.Log("TriggerTimer2");
        PhotonView photon = PhotonView.Get(this);
        if (photon.isMine == true)
        {
            if (photon.viewID != id)
            {
                Debug.Log("TriggerTimer2 Effecting");

                AttackTime = Time.time + 12f;
                AttackEffectPlayerSpeed = OriginalPlayerSpeed / 5;
                Debug.Log("TriggerTimer2 AttackTime: " + AttackTime);
            }
        }
    }
    /// <summary>
    /// In multiplayer only the owner's copy of the sender sets PowerUpTime, shows its timer and
    /// asks GameController to raise the attack timer flag. In single-player every object tagged
    /// Enemy gets its EnemyAI timer effect instead.
    /// </summary>
    [PunRPC]
    public void TimerPowerUp(int id)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                if (photon.isMine == true)
                {
                    GameController.PowerUpTime = (int)GameObject.Find("GameController").GetComponent<GameController>().AttackTimerEffectDuration;
                    GameObject.Find("GameController").GetComponent<GameController>().ShowTimerAttackButtonTimerMultiPlayerGamePlayer();
                    GameObject.Find("GameController").GetComponent<GameController>().AttackTimerFlagRPC();
                }
            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            GameController.PowerUpTime = (int)GameObject.Find("GameController").GetComponent<GameController>().AttackTimerEffectDuration;
            GameObject.Find("GameController").GetComponent<GameController>().ShowTimerAttackButtonTimer();
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].gameObject.GetComponent<EnemyAI>().EnableTimerPowerUpEffect();
            }
        }
    }

    /// <summary>
    /// Public entry that starts the slowdown coroutine by name.
    /// </summary>
    public void EnableTimerPowerUpEffect()
    {
        StartCoroutine("TriggerTimerPowerUpEffect");
    }

    /// <summary>
    /// Cuts both the base and booster speeds to one fifth of the original for
    /// TimerPowerUpEffectTime, then restores them from the saved copies. With an original of 50
    /// both become 10. Two overlapping runs restore at the end of the first one.
    /// </summary>
    public IEnumerator TriggerTimerPowerUpEffect()
    {
        PlayerSpeed = OriginalPlayerSpeed / 5;
        SpeedBoosterSpeed = OriginalPlayerSpeed / 5;
        yield return new WaitForSeconds(TimerPowerUpEffectTime);
        PlayerSpeed = OriginalPlayerSpeed;
        SpeedBoosterSpeed = OriginalSpeedBoosterSpeeed;
    }


    /// <summary>
    /// Sends the slowdown reason to all clients with this object's view ID, or applies it directly
    /// in single-player.
    /// </summary>
    public void ReduceSpeedFunctionForRpc(string name)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            photon.RPC("ReduceSpeed", PhotonTargets.AllBufferedViaServer, photon.viewID, name);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            ReduceSpeed(0, name);
        }
    }

    /// <summary>
    /// Only the reasons "Blast" and "EnemyDeflection" start a slowdown; any other name does
    /// nothing.
    /// </summary>
    [PunRPC]
    public void ReduceSpeed(int id, string name)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                if (name == "Blast")
                {
                    StartCoroutine("ReduceSpeedFunction", name);
                }
                if (name == "EnemyDeflection")
                {
                    StartCoroutine("ReduceSpeedFunction", name);
                }
            }

        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            if (name == "Blast")
            {
                StartCoroutine("ReduceSpeedFunction", name);
            }
            if (name == "EnemyDeflection")
            {
                StartCoroutine("ReduceSpeedFunction", name);
            }
        }

    }

    /// <summary>
    /// t is the slowdown length in seconds and amount is the divisor applied to
    /// OriginalPlayerSpeed; both are passed through to ReceiveAttack.
    /// </summary>
    public void ReceiveAttackFunctionForRpc(int t, float amount)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            photon.RPC("ReceiveAttack", PhotonTargets.AllBufferedViaServer, photon.viewID, t, amount);
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            ReceiveAttack(0, t, amount);
        }
    }

    /// <summary>
    /// On the matching copy, switches to the frog body and sets the attack slowdown. With t = 3,
    /// amount = 2 and an original speed of 50, the character moves at 25 for three seconds.
    /// </summary>
    [PunRPC]
    public void TurnOnFrog(int id, int t, float amount)
    {
        PhotonView photon = PhotonView.Get(this);
        if (photon.viewID == id)
        {
            FrogFlag = true;
            AttackTime = Time.time + t;
            AttackEffectPlayerSpeed = OriginalPlayerSpeed / amount;
            BodiesCollection.SetActive(false);
            FrogBody.SetActive(true);
        }

    }


    /// <summary>
    /// Restores the normal bodies on the matching copy. The owner sends this from Update once
    /// AttackTime has passed.
    /// </summary>
    [PunRPC]
    public void TurnOffFrog(int id)
    {
        PhotonView photon = PhotonView.Get(this);

        if (photon.viewID == id)
        {
            FrogFlag = false;

            BodiesCollection.SetActive(true);
            FrogBody.SetActive(false);
        }

    }

    /// <summary>
    /// In multiplayer, a copy already in frog form re-broadcasts TurnOnFrog so every client
    /// refreshes the frog body and timing; otherwise only the slowdown time and speed are set here.
    /// In single-player the frog body is shown only if FrogFlag is already set, and the slowdown is
    /// applied in both cases.
    /// </summary>
    [PunRPC]
    public void ReceiveAttack(int id, int t, float amount)
    {
        if (MultiPlayerSceneFlag.multiPlayerFlag == true)
        {
            PhotonView photon = PhotonView.Get(this);
            if (photon.viewID == id)
            {
                if (FrogFlag == true)
                {
                    photon.RPC("TurnOnFrog", PhotonTargets.AllBufferedViaServer, photon.viewID, t, amount);
                }
                if (FrogFlag == false)
                {
                    AttackTime = Time.time + t;
                    AttackEffectPlayerSpeed = OriginalPlayerSpeed / amount;
                }

            }
        }
        if (MultiPlayerSceneFlag.multiPlayerFlag == false)
        {
            if (FrogFlag == true)
            {
                BodiesCollection.SetActive(false);
                FrogBody.SetActive(true);
            }
            AttackTime = Time.time + t;
            AttackEffectPlayerSpeed = OriginalPlayerSpeed / amount;
        }

    }

    /// <summary>
    /// "Blast" holds one fifth of the original speed for BlastDurationTime. "EnemyDeflection"
    /// divides the original speed by the int Random.Range(2, 4), which gives 2 or 3, for 2 to 3
    /// seconds, so 60 becomes 30 or 20. Overlapping runs restore at the first end.
    /// </summary>
    private IEnumerator ReduceSpeedFunction(string name)
    {
        if (name == "Blast")
        {
            PlayerSpeed = OriginalPlayerSpeed / 5;
            yield return new WaitForSeconds(BlastDurationTime);
            PlayerSpeed = OriginalPlayerSpeed;
        }
        if (name == "EnemyDeflection")
        {
            PlayerSpeed = OriginalPlayerSpeed / Random.Range(2, 4);
            yield return new WaitForSeconds(Random.Range(2f, 3f));
            PlayerSpeed = OriginalPlayerSpeed;
        }



    }

    void OnTriggerEnter(Collider collider)
    {

        // A deflector at or behind this character in z slows its own owner: an enemy through
        // EnemyAI, or another player through that player's RPC wrapper using its own view ID.
        if (collider.tag == "EnemyDeflector")
        {
            if (collider.gameObject.transform.position.z <= gameObject.transform.position.z)
            {
                collider.gameObject.GetComponentInParent<EnemyAI>().ReduceSpeed("EnemyDeflection");
            }
        }
        else if (collider.tag == "PlayerDeflector")
        {
            if (collider.gameObject.transform.position.z <= gameObject.transform.position.z)
            {
                collider.gameObject.GetComponentInParent<PlayerController>().ReduceSpeedFunctionForRpc("EnemyDeflection");
            }
        }
    }
}
