/*
 * Drives one player-controlled goat in Unity: public calls such as Run, Walk, BecomeIdle, Attack,
 * Jump and Explode set a GoatState and pick an animation, and FixedUpdate turns that state and the
 * last movingVec into rigidbody velocity or forces. Update clamps the position to a per-scene
 * rectangle and handles being lifted by a pallet, which takes priority over all other movement.
 * Collision callbacks change state on landing, move the capsule collider between sand and water
 * heights, and set off gas tank explosions. Hit maps a struck object's name to a score, sound and
 * optional effect and reports it to GameController. Timed coroutines move states forward, and
 * CreateRagdoll swaps the model for a ragdoll whose back body then receives the movement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoatController : MonoBehaviour {
	
	/// <summary>
	/// The state is the main switch in FixedUpdate and the guard in every public action; Dying is a
	/// short step before Death, set by CreateRagdoll and then replaced by DieComplete.
	/// </summary>
	public enum GoatState {
		kGoatStateIdle = 0,
		kGoatStateWalking = 1,
		kGoatStateRunning = 2,
		kGoatStateDeath = 3,
		kGoatStateTurnLeft = 4,
		kGoatStateTurnRight = 5,
		kGoatStateAttack = 6,
		kGoatStateAngry = 7,
		kGoatStateJumpingUp = 8,
		kGoatStateJumpingDown = 9,
		kGoatStateExploding = 10,
		kGoatStateExplodingDown = 11,
		kGoatStateHowl = 12,
		kGoatStateDying = 13
	};
	
	/// <summary>
	/// Holds the Animation component that PlayAnimation drives; it is hidden when the ragdoll takes
	/// over.
	/// </summary>
	public GameObject model;
	public GameObject ragdoll;
	/// <summary>
	/// After death FixedUpdate steers this body instead of the goat's own rigidbody, and the main
	/// camera follows it.
	/// </summary>
	public GameObject ragdollBack;
	public GameObject shadow;
	public GameObject lightEffect;
	public GameObject frownEffect;
	public GameObject smileEffect;
	/// <summary>
	/// Hit reads this array at fixed positions 0, 2, 3, 4, 5, 6 and 7, so the array set in the
	/// Inspector needs at least eight entries for those branches; Awake hides all of them.
	/// </summary>
	public GameObject[] effects;
	/// <summary>
	/// ShowBloodEffect instantiates a copy of a random entry, so the entries themselves are not
	/// activated here.
	/// </summary>
	public GameObject[] bloodEffects;
	
	/// <summary>
	/// Only the first GoatController to run Awake is stored; later instances leave it unchanged,
	/// and SharedController returns it.
	/// </summary>
	static GoatController sharedInstance = null;
	
	/// <summary>
	/// Names of the model's animation states, filled once in Start; PlayAnimation indexes into this
	/// list, so each integer index depends on the order in which the Animation component enumerates
	/// its states.
	/// </summary>
	List<string> animations;
	GoatState state;
	
	/// <summary>
	/// Half the height of the collider's bounds at start; IsGrounded casts this far down from
	/// transform.position.
	/// </summary>
	float distToGround;
	/// <summary>
	/// Last height seen by IsGoingDown, which overwrites it on every call.
	/// </summary>
	float prevYPos;
	
	/// <summary>
	/// Set by DieComplete once the ragdoll is shown; from then on movement goes to ragdollBack and
	/// no new animations are started.
	/// </summary>
	[HideInInspector]
	public bool hasDied = false;
	
	/// <summary>
	/// Recomputed every Update by IsOnPallet; while it is true FixedUpdate zeroes the velocity and
	/// does nothing else.
	/// </summary>
	[HideInInspector]
	public bool isElevating = false;
	
	bool lastRaycastValue = false;
	
	// Area vars
	float xUpLimit;
	/// <summary>
	/// Bounds of the rectangle that Update clamps x and z into, set in Start for each scene.
	/// </summary>
	float xDownLimit;
	float zDownLimit;
	float zUpLimit;
	int rayCastCount = 0;
	/// <summary>
	/// True from Attack until the attack clip's length has passed, which stops Run, Walk and
	/// BecomeIdle from replacing the attack animation.
	/// </summary>
	bool isAttackingAnim = false;
	
	/// <summary>
	/// Set by IsOnPallet whenever the ray hits a pallet; it lets Update cap the height at 5.5 once
	/// elevating stops.
	/// </summary>
	bool onPallet = false;
	
	/// <summary>
	/// Cleared by GetBackToNormal; while it is true, Run and Walk still change state but start no
	/// animation.
	/// </summary>
	bool isBiting = false;
	
	/// <summary>
	/// Counts gold coins and is reset in Awake; when it reaches exactly 5, Hit unlocks the next
	/// level.
	/// </summary>
	int coinCount = 0;
	
	/// <summary>
	/// Last input from Run or Walk. FixedUpdate uses x as a turn rate in degrees per second and y
	/// as the forward speed.
	/// </summary>
	Vector2 movingVec = Vector2.zero;
	
	float maxLimit = 298f;
	
	/// <summary>
	/// Awake runs before Start, so the effects and the shadow are hidden before the first frame.
	/// </summary>
	void Awake() {
		
		if(sharedInstance == null){
			sharedInstance = this;
		}
		
		foreach(GameObject eff in effects) {
			eff.SetActive(false);
		}
		
		if(shadow) {
			shadow.SetActive(false);
		}
		
		coinCount = 0;
	}
	
	// Use this for initialization
	void Start () {
		
		// Start caches the starting height, fills the animation list and sets the movement
		// rectangle. The default box is replaced in GamePlayScene3 and 4, so x is clamped to
		// 1..496 there instead of -124..67.7.
		prevYPos = transform.position.y;
		
		animations = new List<string>();
		state = GoatState.kGoatStateIdle;
		
		distToGround = collider.bounds.extents.y;
		
		// Area code
		xUpLimit = 67.7f;
		xDownLimit = -124f;
		
		zUpLimit = 52;
		zDownLimit = -90;
		
		if(Application.loadedLevelName == "GamePlayScene3" || Application.loadedLevelName == "GamePlayScene4") {
			xUpLimit = 496;
			xDownLimit = 1;
			
			zUpLimit = 498;
			zDownLimit = 1.39f;
		}
		
		isAttackingAnim = false;
		
		// Must run after the list is created and before any PlayAnimation call, which would
		// otherwise index an empty list.
		GetAllAnimations();
		
		if(Controller.SharedController()) {
		}
		
		onPallet = false;
	}
	
	/// <summary>
	/// Landing on terrain ends a jump fall (JumpingDown becomes Idle) or an explosion fall
	/// (ExplodingDown becomes Death, then GetBackExplodeNormal calls BecomeIdle after 2 seconds).
	/// </summary>
	void OnCollisionEnter(Collision other) {
		
		if(other.gameObject.CompareTag("TerrainTag")) {
			if(state == GoatState.kGoatStateJumpingDown) {
				state = GoatState.kGoatStateIdle;
			} else if (state == GoatState.kGoatStateExplodingDown) {
				state = GoatState.kGoatStateDeath;
				StartCoroutine(GetBackExplodeNormal(2.0f));
			}
		} else if(other.gameObject.name == "Gas_Tank") {
		
			// Renaming the tank means later contacts no longer match "Gas_Tank" exactly, so this
			// branch runs once per tank; a later Hit with the new name matches the "Gas_Tank2"
			// branch, which is tested before "Gas_Tank".
			other.gameObject.name = "Gas_Tank2";
			
			SoundManager.SharedController().PlayExplosionSound();
			
			// The shared explosion effect is reparented to the goat and moved onto it; switching
			// it off and then on restarts it even if it was already active.
			GameController.SharedController().explosionEffect.transform.parent = transform;
			GameController.SharedController().explosionEffect.transform.position = transform.position;
			GameController.SharedController().explosionEffect.SetActive(false);
			GameController.SharedController().explosionEffect.SetActive(true);
			
			if(Controller.SharedController()) {
			
			}
			
			// The push on nearby objects comes one second after the sound and the effect.
			StartCoroutine(StartExplosion());
		}
	}
	
	/// <summary>
	/// On every physics step in contact with water or sand, this sets the collider height and
	/// onWater. In scenes 1 and 2 it also switches to the water or ground animation while the goat
	/// is moving, but only if that clip is not already playing.
	/// </summary>
	void OnCollisionStay(Collision other) {
		
		if(other.transform.name.Contains("Water")) {
			
			SetOnWater();
			onWater = true;
			
			if(!hasDied) {
			
				if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2") {
					
					if(state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateWalking) {
						if(!(model.animation.IsPlaying("swim"))) {
							PlayAnimation(11);
						}
					}
				}
			}
		} else if(other.transform.name.Contains("Sand") || (other.transform.name.Contains("Deck") && Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2")) {	
			
			SetOnSand();
			onWater = false;
			
			if(!hasDied) {
				
				if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2") {
				
					if(state == GoatState.kGoatStateRunning) {
						if(!(model.animation.IsPlaying("run"))) {
							PlayAnimation(2);
						}
					}
					else if(state == GoatState.kGoatStateWalking) {
						if(!(model.animation.IsPlaying("walk"))) {
							PlayAnimation(8);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The explosion is centered on the collider's bounds at the moment the wait ends, not where
	/// the tank was hit.
	/// </summary>
	IEnumerator StartExplosion() {
		
		yield return new WaitForSeconds(1);
		ExplosionDamage(collider.bounds.center, 20);
	}
	
	/// <summary>
	/// Collects every collider within radius of center. Each one that is neither the goat nor
	/// terrain and has an ObjectScript or HumanScript receives AddExplosionForce with the goat's
	/// position. With radius 20 from StartExplosion, an object 25 units away is not affected.
	/// </summary>
	void ExplosionDamage(Vector3 center, float radius) {
        Collider[] hitColliders = Physics.OverlapSphere(center, radius);
        int i = 0;
        while (i < hitColliders.Length) {
           
		   if(hitColliders[i].gameObject != gameObject && hitColliders[i].tag != "TerrainTag") {
		   		if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>()) {
					hitColliders[i].SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
				}
		   }
		   
		   i++;
        }
    }
	
	/// <summary>
	/// Starts true, so until the first contact with sand, Run and Walk treat the goat as being in
	/// water.
	/// </summary>
	bool onWater = true;
	
	// Update is called once per frame
	void Update () {
	
		// Pallet handling comes first. While the ray finds a pallet and the goat is below 5.5, it
		// rises 0.1 per frame and nothing else runs; while still over a pallet at or above 5.5,
		// the height is capped and area clamping is skipped. Rising from 0 to 5.5 takes 55 frames.
		isElevating = IsOnPallet();
		
		if(isElevating) {
			
			transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
			
			return;
		} else if(onPallet && !isElevating) {
			
			if(transform.position.y > 5.5f) {
				transform.position = new Vector3(transform.position.x, 5.5f, transform.position.z);
			}
			
			return;
		}
		
		// Area code
		if(transform.position.x > xUpLimit) {
			// x and z are clamped independently. For example, x = 70 in the default box becomes
			// 67.7 while z is left as it is.
			transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);
		} else if(transform.position.x < xDownLimit) {
			transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);
		}
		
		if(transform.position.z > zUpLimit) {
			transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);
		} else if(transform.position.z < zDownLimit) {
			transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
		}
		
		if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2") {
		
			// In scenes 1 and 2, a height below -1.7 is reset to -1.64, which keeps the goat from
			// sinking below that level.
			if(transform.position.y < -1.7f) {
				transform.position = new Vector3(transform.position.x, -1.64f, transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Chooses the body to move: the goat's own rigidbody while alive, or ragdollBack after death,
	/// with the explosion force dropping from 100000 to 200.
	/// </summary>
	void FixedUpdate() {
		
		if(isElevating){
			rigidbody.velocity = Vector3.zero;
			return;
		}
		
		Rigidbody _rigidbody = null;
		Transform _trans = null;
		float _dieForce = 100000;
		
		if(hasDied) {
			_rigidbody = ragdollBack.rigidbody;
			_trans = ragdollBack.transform;
			
			_dieForce = 200;
		} else {
			_rigidbody = rigidbody;
			_trans = transform;
		}
		
		if(state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack) {
			
			// Forward always comes from the goat's own transform, even after death, while the
			// rotation below is applied to _trans.
			Vector3 direction = transform.TransformDirection(Vector3.forward);
			
			if(hasDied) {
				
				// After death, z of the forward vector comes from the input. A turn input between
				// -30 and 30 gives 0, opposite signs of x and y give 1, and equal signs give -1;
				// the sign flips when forward points toward negative x. Example: movingVec (50,
				// 10) with direction.x 0.5 gives z = -1.
				if(movingVec.x < 30 && movingVec.x > -30) {
					direction.z = 0;
				}
				else if(movingVec.x < 0 && movingVec.y > 0 || movingVec.x > 0 && movingVec.y < 0) {
					direction.z = 1;
				}
				else if(movingVec.x < 0 && movingVec.y < 0 || movingVec.x > 0 && movingVec.y > 0) {
					direction.z = -1;
				}
				
				if(direction.z != 0 && direction.x < 0) {
					direction.z *= -1;
				}
			} else {
				// do nothing
			}
			
			// Turns at movingVec.x degrees per second. The velocity is replaced outright,
			// including its vertical part, with 1.5 times movingVec.y along direction; for
			// example, y = 4 gives a speed of 6.
			_trans.Rotate(0, movingVec.x * Time.deltaTime, 0);
			_rigidbody.velocity = direction * movingVec.y * 1.5f;
		}
		else if(state == GoatState.kGoatStateExploding) {
			// Applied on every physics step while in the Exploding state, so the push repeats
			// until ExplodeDown changes the state after 1.5 seconds.
			_rigidbody.AddExplosionForce(_dieForce, _trans.position, 10);
		} else if(state == GoatState.kGoatStateJumpingUp) {
			// Lift is scaled by Time.deltaTime and lasts the 0.5 seconds before JumpDown switches
			// to falling.
			_rigidbody.AddForce(Vector3.up * Time.deltaTime * 40000);
		}
		
	
		// Pushes the goat down while it falls from a jump, until the terrain collision resets the
		// state.
		if(state == GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			
			_rigidbody.AddForce(Vector3.down * Time.deltaTime * 50000);
		}
		
		// When the ray finds no ground, an extra downward force is applied: in scenes 1 and 2
		// above y -1, or in scenes 3 and 4 above -3.5, and never while jumping. The early return
		// skips the ExplodingDown push and the Attack stop for that step.
		if(transform.position.y > -1) {
		
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2") {
				
				if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown) {
					if(IsGrounded() == false) {
						// Apply fake gravity
						_rigidbody.AddForce(Vector3.down * Time.deltaTime * 500000);
						return;
					}
				}
			}
		}
		
		if(transform.position.y > -3.5f) {
		
			if(Application.loadedLevelName == "GamePlayScene3" || Application.loadedLevelName == "GamePlayScene4") {
				
				if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown) {
					if(IsGrounded() == false) {
						// Apply fake gravity
						_rigidbody.AddForce(Vector3.down * Time.deltaTime * 500000);
						return;
					}
				}
			}
		}
		
		// In the Attack state, the velocity set earlier in the same step is cleared again, so the
		// body stays in place.
		if(state == GoatState.kGoatStateExplodingDown) {
			_rigidbody.AddForce(Vector3.down * Time.deltaTime * 50000);
		} else if(state == GoatState.kGoatStateAttack) {
			_rigidbody.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Returns the instance stored by the first Awake, or null before any goat has woken.
	/// </summary>
	public static GoatController SharedController() {
		return sharedInstance;
	}
	
	public GoatState State {
		get {
			return state;
		}
	}
	
	/// <summary>
	/// Reports the current forward input, not the rigidbody's measured speed.
	/// </summary>
	public float Speed {
		get {
			return movingVec.y;
		}
	}
	
	/// <summary>
	/// After the delay it calls BecomeIdle, whatever the state is at that moment.
	/// </summary>
	IEnumerator BecomeIdleAgain(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		BecomeIdle();
	}
	
	/// <summary>
	/// Attack only plays the animation and does not change the state. The clip length returned by
	/// PlayAnimation times GetToIdle, which then plays the animation for whatever state the goat is
	/// in.
	/// </summary>
	public void Attack() {
	
		if(!hasDied) {
			if(state == GoatState.kGoatStateIdle || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateWalking) {
				float length = PlayAnimation(10);
				
				isAttackingAnim = true;
				
				StartCoroutine(GetToIdle(length));
			}
		}
	}
	
	/// <summary>
	/// If the goat has died by then, nothing is played and isAttackingAnim is left as it was.
	/// </summary>
	IEnumerator GetToIdle(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		if(!hasDied) {
			
			if(state == GoatState.kGoatStateIdle) {
				PlayAnimation(1);
			} else if(state == GoatState.kGoatStateRunning) {
				PlayAnimation(2);
			} else if(state == GoatState.kGoatStateWalking) {
				PlayAnimation(8);
			}
			
			isAttackingAnim = false;
		}
	}
	
	/// <summary>
	/// The input is stored on every call, so FixedUpdate sees the new speed and turn. The state,
	/// the move sound and the animation only change when entering Running from a state that allows
	/// it; jumping, attack and exploding states keep their state. In water in scenes 1 and 2 it
	/// uses index 11, the same one OnCollisionStay uses for water.
	/// </summary>
	public void Run(Vector2 moveVelocity) {
		
		movingVec = moveVelocity;
		
		if(state != GoatState.kGoatStateRunning && state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && 
			state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			
			state = GoatState.kGoatStateRunning;
			
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim && !isBiting) {
					
				if(onWater) {
					
					if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2") {
						PlayAnimation(11);
					} else {
						PlayAnimation(2);
					}
				} else {
					PlayAnimation(2);
				}
			}
		} else {
			
		}
		
	}
	
	/// <summary>
	/// Walk uses the same gating as Run but for Walking: index 8 on land, and index 11 in water in
	/// scenes 1 and 2.
	/// </summary>
	public void Walk(Vector2 moveVelocity) {
		
		movingVec = moveVelocity;
		
		if(state != GoatState.kGoatStateWalking && state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && 
			state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			
			state = GoatState.kGoatStateWalking;
			
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim && !isBiting) {
					
				if(onWater) {
					if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2") {
						PlayAnimation(11);
					} else {
						PlayAnimation(8);
					}
				} else {
					PlayAnimation(8);
				}
			}
		} else {
			
		}
	}
	
	/// <summary>
	/// Idle, Dying and Death are left as they are. Otherwise it stops the move sound and plays
	/// index 1, unless the goat is dead or mid-attack. movingVec is kept, but FixedUpdate ignores
	/// it in Idle.
	/// </summary>
	public void BecomeIdle() {
		
		if(state != GoatState.kGoatStateIdle && state != GoatState.kGoatStateDying && state != GoatState.kGoatStateDeath) {
			state = GoatState.kGoatStateIdle;
			
			SoundManager.SharedController().StopGoatMove();
		
			if(!hasDied && !isAttackingAnim) {
				PlayAnimation(1);
			}
		} else {
			
		}
	}
	
	/// <summary>
	/// Spawns a copy of a random bloodEffects entry at the goat. Random.Range with int bounds
	/// excludes the upper bound, so any index from 0 to Length-1 can be picked, and the copies are
	/// not destroyed here.
	/// </summary>
	void ShowBloodEffect() {
		GameObject blood = Instantiate(bloodEffects[Random.Range(0, bloodEffects.Length)]) as GameObject;
		blood.transform.position = transform.position;
		blood.SetActive(true);
	}
	
	/// <summary>
	/// Branches are tested in order with substring matches, so the first matching fragment decides
	/// the score, label and sound. For example, "Gas_Tank2" is checked before "Gas_Tank", and a
	/// name like "Barrel_Car" scores as a Barrel. A name that matches nothing scores 0 with an
	/// empty label, and UpdateScore is still called.
	/// </summary>
	public void Hit(string name) {
		
		int _score = 0;
		
		string _name = string.Empty;
		GameObject effect = null;
		
		if(name.Contains("Barrel")) {
			
			_score = 1;
			_name = "Barrel";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Bench")) {
			
			_score = 1;
			_name = "Bench";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("cops")) {
			
			// Police
			_score = 0;
			_name = "Police";
			
			SoundManager.SharedController().PlayMetalSound();
			
			// A police hit costs time instead of giving points and shows the frown effect.
			GameController.SharedController().DecreaseTime();
			
			effect = frownEffect;
			
		} else if(name.Contains("Crate")) {
			
			_score = 1;
			_name = "Crate";
			effect = effects[6];
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Pack")) {
			
			_score = 1;
			_name = "Pack";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Gas_Tank2")) {
			
			_score = 5;
			_name = "Gas Tank";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Ladder")) {
			
			_score = 2;
			_name = "Ladder";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Lumber")) {
			
			_score = 4;
			_name = "Lumber";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Pumpkin")) {
			
			_score = 2;
			_name = "Pumpkin";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Watermelon")) {
			
			_score = 2;
			_name = "Watermelon";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Well")) {
			
			_score = 5;
			_name = "Well";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Rock")) {
			
			_score = 2;
			_name = "Rock";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Trough")) {
			
			_score = 4;
			_name = "Trough";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Straw")) {
			
			_score = 4;
			_name = "Straw";
				
			SoundManager.SharedController().PlayWoodSound();
		
			if(Controller.SharedController()) {
			}
		
		} else if(name.Contains("Pallet")) {
			
			_score = 1;
			_name = "Pallet";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Box")) {
			
			_score = 1;
			_name = "Box";
			
			SoundManager.SharedController().PlayWoodSound();
		
			// Box2 is tested before Box1; a name with neither gets no effect.
			if(name.Contains("Box2")) {
				effect = effects[6];
			} else if(name.Contains("Box1")) {
				effect = effects[7];
			}
			
		} else if(name.Contains("Pipe")) {
			
			_score = 5;
			_name = "Pipe";
			
			SoundManager.SharedController().PlayMetalSound();
		
		} else if(name.Contains("Road_Barrier")) {
			
			_score = 5;
			_name = "Road Barrier";
			
			SoundManager.SharedController().PlayMetalSound();
		
		} else if(name.Contains("Signboard")) {
			
			_score = 3;
			_name = "Signboard";
			
			SoundManager.SharedController().PlayMetalSound();
		
		} else if(name.Contains("Streetlight")) {
			
			_score = 3;
			_name = "Streetlight";
			
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayShockClip();
			
			effect = effects[2];
		
			if(Controller.SharedController()) {
			}
		
		} else if(name.Contains("Tire")) {
			
			_score = 1;
			_name = "Tire";
			
			SoundManager.SharedController().PlayMetalSound();
		
		} else if(name.Contains("Cabbage")) {
			
			_score = 1;
			_name = "Cabbage";
			
			SoundManager.SharedController().PlayWoodSound();
		
			if(Controller.SharedController()) {
			}
		
		} else if(name.Contains("Cliff")) {
			
			_score = 2;
			_name = "Cliff";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Heart")) {
			
			_score = 1;
			_name = "Heart";
			
			SoundManager.SharedController().PlayWoodSound();
		
			// A heart adds time on GameController and shows the light effect.
			GameController.SharedController().IncreaseTime();
		
			effect = lightEffect;
		
			if(Controller.SharedController()) {
			}
		
		} else if(name.Contains("GoldCoin")) {
			
			_score = 1;
			coinCount++;
			// The label carries the running count; for example, the third coin gives "3 of 5 Gold
			// Coins Found".
			_name = coinCount + " of 5 " + "Gold Coins Found";
			
			SoundManager.SharedController().PlayWoodSound();
			
			effect = lightEffect;

			// The unlock fires only when the count equals exactly 5, so further coins do not
			// repeat it; GamePlayScene4 unlocks nothing.
			if(coinCount == 5) {
				
				if(Controller.SharedController()) {
				
					if(Application.loadedLevelName == "GamePlayScene1") {
						Controller.SharedController().UnlockLevel(2);
					} else if(Application.loadedLevelName == "GamePlayScene2") {
						Controller.SharedController().UnlockLevel(3);
					} else if(Application.loadedLevelName == "GamePlayScene3") {
						Controller.SharedController().UnlockLevel(4);
					}
				}
			}
			
		} else if(name.Contains("Trash")) {
			
			_score = 1;
			_name = "TrashCan";
			
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlaySnowClip();
		
			effect = effects[4];
		
			if(Controller.SharedController()) {
			}
		
		} else if(name.Contains("Tree")) {
			
			_score = 10;
			_name = "Tree";
			
			SoundManager.SharedController().PlayTreeSound();
			SoundManager.SharedController().PlayFallingLeavesClip();
			
			effect = effects[0];
			
		} else if(name.Contains("Umbrella")) {
			
			_score = 3;
			_name = "Umbrella";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Powrbox")) {
			
			_score = 2;
			_name = "Powerbox";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Gas_Banner")) {
			
			_score = 15;
			_name = "Gas Banner";
			
			SoundManager.SharedController().PlayMetalSound();
		
		} else if(name.Contains("Grill")) {
			
			_score = 2;
			_name = "Grill";
			
			SoundManager.SharedController().PlayMetalSound();
		
		} else if(name.Contains("Gas_Tank")) {
			
			_score = 5;
			_name = "Gas Tank";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Gas_bottle")) {
			
			_score = 2;
			_name = "Gas Bottle";
			
			SoundManager.SharedController().PlayMetalSound();
		
		} else if(name.Contains("Fence") || name.Contains("fence")) {
			
			_score = 2;
			_name = "Fence";
			
			SoundManager.SharedController().PlayWoodSound();
		
		} else if(name.Contains("Hydrant")) {
			
			_score = 2;
			_name = "Hydrant";
			
			SoundManager.SharedController().PlayMetalSound();
		
			if(Controller.SharedController()) {
			}
		
		} else if(name.Contains("Hydrant1")) {
			
			_score = 2;
			_name = "Hydrant";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Mailbox")) {
			
			_score = 2;
			_name = "Mailbox";
			
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayBoltClip();
		
			effect = effects[5];
		
			if(Controller.SharedController()) {
			}
		
		} else if(name.Contains("Metal_Fance")) {
			
			_score = 5;
			_name = "Metal Fence";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Car")) {
			
			_score = 10;
			_name = "Car";
			
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayCarHitClip();
			
			effect = effects[3];
			
			if(Controller.SharedController()) {
			}
		} else if(name.Contains("Tractor")) {
			
			_score = 15;
			_name = "Tractor";
			
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayCarHitClip();
			
			effect = effects[3];
			
		} else if(name.Contains("Train")) {
			
			_score = 30;
			_name = "Train";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Plane")) {
			
			_score = 50;
			_name = "Plane";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Huey")) {
			
			_score = 50;
			_name = "Helicopter";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Container")) {
			
			_score = 5;
			_name = "Container";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("wall") || name.Contains("Wall")) {
			
			_score = 2;
			_name = "Wall";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Billboard")) {
			
			_score = 5;
			_name = "Billboard";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Angela") || name.Contains("Jadine")) {
			
			_score = 15;
			_name = "Woman";
			
			SoundManager.SharedController().PlayAudienceSound();
		
		} else if(name.Contains("Audience") || name.Contains("Man")) {
			
			_score = 15;
			_name = "Man";
			
			SoundManager.SharedController().PlayAudienceSound();
			// This branch catches any name containing "Man" that was not matched by an earlier
			// branch.
			ShowBloodEffect();
			
		} else if(name.Contains("hana") || name.Contains("mimi") || name.Contains("nana")) {
			
			_score = 15;
			_name = "Girl";
			
			SoundManager.SharedController().PlayFemaleSound();
			ShowBloodEffect();
			
		} else if(name.Contains("Cow")) {
			
			_score = 5;
			_name = "Cow";
			
			SoundManager.SharedController().PlayAnimalSound();
		
			if(Controller.SharedController()) {
			}
		
			ShowBloodEffect();
		
		} else if(name.Contains("Grizzly")) {
			
			_score = 5;
			_name = "Bear";
			
			SoundManager.SharedController().PlayAnimalSound();
			ShowBloodEffect();
			
		} else if(name.Contains("Deer")) {
			
			_score = 5;
			_name = "Deer";
			
			SoundManager.SharedController().PlayAnimalSound();
			ShowBloodEffect();
			
		} else if(name.Contains("Chicken")) {
			
			_score = 2;
			_name = "Chicken";
			
		} else if(name.Contains("Horse")) {
			
			_score = 5;
			_name = "Horse";
			
			SoundManager.SharedController().PlayAnimalSound();
		
			if(Controller.SharedController()) {
			}
		
			ShowBloodEffect();
		
		} else if(name.Contains("Sheep")) {
			
			_score = 5;
			_name = "Sheep";
			
			SoundManager.SharedController().PlayAnimalSound();
		
			if(Controller.SharedController()) {
			}
		
			ShowBloodEffect();
		
		} else if(name.Contains("Corn")) {
			
			_score = 1;
			_name = "Corn";
			
			SoundManager.SharedController().PlayWoodSound();
			
		} else if(name.Contains("Pumpkin")) {
			
			_score = 2;
			_name = "Pumpkin";
			
			SoundManager.SharedController().PlayWoodSound();
		
			if(Controller.SharedController()) {
			}
		} else if(name.Contains("T-72")) {
			
			_score = 20;
			_name = "Tank";
			
			SoundManager.SharedController().PlayMetalSound();
			
		} else if(name.Contains("Ball")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Ball";
			_score = 1;
			
		} else if(name.Contains("Chair") || name.Contains("chair")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Chair";
			_score = 2;
			
		} else if(name.Contains("Sofa")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Sofa";
			_score = 5;
		} else if(name.Contains("Bar")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Bar";
			_score = 10;
			
		} else if(name.Contains("Umbrella") || name.Contains("Unmbrella")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Umbrella";
			_score = 5;
			
		} else if(name.Contains("Screen")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Screen";
			_score = 5;
			
		} else if(name.Contains("Shelf")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Shelf";
			_score = 5;
			
		} else if(name.Contains("Sink")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Sink";
			_score = 2;
			
		} else if(name.Contains("SunBed") || name.Contains("Sunbed")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Sun Bed";
			_score = 5;
			
		} else if(name.Contains("NightStand")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Night Stand";
			_score = 10;
		} else if(name.Contains("Tree")) {
			
			SoundManager.SharedController().PlayTreeSound();
			
			_name = "Tree";
			_score = 20;
		} else if(name.Contains("Plank")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Plank";
			_score = 5;
		} else if(name.Contains("Plant")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Plant";
			_score = 5;
		} else if(name.Contains("Pot")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Pot";
			_score = 2;
		} else if(name.Contains("Nest")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Net";
			_score = 5;
		} else if(name.Contains("Crate")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Crate";
			_score = 1;
		} else if(name.Contains("Fence")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Fence";
			_score = 3;
		} else if(name.Contains("Hammock")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Hammock";
			_score = 5;
		} else if(name.Contains("Ring")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Ring";
			_score = 1;
		} else if(name.Contains("Bucket")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Bucket";
			_score = 2;
		} else if(name.Contains("Rake")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Rake";
			_score = 2;
		} else if(name.Contains("Shovel")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Shovel";
			_score = 2;
		} else if(name.Contains("Can")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Can";
			_score = 2;
		} else if(name.Contains("Trash")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Trash";
			_score = 4;
		} else if(name.Contains("Table")) {
			
			SoundManager.SharedController().PlayWoodSound();
			
			_name = "Table";
			_score = 5;
		}
		
		// Effects are shared scene objects shown for 1.5 seconds. A second hit within that time
		// starts another HideEffect, and whichever finishes first hides the effect.
		if(effect != null) {
		
			effect.SetActive(true);
			
			StartCoroutine(HideEffect(1.5f, effect));
		}
		
		GameController.SharedController().UpdateScore(_score, _name);
	}
	
	IEnumerator HideEffect(float delay, GameObject effect) {
		
		yield return new WaitForSeconds(delay);
		
		effect.SetActive(false);
	}
	
	/// <summary>
	/// Refused while already jumping or dead. JumpDown flips the state to JumpingDown after 0.5
	/// seconds, and landing on terrain returns it to Idle; no animation plays until the fall
	/// starts.
	/// </summary>
	public void Jump() {
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateJumpingDown) {
			state = GoatState.kGoatStateJumpingUp;
			
			float length = 0.5f;
			
			StartCoroutine(JumpDown(length));
		} else {
			
		}
	}
	
	/// <summary>
	/// Plays index 2 for jumping or running states and index 1 for any other state.
	/// </summary>
	IEnumerator ChangeToNormalAnim(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateJumpingUp || state == GoatState.kGoatStateJumpingDown || state == GoatState.kGoatStateRunning) {
			PlayAnimation(2);
		} else {
			PlayAnimation(1);
		}
	}
	
	/// <summary>
	/// Acts only if the goat is still JumpingUp, so an explosion or ragdoll started during the jump
	/// keeps its state.
	/// </summary>
	IEnumerator JumpDown(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateJumpingUp) {
			state = GoatState.kGoatStateJumpingDown;
			
			PlayAnimation(0);
		}
	}
	
	/// <summary>
	/// While Exploding, FixedUpdate pushes the goat for 1.5 seconds; ExplodeDown then sets
	/// ExplodingDown until terrain contact sets Death, and GetBackExplodeNormal calls BecomeIdle 2
	/// seconds later.
	/// </summary>
	public void Explode() {
		if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			state = GoatState.kGoatStateExploding;
			
			PlayAnimation(5);
			
			StartCoroutine(ExplodeDown(1.5f));
		} else {
			
		}
	}
	
	IEnumerator ExplodeDown(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateExploding) {
			state = GoatState.kGoatStateExplodingDown;
		}
	}
	
	/// <summary>
	/// The names follow the enumeration order of the model's Animation component, and every integer
	/// passed to PlayAnimation refers to this order.
	/// </summary>
	void GetAllAnimations() {
		
		foreach (AnimationState newState in model.animation) {
			animations.Add(newState.name);
		}
		
	}
	
	/// <summary>
	/// Stops all clips before playing so only one runs, and returns the clip length so callers can
	/// schedule the next step. An index past the end of the list throws.
	/// </summary>
	float PlayAnimation(int index) {
		
		model.animation.Stop();
		
		model.animation.Play(animations[index]);
		
		return model.animation.GetClip(animations[index]).length;
	}
	
	/// <summary>
	/// After the delay, unless exploding or dead, it resets to Idle and clears isBiting. It then
	/// calls Run with zero input when on-screen controls are in use, or BecomeIdle otherwise.
	/// Because Idle is already set, Run switches to Running, while BecomeIdle finds Idle and does
	/// nothing.
	/// </summary>
	IEnumerator GetBackToNormal(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		if(state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying) {
			
			state = GoatState.kGoatStateIdle;
			
			isBiting = false;
			
			if(GameController.SharedController().isUsingControls) {
				Run(Vector2.zero);
			} else {
				BecomeIdle();
			}
		}
	}
	
	IEnumerator GetBackExplodeNormal(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		BecomeIdle();
	}
	
	/// <summary>
	/// Sets the wrap mode for every clip on the model's Animation component at once.
	/// </summary>
	void MakeAnimationLoopable(bool loopable) {
		if(loopable) {
			model.animation.wrapMode = WrapMode.Loop;
		} else {
			model.animation.wrapMode = WrapMode.Once;
		}
	}
	
	/// <summary>
	/// Casts down from the pivot by distToGround, and any hit counts as ground. In scenes 1 and 2
	/// it also adjusts the collider for sand or water, based on the name of what was hit.
	/// </summary>
	bool IsGrounded() {
		
		RaycastHit hit;
		
		if(Physics.Raycast(transform.position, Vector3.down, out hit, distToGround)) {
			
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene2") {
				
				if(hit.transform.name.Contains("Sand")) {
					SetOnSand();
				} else if(hit.transform.name.Contains("Water")) {
					SetOnWater();
				}
			}
			
			return true;
		}
			
		return false;
	}
	
	/// <summary>
	/// Runs only if the goat is not already dying, dead or exploding. It hides the model and
	/// shadow, shows the ragdoll, destroys the goat's rigidbody and disables its capsule, then
	/// reparents the main camera and points CameraScript at ragdollBack. FixedUpdate switches to
	/// ragdollBack only once DieComplete sets hasDied.
	/// </summary>
	public void CreateRagdoll() {
		
		if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDying) {
			
			state = GoatState.kGoatStateDying;
			
			rigidbody.velocity = Vector3.zero;
			
			CapsuleCollider _actualCollider = gameObject.GetComponent<CapsuleCollider>();
			_actualCollider.radius = 0.95f;
			
			if(shadow) {
				shadow.SetActive(false);
			}
			
			model.SetActive(false);
			ragdoll.SetActive(true);
			
			Destroy(rigidbody);
			
			gameObject.GetComponent<CapsuleCollider>().enabled = false;
			
			// Moving the camera to the goat's parent detaches it from this object before it starts
			// following the ragdoll.
			Camera.main.transform.parent = transform.parent;
			Camera.main.GetComponent<CameraScript>().SetupForRagdoll(ragdollBack.transform);
			
			// The tiny delay defers Death and hasDied to a later frame.
			StartCoroutine(DieComplete(0.0001f));
		}
	}
	
	IEnumerator DieComplete(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		state = GoatState.kGoatStateDeath;
		
		hasDied = true;
	}
	
	/// <summary>
	/// Casts a ray of length 1 straight down against layer 13 only. A hit tagged PalletTag sets
	/// onPallet and tells the pallet to rise while the goat is below 5.5, or to stop at or above
	/// it; any other result clears onPallet. At y 5.45 Elevate is called and Update lifts the goat
	/// to 5.55; on the next frame, if the ray still hits, StopElevate runs and Update caps the
	/// height at 5.5.
	/// </summary>
	bool IsOnPallet() {

		RaycastHit hit;
		
		int layerMask = 1 << 13;
		
		if(Physics.Raycast(transform.position, Vector3.down, out hit, 1.0f, layerMask)) {
			
			if(hit.transform.tag == "PalletTag") {
				
				onPallet = true;
				
				if(transform.position.y < 5.5f) {
					hit.transform.gameObject.GetComponent<PalletScript>().Elevate();
					return true;
				} else {
					hit.transform.gameObject.GetComponent<PalletScript>().StopElevate();
					return false;
				}
			}
		}
		
		onPallet = false;
			
		return false;
	}
	
	/// <summary>
	/// Acts only in scenes 1 and 2. It sets the capsule center height to 1.8, against 2.3 in
	/// SetOnWater, so the collider sits 0.5 higher in water.
	/// </summary>
	void SetOnSand() {
		
		if(Application.loadedLevelName == "GamePlayScene3" || Application.loadedLevelName == "GamePlayScene4") {
			return;
		}
		
		CapsuleCollider _thisCollider = gameObject.GetComponent<CapsuleCollider>();
		
		_thisCollider.center = new Vector3(_thisCollider.center.x, 1.8f, _thisCollider.center.z);
	}
	
	void SetOnWater() {
		
		if(Application.loadedLevelName == "GamePlayScene3" || Application.loadedLevelName == "GamePlayScene4") {
			return;
		}
		
		CapsuleCollider _thisCollider = gameObject.GetComponent<CapsuleCollider>();
		
		_thisCollider.center = new Vector3(_thisCollider.center.x, 2.3f, _thisCollider.center.z);
	}
	
	/// <summary>
	/// Compares with the height from the previous call and then stores the current one, so a second
	/// call in the same frame returns false.
	/// </summary>
	bool IsGoingDown() {
		
		// Check if going down
		if(transform.position.y < prevYPos) {
			
			prevYPos = transform.position.y;
			
			return true;
		}
		
		prevYPos = transform.position.y;
		
		return false;
	}
	
	/// <summary>
	/// Switching the smile effect off and then on restarts it from the beginning, and StopSmiley
	/// hides it 1.5 seconds later.
	/// </summary>
	public void PlaySmiley() {
		
		smileEffect.SetActive(false);
		smileEffect.SetActive(true);
		
		StopCoroutine("StopSmiley");
		StartCoroutine(StopSmiley());
		
	}
	
	IEnumerator StopSmiley() {
		
		yield return new WaitForSeconds(1.5f);
		
		smileEffect.SetActive(false);
	}
}
