/*
 * A party guest that walks with a NavMeshAgent to a target, enters the current Local, dies to
 * zombie weapons or is sacrificed when the player dies. GameController reads _inLocal, _dead and
 * _friendForever to pick targets and to decide whether a party can start. DieForPlayer freezes
 * nearby zombies and party men and slows time; Transformation_Ended then pushes them away, resumes
 * them a second later and reactivates the player. Die and DieForPlayer decrement
 * GameController._partyPeople and call CheckPartyMen.
 */
using UnityEngine;
using System.Collections;

public class PartyMan : MonoBehaviour {
	public bool _inLocal;
	public bool _dead;
	public bool _friendForever;
	private AudioSource _audio;
	private NavMeshAgent _agent;
	private Animator _animator;
	private GameController _gameController;
	private ParticleSystem _particles;
	private Collider _collider;
	private Renderer _renderer;
	private Transform _target;
	private Rigidbody _rigidBody;
	public AudioClip[] _deathClips;
	
	private void Awake() {
		_agent = GetComponent<NavMeshAgent>();
		_animator = GetComponent<Animator>();
		_audio = GetComponent<AudioSource>();
		_collider = GetComponent<Collider>();
		_rigidBody = GetComponent<Rigidbody>();
		_renderer = GetComponentInChildren<SkinnedMeshRenderer>();
		_gameController = FindObjectOfType<GameController>();
		_particles = GetComponentInChildren<ParticleSystem>();
		_inLocal = false;
	}
	
	/// <summary>
	/// Pushes every rigidbody tagged "Party Man" or "Zombie" within radius 5 with force 1000,
	/// radius 10 and upward modifier 10, resuming each one second later in scaled time.
	/// </summary>
	public void Transformation_Ended() {
		_particles.Emit(20);
		var explosionPos = transform.position;
		var colliders = Physics.OverlapSphere(explosionPos, 5); 
		foreach (Collider hit in colliders) {
    		Rigidbody rb = hit.GetComponent<Rigidbody>();

    		if (rb != null) {
				if(rb.tag == "Party Man" || rb.tag == "Zombie") {
	        		rb.AddExplosionForce(1000, explosionPos, 10, 10);
					
					var pm = hit.GetComponent<PartyMan>();
					
					if(pm != null) {
						StartCoroutine(ResumeObjectFromExplosion(pm));
					} else {
						var z = hit.GetComponent<Zombie>();
						
						if(z != null) {
							StartCoroutine(ResumeObjectFromExplosion(z));
						}
					}
				}
			}
		}
		
		_friendForever = false;
		_renderer.enabled = false;
		_collider.enabled = false;
		Invoke("Disable", 5);
		// Brings back the player, restores time slowed by DieForPlayer and shows the third
		// tutorial step.
		_gameController._player.gameObject.SetActive(true);
		Time.timeScale = 1;
		_gameController._tutorial.DoStep3();
	}
	
	public IEnumerator ResumeObjectFromExplosion(PartyMan pm) {
		yield return new WaitForSeconds(1);
		
		pm.ResumeFromExplosion();
	}
	
	public IEnumerator ResumeObjectFromExplosion(Zombie z) {
		yield return new WaitForSeconds(1);
		
		z.ResumeFromExplosion();
	}
	
	/// <summary>
	/// Disabling the agent lets physics move the body; frozen Y and rotation keep the push on the
	/// ground plane.
	/// </summary>
	public void PrepareForExplosion() {
		if(!_dead) {
			if(_target != null) {
				_agent.Stop();
			}
			
			_agent.enabled = false;
			_rigidBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		}
	}
	
	/// <summary>
	/// FreezeAll hands movement back to the agent, and the stored target, if any, is applied again.
	/// </summary>
	public void ResumeFromExplosion() {
		if(!_dead) {
			_rigidBody.velocity = Vector3.zero;
			_rigidBody.constraints = RigidbodyConstraints.FreezeAll;
			_agent.enabled = true;
			if(_target != null) {
				SetTarget(_target);
			}
		}
	}
	
