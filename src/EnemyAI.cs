/*
 * Drives one computer-controlled racer that runs forward down five fixed lanes, changing lanes,
 * jumping or sliding on its own when forward raycasts find obstacles, trees, arrows or other
 * racers. Start snaps it to the nearest lane centre, FixedUpdate senses what lies ahead and calls
 * the trigger methods, and Update moves it each frame from the flags those methods set.
 * TransitionFlag is the shared lock: lane changes, jumps and slides each clear it for a while, and
 * Update snaps to a lane centre only while it is set. Power-ups, attacks and deflector hits start
 * timed coroutines that change speed or toggle effect objects, then put them back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class EnemyAI : MonoBehaviour
{
    /// <summary>
    /// ////////////////// Enemy //////////////////////
    /// </summary>
    public float EnemySpeed;
    /// <summary>
    /// Forward speed used in place of EnemySpeed while SpeedBoosterFlag is set; it is overridden
    /// only while an attack slow-down is active.
    /// </summary>
    public float SpeedBoosterSpeed;
    public float SpeedBoosterTime;

    /// <summary>
    /// Both values are captured once in Start and are what every timed slow-down restores when it
    /// ends, so changing EnemySpeed at runtime does not change the restore target.
    /// </summary>
    public float OriginalEnemySpeed;
    public float OriginalSpeedBoosterSpeeed;


    /// <summary>
    /// Sideways distance of one lane change, added to or taken from x. Start and Update snap lanes
    /// at x = -30, -15, 0, 15, 30, so a lane change ends on a lane centre only when this matches
    /// that 15-unit spacing.
    /// </summary>
    public int LaneDifference;
    public int CurrentLane;     //We have 5 lanes, lane1,lane2,lane3,lane4,lane5. As the ParisurCity has 6 lanes we just removed first or ending lane so 5 lanes will be remaining

    public bool LeftMovementFlag;       //Flag to check if we have requested Left Movement of carrying out Left Movement
    public bool RightMovementFlag;      //Flag to check if we have requested Right Movement of carrying out Right Movement
    public bool TransitionFlag;     //This flag is to stop player to do anymore movement while doing some operation like while doing Movement,Jump etc
    /// <summary>
    /// Base number of seconds DisableTransition keeps the lock on; each caller adds its own extra
    /// seconds to it.
    /// </summary>
    public float TransitionTime;    //If Flag=True,Enable player movement
    /// <summary>
    /// Extra sideways step per frame on top of one unit; with 10 and a fixed step of 0.02 the enemy
    /// moves 1 + 0.2 = 1.2 units each frame.
    /// </summary>
    public float movementSpeed;
    public bool SpeedBoosterFlag;

    public Vector3 OldPosition;
    public Vector3 NewPosition;

    /// <summary>
    /// ////////////////// Enemy //////////////////////
    /// </summary>

    public GameObject rayPosition;
    /// <summary>
    /// Reach of the forward ray that decides jumps, turns and slides; Start adds 10 to it in scenes
    /// whose name contains "City".
    /// </summary>
    public float sensorLength;
    /// <summary>
    /// Shorter reach of the second ray, which only attacks and is cast only when the long ray has
    /// not already handled the hit.
    /// </summary>
    public float AttackSensorLength;

    /// <summary>
    /// Target y of a normal jump; Update climbs until y reaches JumpHeight - 1, then sets y to
    /// exactly JumpHeight.
    /// </summary>
    public float JumpHeight;
    public float DoubleJumpHeight;
    public bool JumpFlag;
    public bool DoubleJumpFlag;
    /// <summary>
    /// Seconds DoubleJumpFlag stays set after a double-jump power-up, during which every jump aims
    /// for DoubleJumpHeight instead.
    /// </summary>
    public float DoubleJumpTime;
    public float jumpSpeed;

    /// <summary>
    /// Cached in Start; Update uses it only to push the enemy back down when it is above y = 3 and
    /// not jumping.
    /// </summary>
    Rigidbody rb;

    public GameObject BlastObjects;
    public float BlastTime;

    public GameObject ShieldObjects;
    public float ShieldTime;

    /// <summary>
    /// Any Inspector value is overwritten in Start with the duration read from the GameController
    /// object.
    /// </summary>
    public float TimerPowerUpEffectTime;

    /// <summary>
    /// //// Player Slide height changing variables ///////
    /// </summary>
    public GameObject PlayerBody;
    /// <summary>
    /// Collider1 is the standing collider and Collider2 the low one; TriggerSlide swaps which of
    /// the two is enabled for half a second.
    /// </summary>
    public BoxCollider PlayerCollider1;
    public BoxCollider PlayerCollider2;
    public Animator anim;
    /// <summary>
    /// //// Player Slide height changing variables ///////
    /// </summary>
    public float AttackTime;
    /// <summary>
    /// Forward speed used while attacked; between attacks Update keeps it equal to EnemySpeed.
    /// Other racers read this value in FixedUpdate to choose between jumping over this enemy and
    /// attacking it.
    /// </summary>
    public float AttackEffectPlayerSpeed;

    public float PlayerAttackDelayTime;     //When our player is attacked this will execute to hold/pause all the actions till this many sec

    public GameObject DoubleJumpParticleEffect, SpeedBoosterParticleEffect, RadiusBlastEffect, ShieldEffect;

    public bool FinishLineBoolean;

    public float BlastDurationTime;    //Time to retain Speed change after colliding with BlastEffect for this many sec

    /// <summary>
    /// While true, ReceiveAttack swaps the visible body for FrogBody, and Update swaps it back and
    /// clears this flag in the first frame it moves at normal speed again.
    /// </summary>
    public bool FrogFlag;

    public GameObject BodiesCollection, FrogBody;

    /// <summary>
    /// Locks out new jumps, slides and lane changes for TransitionTime + f seconds. Calls can
    /// overlap, and whichever finishes first sets the flag back to true.
    /// </summary>
    IEnumerator DisableTransition(float f)
    {
        TransitionFlag = false;
        yield return new WaitForSeconds(TransitionTime+f);
        TransitionFlag = true;
    }
    /// <summary>
    /// Starts a jump only when no lock is held and no jump is running. JumpFlag makes Update climb;
    /// the wait here clears it as a fallback in case Update has not already done so on reaching the
    /// height. With TransitionTime 0.5, a normal jump holds JumpFlag for up to 1.0 s and the lock
    /// for 1.5 s, and a double jump holds them for 1.2 s and 1.7 s.
    /// </summary>
    public IEnumerator NewJump()
    {
        if (TransitionFlag == true && JumpFlag==false)
        {
            anim.SetTrigger("Jump");
            JumpFlag = true;
            Debug.Log("Jump is working =" + JumpFlag.ToString());

            if(DoubleJumpFlag == false)
            {
                StartCoroutine("DisableTransition",1f);
                yield return new WaitForSeconds(TransitionTime + 0.5f);
            }
            else if(DoubleJumpFlag == true)
            {
                StartCoroutine("DisableTransition", 1.2f);
                yield return new WaitForSeconds(TransitionTime + 0.7f);
            }
            JumpFlag = false;
        }
    }
    /// <summary>
    /// Coroutines are started by name, so renaming NewJump or the other started methods breaks
    /// these calls without a compile error.
    /// </summary>
    public void TriggerJump()
    {
        StartCoroutine("NewJump");
    }
    /// <summary>
    /// Each pickup starts its own timer, so a second pickup before the first ends is cleared by the
    /// earlier timer.
    /// </summary>
    public IEnumerator TriggerDoubleJump()
    {
        DoubleJumpParticleEffect.SetActive(true);
        DoubleJumpFlag = true;
        yield return new WaitForSeconds(DoubleJumpTime);
        DoubleJumpFlag = false;
        DoubleJumpParticleEffect.SetActive(false);
    }
    /// <summary>
    /// Skipped entirely when a lock is held. The low collider is active for a fixed 0.5 s, whatever
    /// TransitionTime is.
    /// </summary>
    public IEnumerator TriggerSlide()
    {
        if (TransitionFlag == true)
        {
            anim.SetTrigger("Slide");
            StartCoroutine("DisableTransition", 0f);
            PlayerCollider1.enabled = false;
            PlayerCollider2.enabled = true;

            yield return new WaitForSeconds(0.5f);

            PlayerCollider1.enabled = true;
            PlayerCollider2.enabled = false;
        }
    }
    /// <summary>
    /// While the flag is set, Update moves forward at SpeedBoosterSpeed, unless an attack slow-down
    /// is also active.
    /// </summary>
    public IEnumerator TriggerSpeedBooster()
    {
        SpeedBoosterParticleEffect.SetActive(true);
        SpeedBoosterFlag = true;
        yield return new WaitForSeconds(SpeedBoosterTime);
        SpeedBoosterFlag = false;
        SpeedBoosterParticleEffect.SetActive(false);

    }
    /// <summary>
    /// BlastObjects and its effect stay active for BlastTime seconds.
    /// </summary>
    public IEnumerator TriggerBlast()
    {
        RadiusBlastEffect.SetActive(true);
        BlastObjects.SetActive(true);
        yield return new WaitForSeconds(BlastTime);
        BlastObjects.SetActive(false);
        RadiusBlastEffect.SetActive(false);
    }
    public IEnumerator TriggerShield()
    {
        ShieldEffect.SetActive(true);
        ShieldObjects.SetActive(true);
        yield return new WaitForSeconds(ShieldTime);
        ShieldObjects.SetActive(false);
        ShieldEffect.SetActive(false);
    }
    /// <summary>
    /// Drops both forward speeds to 0.1 for the timer duration. It then sets them to the values
    /// captured in Start, which also ends any Blast or deflection slow-down still running at that
    /// moment.
    /// </summary>
    public IEnumerator TriggerTimerPowerUpEffect()
    {
        EnemySpeed = 0.1f;
        SpeedBoosterSpeed = 0.1f;
        yield return new WaitForSeconds(TimerPowerUpEffectTime);
        EnemySpeed = OriginalEnemySpeed;
        SpeedBoosterSpeed = OriginalSpeedBoosterSpeeed;

    }
    /// <summary>
    /// Ignored while locked or while a sideways move is still running. Lane 1 has no left
    /// neighbour, so nothing happens there. Otherwise the target is one LaneDifference to the left,
    /// the lane number drops by one, and the lock is taken so Update's snap block cannot pull the
    /// enemy back to the lane it is leaving.
    /// </summary>
    public void TriggerLeftTurn()
    {
        if(TransitionFlag==true && LeftMovementFlag == false && RightMovementFlag == false)
        {
            if (CurrentLane == 1) 
            {    
            }
            else if (CurrentLane == 2)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                LeftMovementFlag = true;
                CurrentLane = 1;
                StartCoroutine("DisableTransition", 0f);
            }
            else if (CurrentLane == 3)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                LeftMovementFlag = true;
                CurrentLane = 2;
                StartCoroutine("DisableTransition", 0f);
            }
            else if (CurrentLane == 4)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                LeftMovementFlag = true;
                CurrentLane = 3;
                StartCoroutine("DisableTransition", 0f);
            }
            else if (CurrentLane == 5)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x - LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                LeftMovementFlag = true;
                CurrentLane = 4;
                StartCoroutine("DisableTransition", 0f);
            }
        }
    }
    /// <summary>
    /// Mirror of TriggerLeftTurn: lane 5 is the right edge and does nothing; every other lane aims
    /// one LaneDifference to the right and raises the lane number by one.
    /// </summary>
    public void TriggerRightTurn()
    {
        if (TransitionFlag == true && LeftMovementFlag == false && RightMovementFlag == false)
        {
            if (CurrentLane == 5)
            {
            }
            else if (CurrentLane == 4)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                RightMovementFlag = true;
                CurrentLane = 5;
                StartCoroutine("DisableTransition", 0f);
            }
            else if (CurrentLane == 3)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                RightMovementFlag = true;
                CurrentLane = 4;
                StartCoroutine("DisableTransition", 0f);
            }
            else if (CurrentLane == 2)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                RightMovementFlag = true;
                CurrentLane = 3;
                StartCoroutine("DisableTransition", 0f);
            }
            else if (CurrentLane == 1)
            {
                OldPosition = gameObject.transform.position;

                NewPosition = new Vector3(gameObject.transform.position.x + LaneDifference, gameObject.transform.position.y, gameObject.transform.position.z);
                RightMovementFlag = true;
                CurrentLane = 2;
                StartCoroutine("DisableTransition", 0f);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Matches any scene whose name contains "City", not only exact names.
        if (SceneManager.GetActiveScene().name.Contains("City"))
        {
            sensorLength = sensorLength + 10f;
        }
        FrogFlag = false;


        FinishLineBoolean = false;
        // Needs an active object named "GameController" that carries a GameController component.
        TimerPowerUpEffectTime = GameObject.Find("GameController").GetComponent<GameController>().AttackTimerEffectDuration;
        AttackEffectPlayerSpeed = EnemySpeed;
        AttackTime = Time.time;
        anim.SetTrigger("Running");

        // Captured before any coroutine can change the speeds, so these hold the Inspector values.
        OriginalEnemySpeed = EnemySpeed;
        OriginalSpeedBoosterSpeeed = SpeedBoosterSpeed;

        // Snaps to the nearest lane centre only if x is within 1 unit of it; a start position
        // between lanes leaves x and CurrentLane as they are.
        if (gameObject.transform.position.x >= -31 && gameObject.transform.position.x <= -29)
        {
            gameObject.transform.position = new Vector3(-30, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 1;
        }
        if (gameObject.transform.position.x >= -16 && gameObject.transform.position.x <= -14)
        {
            gameObject.transform.position = new Vector3(-15, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 2;
        }
        if (gameObject.transform.position.x >= -1 && gameObject.transform.position.x <= 1)
        {
            gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 3;
        }
        if (gameObject.transform.position.x >= 14 && gameObject.transform.position.x <= 16)
        {
            gameObject.transform.position = new Vector3(15, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 4;
        }
        if (gameObject.transform.position.x >= 29 && gameObject.transform.position.x <= 31)
        {
            gameObject.transform.position = new Vector3(30, gameObject.transform.position.y, gameObject.transform.position.z);
            CurrentLane = 5;
        }
        JumpFlag = false;
        LeftMovementFlag = false;
        RightMovementFlag = false;
        TransitionFlag = true;
        rb = gameObject.GetComponent<Rigidbody>();

    }

    // Update is called once per frame
    void Update()
    {
        // Keeps x inside the outer lanes: past -31 or 31 the enemy is put on lane 1 or lane 5.
        if (gameObject.transform.position.x < -31)
        {
            gameObject.transform.position = new Vector3(-30, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        if (gameObject.transform.position.x > 31)
        {
            gameObject.transform.position = new Vector3(30, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        // Falling below y = -1 puts the enemy back at x 0, y 2; CurrentLane follows in the snap
        // block below only while no lock is held.
        if (gameObject.transform.position.y < -1)
        {
            gameObject.transform.position = new Vector3(0, 2, gameObject.transform.position.z);
        }
        // Above y = 3 and not climbing, each frame adds 1.5 of downward velocity on top of
        // gravity, so the enemy comes down fast after reaching its jump height.
        if (gameObject.transform.position.y > 3 && JumpFlag==false)
        {
            rb.AddForce(0, -1.5f, 0, ForceMode.VelocityChange);
        }
        // Attack slow-down wins over the speed booster, and both win over normal speed. Only the
        // normal branch restores the frog body and resets AttackEffectPlayerSpeed.
        if (Time.time <AttackTime)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + AttackEffectPlayerSpeed * Time.deltaTime);

        }
        else if (SpeedBoosterFlag == true)
        {
           gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + SpeedBoosterSpeed * Time.deltaTime);
        }
        else
        {
            if (FrogFlag == true)
            {
                FrogFlag = false;
                BodiesCollection.SetActive(true);
                FrogBody.SetActive(false);
            }
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + EnemySpeed * Time.deltaTime);
            AttackEffectPlayerSpeed = EnemySpeed;
        }



        Debug.Log("Jump Flag =" + JumpFlag.ToString());

        // While climbing, the method returns here, so lane moves and lane snapping wait until the
        // jump reaches its height.
        if (JumpFlag == true)
        {
            
            if (DoubleJumpFlag == true)
            {
                if (gameObject.transform.position.y< DoubleJumpHeight-1)
                {
                    // Steps up a fixed amount each rendered frame, not scaled by deltaTime: with
                    // jumpSpeed 10 and a fixed step of 0.02, each frame rises 1 - 2 × 10 × 0.02 =
                    // 0.6 units, against 0.8 for a normal jump.
                    transform.Translate((Vector3.up - new Vector3(0f, jumpSpeed*2 * Time.fixedDeltaTime, 0f)), Space.Self);
                }
                else
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, DoubleJumpHeight, gameObject.transform.position.z);
                    JumpFlag = false;
                }
            }
            else if (DoubleJumpFlag == false)
            {
                
                if (gameObject.transform.position.y < JumpHeight-1)
                {
                    transform.Translate((Vector3.up - new Vector3(0f, jumpSpeed * Time.fixedDeltaTime, 0f)), Space.Self);
                    
                }
                else
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, JumpHeight, gameObject.transform.position.z);
                    JumpFlag = false;
                    
                }
            }
            return;
        }

        // Moves about one unit or more per frame until x passes the target, then sets x exactly
        // and ends both moves.
        if (LeftMovementFlag == true)
        {
            if (gameObject.transform.position.x > NewPosition.x)
            {
                transform.Translate((Vector3.left - new Vector3((movementSpeed) * Time.fixedDeltaTime, 0f, 0f)), Space.Self);

            }
            else
            {
                gameObject.transform.position = new Vector3(NewPosition.x, gameObject.transform.position.y, gameObject.transform.position.z);
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            

        }

        // Mirror of the left move: steps right until x reaches the target, then snaps to it.
        if (RightMovementFlag == true)
        {
            if (gameObject.transform.position.x < NewPosition.x)
            {
                transform.Translate((Vector3.right + new Vector3((movementSpeed) * Time.fixedDeltaTime, 0f, 0f)), Space.Self);
            }
            else
            {
                gameObject.transform.position = new Vector3(NewPosition.x, gameObject.transform.position.y, gameObject.transform.position.z);
                RightMovementFlag = false;
                LeftMovementFlag = false;
            }
        }

        // Runs only while no lock is held, so it cannot undo a lane change that has just begun
        // near the old centre. Within 1 unit of a lane centre it snaps x to it, sets CurrentLane
        // from the actual position and clears both move flags.
        if(TransitionFlag == true)
        {
            if (gameObject.transform.position.x >= -31 && gameObject.transform.position.x <= -29)
            {
                gameObject.transform.position = new Vector3(-30, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 1;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            if (gameObject.transform.position.x >= -16 && gameObject.transform.position.x <= -14)
            {
                gameObject.transform.position = new Vector3(-15, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 2;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            if (gameObject.transform.position.x >= -1 && gameObject.transform.position.x <= 1)
            {
                gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 3;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            if (gameObject.transform.position.x >= 14 && gameObject.transform.position.x <= 16)
            {
                gameObject.transform.position = new Vector3(15, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 4;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
            if (gameObject.transform.position.x >= 29 && gameObject.transform.position.x <= 31)
            {
                gameObject.transform.position = new Vector3(30, gameObject.transform.position.y, gameObject.transform.position.z);
                CurrentLane = 5;
                LeftMovementFlag = false;
                RightMovementFlag = false;
            }
        }

    }


    /// <summary>
    /// The first ray decides jumps, turns, slides and attacks by the tag of what it hits; every
    /// handled tag returns, so the attack ray below runs only when the first ray misses or hits
    /// some other tag.
    /// </summary>
    private void FixedUpdate()
    {
        RaycastHit hit;

        Vector3 sensorDirection = gameObject.transform.TransformDirection(Vector3.forward);
        // Draws from rayPosition only for the editor view; the actual cast starts at the
        // transform's own position.
        Debug.DrawRay(rayPosition.transform.position, sensorDirection * sensorLength * 1f, Color.blue);

        if (Physics.Raycast(transform.position, transform.forward, out hit, sensorLength * 1f))
        {
            Debug.DrawLine(gameObject.transform.position, hit.point, Color.red);
            Debug.Log("Ray hit -> " + hit.transform.tag);
            // Arrows always make the enemy slide. TriggerSlide does nothing while a lock is held.
            if (hit.transform.tag == "Arrow")
            {
                StartCoroutine("TriggerSlide");
                return;
            }
            else if (hit.transform.tag == "Player" || hit.transform.tag=="Enemy")
            {
                if (hit.transform.tag == "Player")
                {
                    // Jumps over a racer whose current speed is more than 0.1 below this enemy's
                    // speed, and attacks otherwise: with EnemySpeed 20, a racer at 15 (below 19.9)
                    // is jumped, one at 19.95 is attacked.
                    if (hit.transform.gameObject.GetComponent<PlayerController>().AttackEffectPlayerSpeed< EnemySpeed - 0.1f)
                    {
                        
                        TriggerJump();
                    }
                    else
                    {
                        gameObject.GetComponent<Attack>().TriggerAttackFunction();
                    }
                }

                if(hit.transform.tag == "Enemy")
                {
                    // Same rule as for the player, reading the other enemy's
                    // AttackEffectPlayerSpeed.
                    if (hit.transform.gameObject.GetComponent<EnemyAI>().AttackEffectPlayerSpeed < EnemySpeed - 0.1f)
                    {
                        
                        TriggerJump();
                    }
                    else
                    {   
                        
                        gameObject.GetComponent<Attack>().TriggerAttackFunction();
                    }
                }
                return;
            }
            else if (hit.transform.tag == "Tree")
            {
                // Edge lanes always turn inward; lanes 2 to 4 turn left or right with equal
                // chance.
                if (CurrentLane == 1)
                {
                    TriggerRightTurn();
                }
                else if (CurrentLane == 2)
                {
                    // Random.Range with ints excludes the upper bound, so this gives 1 or 2.
                    int randomSelector = Random.Range(1, 3);                // 2 Variations(1 to 3 , 3 not included )
                    if (randomSelector == 1)
                    {
                        TriggerLeftTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerRightTurn();
                    }
                }
                else if (CurrentLane == 3)
                {
                    int randomSelector = Random.Range(1, 3);               // 2 Variations(1 to 3 , 3 not included )
                    if (randomSelector == 1)
                    {
                        TriggerLeftTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerRightTurn();
                    }
                }
                else if (CurrentLane == 4)
                {
                    int randomSelector = Random.Range(1, 3);                // 2 Variations(1 to 3 , 3 not included )
                    if (randomSelector == 1)
                    {
                        TriggerLeftTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerRightTurn();
                    }
                }
                else if (CurrentLane == 5)
                {
                    TriggerLeftTurn();
                }
                return;
            }
            else if (hit.transform.tag == "Obstacle")
            {

                // At an obstacle, edge lanes choose between turning inward and jumping; lanes 2 to
                // 4 pick left, right or jump with one chance in three each.
                if (CurrentLane == 1)
                {
                    int randomSelector = Random.Range(1, 3);                // 2 Variations(1 to 3 , 3 not included )
                    if (randomSelector == 1)
                    {
                        TriggerRightTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerJump();
                    }
                    return;
                }
                else if (CurrentLane == 2)
                {
                    int randomSelector = Random.Range(1, 4);        // 3 Variations(1 to 4 , 4 not included )
                    if (randomSelector == 1)
                    {
                        TriggerLeftTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerRightTurn();
                    }
                    else if (randomSelector == 3)
                    {
                        TriggerJump();
                    }
                    return;
                }

                else if (CurrentLane == 3)
                {
                    int randomSelector = Random.Range(1, 4);    // 3 Variations(1 to 4 , 4 not included )

                    if (randomSelector == 1)
                    {
                        TriggerLeftTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerRightTurn();
                    }
                    else if (randomSelector == 3)
                    {
                        TriggerJump();
                    }
                    return;
                }
                else if (CurrentLane == 4)
                {
                    int randomSelector = Random.Range(1, 4);            // 3 Variations(1 to 4 , 4 not included )
                    if (randomSelector == 1)
                    {
                        TriggerLeftTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerRightTurn();
                    }
                    else if (randomSelector == 3)
                    {
                        TriggerJump();
                    }
                    return;
                }
                else if (CurrentLane == 5)
                {
                    int randomSelector = Random.Range(1, 3);        // 2 Variations(1 to 3 , 3 not included )                   
                    if (randomSelector == 1)
                    {
                        TriggerLeftTurn();
                    }
                    else if (randomSelector == 2)
                    {
                        TriggerJump();
                    }
                    return;
                }

            }


        }

        //Attack Sensor
        if ((gameObject.GetComponent<Attack>().EnableAttackFlag) && (Physics.Raycast(transform.position, transform.forward, out hit, AttackSensorLength * 1f)))
        {
            Debug.DrawLine(gameObject.transform.position, hit.point, Color.red);
            Debug.Log("Ray hit -> " + hit.transform.tag);
            if (hit.transform.tag == "Player" || hit.transform.tag == "Enemy")
            {
                gameObject.GetComponent<Attack>().TriggerAttackFunction();
            }

        }
    }
    public void DoubleJump()
    {
        StartCoroutine("TriggerDoubleJump");
    }
    public void SpeedBooster()
    {
        StartCoroutine("TriggerSpeedBooster");
    }
    public void EnableBlast()
    {
        StartCoroutine("TriggerBlast");
    }
    public void EnableShield()
    {
        StartCoroutine("TriggerShield");
    }
    public void EnableTimerPowerUpEffect()
    {
        StartCoroutine("TriggerTimerPowerUpEffect");
    }
    /// <summary>
    /// Only "Blast" and "EnemyDeflection" start a slow-down; any other name does nothing.
    /// </summary>
    public void ReduceSpeed(string name)
    {
        if (name == "Blast")
        {
            StartCoroutine("ReduceSpeedFunction", name);
        }
        else if (name == "EnemyDeflection")
        {
            StartCoroutine("ReduceSpeedFunction", name);
        }
    }
    /// <summary>
    /// Waits 1 to 4 seconds, then turns left, right, or not at all, with one chance in three each,
    /// since a 3 matches no branch.
    /// </summary>
    IEnumerator RandomTurn()
    {
        float f = Random.Range(1f, 4f);       // random delay between 1 and 4 seconds
        yield return new WaitForSeconds(f);

        int randomSelector = Random.Range(1, 4);        // 3 Variations(1 to 4 , 4 not included )
        if (randomSelector == 1)
        {
            TriggerLeftTurn();
        }
        if (randomSelector == 2)
        {
            TriggerRightTurn();
        }
    }
    /// <summary>
    /// Slows the enemy for t seconds to OriginalEnemySpeed / amount, so amount must be non-zero:
    /// with an original speed of 20 and amount 4, it runs at 5. The frog body is shown only while
    /// FrogFlag is set, and a random lane change follows.
    /// </summary>
    public void ReceiveAttack(int t, float amount)
    {
        if(FrogFlag == true)
        {
            BodiesCollection.SetActive(false);
            FrogBody.SetActive(true);
        }
        AttackTime = Time.time + t;
        AttackEffectPlayerSpeed = OriginalEnemySpeed / amount;
        StartCoroutine("RandomTurn");
    }
    /// <summary>
    /// Both branches set EnemySpeed back to the value captured in Start, not the value it had
    /// before. This slowed speed is used only in Update's normal branch, not during an attack or a
    /// booster.
    /// </summary>
    IEnumerator ReduceSpeedFunction(string name)
    {
        if(name == "Blast")
        {
            EnemySpeed = OriginalEnemySpeed / 5f;
            yield return new WaitForSeconds(BlastDurationTime);
            
            EnemySpeed = OriginalEnemySpeed;
        }
        //We are allowing randomness in this speed reduction when enemy hits the enemy
        //The speed is divided randomly by 2 or 3
        else if (name == "EnemyDeflection")
        {
            // The int Range gives 2 or 3, and float division follows: 30 becomes 15 or 10. The
            // float Range for the wait includes both ends.
            EnemySpeed = OriginalEnemySpeed / Random.Range(2, 4);
            yield return new WaitForSeconds(Random.Range(2f,3f));

            EnemySpeed = OriginalEnemySpeed;
        }
        
    }
    private void OnTriggerEnter(Collider collider)
    {
        // A deflector at or behind this enemy along z slows its own owner, so the racer that runs
        // into another from behind is the one slowed.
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
       
        else if (collider.tag == "ShieldPowerUp")
        {
            // Each pickup is destroyed before its effect starts, so one enemy can collect it only
            // once.
            Destroy(collider.gameObject);
            EnableShield();
        }
        else if (collider.tag == "RadiusBlastPowerUp")
        {
            Destroy(collider.gameObject);
            EnableBlast();
        }
        else if (collider.tag == "SpeedBoosterPowerUp")
        {
            Destroy(collider.gameObject);
            SpeedBooster();
        }
        else if (collider.tag == "DoubleJumpPowerUp")
        {
            Destroy(collider.gameObject);
            DoubleJump();
        }
    }
}
