/*
 * Drives a character's attack. It binds the on-screen buttons to the local player, and when an
 * attack is triggered it plays the Attack animation, launches the shared ShurikenContainer
 * projectile and then runs a cooldown. TriggerAttackFunction is the entry point: in multiplayer it
 * reaches TriggerAttack through a Photon RPC, and in single player it calls TriggerAttack
 * directly. Substrings of the GameObject name pick the branch, first Player or Enemy and then a
 * character name. Each attack is gated by EnableAttackFlag and by the animator being in the
 * Running state, and coroutines later hide the projectile and restore the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack: MonoBehaviour {
	public GameObject AttackPoint;
	/// <summary>
	/// Cooldown in seconds. AttackTransition clears EnableAttackFlag for this long, and for player
	/// objects the GameController disables the attack button for the same time.
	/// </summary>
	public float PlayerAttackDelayTime;
	/// <summary>
	/// Start sets this true and AttackTransition clears it until the cooldown ends; every attack
	/// branch is blocked while it is false.
	/// </summary>
	public bool EnableAttackFlag;
	public AudioSource HitSound;
	public Animator anim;
	/// <summary>
	/// ShurikenContainer is one object reused for every throw. Each attack moves it, resets its
	/// ShurikenMover and activates it, and DisableShuriken deactivates it 2.2 s later.
	/// </summary>
	public GameObject CowboyRope, ShurikenContainer;

	/// <summary>
	/// Started from Start only for Player-tagged objects in multiplayer. After a 3 s wait it binds
	/// the buttons only if this object's name contains "Mee" at that moment.
	/// </summary>
	public IEnumerator MultiplayerUIButtonsAssociations(){
		yield return new WaitForSeconds (3f);
		if (this.gameObject.name.Contains ("Mee")) {
			// Each PointerTracker class holds a single static obj, so whichever object assigns
			// last owns the attack button and all six ability buttons.
			PointerTrackerAttackButton.obj = this.gameObject.GetComponent<Attack> ();
			PointerTrackerDoubleJump.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerSpeedBooster.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerRadiusBlast.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerShieldButton.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerHeadStartButton.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerTimerAttackButton.obj = this.gameObject.GetComponent<PlayerController> ();
			Debug.Log ("Attack Assigned : " + this.gameObject.name);
		}
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("Start tag");
		if (this.gameObject.tag == "Player") {
			Debug.Log ("Player tag");
			// In multiplayer the binding is deferred to the coroutine, which filters by name. In
			// single player the player object binds the buttons below, whenever rivals start.
			if (MultiPlayerSceneFlag.multiPlayerFlag) {
				Debug.Log ("Multi flag");
				StartCoroutine ("MultiplayerUIButtonsAssociations");
			}
		}
		if (!MultiPlayerSceneFlag.multiPlayerFlag && this.gameObject.tag == "Player") {
			PointerTrackerAttackButton.obj = this.gameObject.GetComponent<Attack> ();
			PointerTrackerDoubleJump.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerSpeedBooster.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerRadiusBlast.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerShieldButton.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerHeadStartButton.obj = this.gameObject.GetComponent<PlayerController> ();
			PointerTrackerTimerAttackButton.obj = this.gameObject.GetComponent<PlayerController> ();
			Debug.Log ("Attack Assigned : " + this.gameObject.name);
		}
		EnableAttackFlag = true;
		// Start expects an object tagged "AttackSound" in the scene. The hit sound comes from that
		// object, so every attacker plays the same AudioSource.
		HitSound = GameObject.FindGameObjectWithTag ("AttackSound").GetComponent<AudioSource> ();
		// The volume is set to 0 only when the stored "issoundon" value is 1; if the key is
		// absent, the default of 0 leaves the volume unchanged.
		if (PlayerPrefs.GetInt ("issoundon", 0) == 1) {
			HitSound.volume = 0f;
		}
		// anim must be set before TriggerAttack runs, because every branch reads the current state
		// of animator layer 0.
		anim = this.gameObject.GetComponent<Animator> ();
	}
			
	/// <summary>
	/// Entry point for the attack button. In multiplayer it sends the TriggerAttack RPC with this
	/// view's own viewID to all clients, buffered via the server, so each client's copy of this
	/// object runs the attack and later joiners receive it too. In single player it calls
	/// TriggerAttack locally with 0, and the single-player path never reads that id.
	/// </summary>
	public void TriggerAttackFunction(){
		if (MultiPlayerSceneFlag.multiPlayerFlag) {
			PhotonView view = PhotonView.Get (this);
			view.RPC ("TriggerAttack", PhotonTargets.AllBufferedViaServer, view.viewID);
		}
		if (!MultiPlayerSceneFlag.multiPlayerFlag) {
			TriggerAttack (0);
		}
	}

	/// <summary>
	/// Runs the attack for this character. In the three blocks (multiplayer Player, single-player
	/// Player and Enemy), each character-name test is a separate if, so a name containing two of
	/// the names runs both branches. Every branch acts only while EnableAttackFlag is true and
	/// animator layer 0 is in the Running state, so a trigger during the attack animation or the
	/// cooldown does nothing.
	/// </summary>
	[PunRPC]
	public void TriggerAttack(int id){
		if (MultiPlayerSceneFlag.multiPlayerFlag ) {
			// The RPC is invoked on this same view with its own viewID, so this test passes for
			// it.
			if (PhotonView.Get (this).viewID == id) {
				// While PlayerController.FrogFlag is set, player objects skip every attack branch.
				if (this.gameObject.name.Contains ("Player") && !this.gameObject.GetComponent<PlayerController> ().FrogFlag) {
					if ((this.gameObject.name.Contains ("Ninja"))  && EnableAttackFlag) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
							anim.SetTrigger ("Attack");
							// The projectile starts at the attacker's x, at height 0 and 5 units
							// ahead on z. For example, an attacker at (2, 1, 10) places it at (2,
							// 0, 15). xValue records the same x, and difference is reset to 0
							// before activation.
							ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
							ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
							ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
							ShurikenContainer.SetActive (true);
							StartCoroutine ("DisableShuriken");
							HitSound.Play ();
							// The cooldown starts in the same frame as the throw, so
							// EnableAttackFlag is cleared at once.
							StartCoroutine ("AttackTransition");
						}
					}
					// These characters only start the animation here. ClownAttackDelay throws the
					// projectile, plays the sound and starts the cooldown 0.5 s later.
					if ((this.gameObject.name.Contains ("Clown"))  && EnableAttackFlag) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
							anim.SetTrigger ("Attack");
							StartCoroutine ("ClownAttackDelay");
						}
					}
					if ((this.gameObject.name.Contains ("BruceLee"))  && EnableAttackFlag) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
							anim.SetTrigger ("Attack");
							ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
							ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
							ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
							ShurikenContainer.SetActive (true);
							StartCoroutine ("DisableShuriken");
							HitSound.Play ();
							StartCoroutine ("AttackTransition");
						}
					}
					if ((this.gameObject.name.Contains ("Bunny"))  && EnableAttackFlag) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
							anim.SetTrigger ("Attack");
							StartCoroutine ("ClownAttackDelay");
						}
					}
					if ((this.gameObject.name.Contains ("Witch"))  && EnableAttackFlag) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
							anim.SetTrigger ("Attack");
							StartCoroutine ("ClownAttackDelay");
						}
					}
					if ((this.gameObject.name.Contains ("FantasyGirl"))  && EnableAttackFlag) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
							anim.SetTrigger ("Attack");
							StartCoroutine ("ClownAttackDelay");
						}
					}
					if ((this.gameObject.name.Contains ("Cowboy"))   && EnableAttackFlag) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
							anim.SetTrigger ("Attack");
							StartCoroutine ("ClownAttackDelay");
						}
					}
				}
			}
		}
		// These are the same character branches as the multiplayer block, without the viewID
		// check.
		if (!MultiPlayerSceneFlag.multiPlayerFlag ) {
			if (this.gameObject.name.Contains ("Player") && !this.gameObject.GetComponent<PlayerController> ().FrogFlag) {
				if ((this.gameObject.name.Contains ("Ninja"))  && EnableAttackFlag) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
						anim.SetTrigger ("Attack");
						ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
						ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
						ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
						ShurikenContainer.SetActive (true);
						StartCoroutine ("DisableShuriken");
						HitSound.Play ();
						StartCoroutine ("AttackTransition");
					}
				}
				if ((this.gameObject.name.Contains ("Clown"))  && EnableAttackFlag) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
						anim.SetTrigger ("Attack");
						StartCoroutine ("ClownAttackDelay");
					}
				}
				if ((this.gameObject.name.Contains ("BruceLee"))  && EnableAttackFlag) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
						anim.SetTrigger ("Attack");
						ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
						ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
						ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
						ShurikenContainer.SetActive (true);
						StartCoroutine ("DisableShuriken");
						HitSound.Play ();
						StartCoroutine ("AttackTransition");
					}
				}
				if ((this.gameObject.name.Contains ("Bunny"))  && EnableAttackFlag) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
						anim.SetTrigger ("Attack");
						StartCoroutine ("ClownAttackDelay");
					}
				}
				if ((this.gameObject.name.Contains ("Witch"))  && EnableAttackFlag) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
						anim.SetTrigger ("Attack");
						StartCoroutine ("ClownAttackDelay");
					}
				}
				if ((this.gameObject.name.Contains ("FantasyGirl"))  && EnableAttackFlag) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
						anim.SetTrigger ("Attack");
						StartCoroutine ("ClownAttackDelay");
					}
				}
				if ((this.gameObject.name.Contains ("Cowboy"))   && EnableAttackFlag) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
						anim.SetTrigger ("Attack");
						StartCoroutine ("ClownAttackDelay");
					}
				}
			}
		}
		// Enemy objects take this block in both modes, because it sits outside the multiplayer
		// tests. EnemyAI.FrogFlag blocks it the way PlayerController.FrogFlag blocks players.
		if (this.gameObject.name.Contains ("Enemy") && !this.gameObject.GetComponent<EnemyAI> ().FrogFlag) {
			if ((this.gameObject.name.Contains ("Ninja"))  && EnableAttackFlag) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
					anim.SetTrigger ("Attack");
					ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
					ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
					ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
					ShurikenContainer.SetActive (true);
					StartCoroutine ("DisableShuriken");
					HitSound.Play ();
					StartCoroutine ("AttackTransition");
				}
			}
			if ((this.gameObject.name.Contains ("Clown"))  && EnableAttackFlag) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
					anim.SetTrigger ("Attack");
					StartCoroutine ("ClownAttackDelay");
				}
			}
			if ((this.gameObject.name.Contains ("BruceLee"))  && EnableAttackFlag) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
					anim.SetTrigger ("Attack");
					ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
					ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
					ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
					ShurikenContainer.SetActive (true);
					StartCoroutine ("DisableShuriken");
					HitSound.Play ();
					StartCoroutine ("AttackTransition");
				}
			}
			if ((this.gameObject.name.Contains ("Bunny"))  && EnableAttackFlag) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
					anim.SetTrigger ("Attack");
					StartCoroutine ("ClownAttackDelay");
				}
			}
			if ((this.gameObject.name.Contains ("Witch"))  && EnableAttackFlag) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
					anim.SetTrigger ("Attack");
					StartCoroutine ("ClownAttackDelay");
				}
			}
			if ((this.gameObject.name.Contains ("FantasyGirl"))  && EnableAttackFlag) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
					anim.SetTrigger ("Attack");
					StartCoroutine ("ClownAttackDelay");
				}
			}
			// Unlike the Player Cowboy branches, the enemy Cowboy throws at once instead of going
			// through ClownAttackDelay.
			if ((this.gameObject.name.Contains ("Cowboy"))  && EnableAttackFlag) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Running")) {
					anim.SetTrigger ("Attack");
					ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
					ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
					ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
					ShurikenContainer.SetActive (true);
					StartCoroutine ("DisableShuriken");
					HitSound.Play ();
					StartCoroutine ("AttackTransition");
				}
			}
		
		}
	}

	/// <summary>
	/// Delayed throw. After 0.5 s it repeats the immediate-throw steps, taking the attacker's
	/// position at that moment, so movement during the wait shifts the launch point.
	/// </summary>
	IEnumerator ClownAttackDelay(){
		yield return new WaitForSeconds (.5f);
			ShurikenContainer.transform.position = new Vector3 (this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z + 5);
			ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().xValue = this.gameObject.transform.position.x;
			ShurikenContainer.gameObject.GetComponent<ShurikenMover> ().difference = 0;
			ShurikenContainer.SetActive (true);
			StartCoroutine ("DisableShuriken");
			HitSound.Play ();
			StartCoroutine ("AttackTransition");
	}

	/// <summary>
	/// Hides the shared projectile 2.2 s after a throw. The wait is fixed and does not depend on
	/// PlayerAttackDelayTime.
	/// </summary>
	IEnumerator DisableShuriken(){
		yield return new WaitForSeconds (2.2f);
			ShurikenContainer.SetActive (false);
		
	}

	IEnumerator DisableRope(){
		yield return new WaitForSeconds (2.2f);
		CowboyRope.SetActive (false);
	}

	/// <summary>
	/// Cooldown. For objects whose name contains "Player", it first asks GameController to disable
	/// the attack button for PlayerAttackDelayTime; in multiplayer this happens only on the client
	/// that owns the view, leaving other clients' buttons untouched. It then clears
	/// EnableAttackFlag, waits PlayerAttackDelayTime seconds and sets the flag again. With a delay
	/// of 1.5, attacks are blocked for 1.5 s after the throw.
	/// </summary>
	IEnumerator AttackTransition(){
		if(this.gameObject.name.Contains("Player")){
			if (MultiPlayerSceneFlag.multiPlayerFlag && PhotonView.Get (this).isMine) {
				GameObject.Find ("GameController").GetComponent<GameController> ().TriggerDisableAttackButton (PlayerAttackDelayTime);
			}
			if (!MultiPlayerSceneFlag.multiPlayerFlag) {
				GameObject.Find ("GameController").GetComponent<GameController> ().TriggerDisableAttackButton (PlayerAttackDelayTime);
			}
		}
		// Enemies skip the button step but use the same flag cooldown.
		EnableAttackFlag = false;
		yield return new WaitForSeconds (PlayerAttackDelayTime);
		EnableAttackFlag = true;
	}
}