	/// <summary>
	/// A random death clip plays, and the object is hidden three seconds later so the dying
	/// animation can run.
	/// </summary>
	public void Die() {
		_audio.PlayOneShot(_deathClips[UnityEngine.Random.Range(0, _deathClips.Length)]);
		_dead = true;
		stopAgent();
		GameController._partyPeople --;
		GameController._diedFriends ++;
		_animator.SetInteger("Status", (int)PartyManStatusType.Dying);
		Invoke("Disable", 3);
		_gameController.CheckPartyMen();
	}
	
	public void DieForPlayer() {
		_dead = true;
		
		// A guest inside a Local is inactive, so SetOutsideLocal reactivates it before the
		// transformation.
		if(!_inLocal) {
			stopAgent();
		}
		
		if(_inLocal) {
			SetOutsideLocal();
		}
		
		var explosionPos = transform.position;
		var colliders = Physics.OverlapSphere(explosionPos, 5); 
		
		foreach(var c in colliders) {
			var z = c.GetComponent<Zombie>();
			
			if(z != null) {
				z.PrepareForExplosion();
			}
			
			var pm = c.GetComponent<PartyMan>();
			
			if(pm != null) {
				pm.PrepareForExplosion();
			}
		}
		
		GameController._partyPeople --;
		GameController._diedFriends ++;
		_animator.SetInteger("Status", (int)PartyManStatusType.Transforming);
		_gameController.CheckPartyMen();
		
		// Half-speed time lasts until Transformation_Ended sets it back to 1.
		Time.timeScale = 0.5f;
	}
	
	public void Disable() {
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The target is stored so ResumeFromExplosion can reapply it; while the agent is disabled
	/// during an explosion, only the target is stored.
	/// </summary>
	public void SetTarget(Transform target) {
		if(!_dead) {
			_target = target;
			stopAgent();
			if(_animator.isActiveAndEnabled) {
				_animator.SetInteger("Status", (int)PartyManStatusType.Walking);
			}

			if(_agent.enabled) {
				_agent.SetDestination(_target.position);
			}
		}
	}
	
	private void stopAgent() {
		if(_agent.hasPath) {
			_agent.Stop();
			_agent.ResetPath();
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		if(other.tag == "Local" && !_dead) {
			var local = other.GetComponent<Local>();
			
			// Only the current, open Local counts; entering it deactivates the guest.
			if(GameController._currentLocal._keyname == local._keyname && local._isOpen) {
				SetInLocal();
				_gameController.CheckPartyMen();
			}
		}
	}
	
	public void OnCollisionEnter(Collision other) {
		if(other.gameObject.tag == "Zombie Weapon") {
			var zombie = other.gameObject.GetComponentInParent<Zombie>();
			
			// Only an attacking zombie with a target kills. It then retargets a random
			// party man who is alive and not saved, or stops if none is left.
			if(!_dead && !_friendForever && zombie._target != null 
				&& zombie._animator.GetInteger("Status") == (int)ZombieStatusType.Attacking) {					
				Die();
					
				var pm = _gameController.FindAlivePartyMan();
				
				if(pm != null) {
					zombie.SetTarget(pm);
				} else {
					zombie.StopAgent();
				}
			}
		}
	}
	
	public void SetInLocal() {
		_inLocal = true;
		gameObject.SetActive(false);
	}
	
	public void SetOutsideLocal() {
		_inLocal = false;
		gameObject.SetActive(true);
		_animator.SetInteger("Status", (int)PartyManStatusType.Idle);
	}
	
	/// <summary>
	/// Does not change _savedFriends; SpawnNewPartyMen adds to it for the five it saves.
	/// </summary>
	public void SetFriendForever() {
		_particles.Emit(20);
		GameController._partyPeople --;
		_friendForever = true;
		_renderer.enabled = false;
		_collider.enabled = false;
		Invoke("Disable", 5);
	}
	
	private void Update() {
		// Keeps a dead guest still even if its agent gains a path.
		if(_dead) {
			stopAgent();
		}
	}
}
