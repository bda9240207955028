/*
 * Controls one pooled enemy that moves with a NavMeshAgent. Each frame it follows its PartyMan
 * target, takes another alive one from GameController when the target is dead, missing or safe, or
 * chases the player once SeekPlayer is set. A collision with an attacking player kills the zombie,
 * while any other player state kills the player. Three seconds after Die, Disable deactivates the
 * object and returns it to the GameController pool.
 */
using UnityEngine;

public class Zombie : MonoBehaviour {
	public Animator _animator;
	private AudioSource _audio;
	public NavMeshAgent _agent;
	private GameController _gameController;
	private Rigidbody _rigidBody;
	private Collider _collider;

	public AudioClip[] _deathClips;
	
	public PartyMan _target;
	
	public bool _dead;
	private bool _seekingPlayer;

	private ParticleSystem _particles;
	
	// Use this for initialization
	void Awake () {
		_animator = GetComponent<Animator>(); 
		_audio = GetComponent<AudioSource>(); 
		_agent = GetComponent<NavMeshAgent>(); 
		_collider = GetComponent<Collider>();
		_rigidBody = GetComponent<Rigidbody>();
		_gameController = FindObjectOfType<GameController>();
		_particles = GetComponentInChildren<ParticleSystem>();

		_dead = false;
		_seekingPlayer = false;
	}

	/// <summary>
	/// Reverses PrepareForExplosion: freezing all rigidbody motion gives movement back to the
	/// agent. The target is set again because SetTarget does nothing while the agent is disabled.
	/// </summary>
	public void ResumeFromExplosion(){
		if(!_dead){
			_rigidBody.constraints = RigidbodyConstraints.FreezeAll;
			_agent.enabled = true;
			if(_target != null){
				SetTarget(_target);
			}
		}
	}

	/// <summary>
	/// Gives movement to physics: the agent is disabled and the rigidbody may move only in X and Z,
	/// so explosion forces can push the zombie.
	/// </summary>
	public void PrepareForExplosion(){
		if(!_dead){
			if(_target != null){
				_agent.Stop();

			}
			_agent.enabled = false;
			_rigidBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		}

	}

	/// <summary>
	/// The _dead guard makes repeated hits harmless. Disabling the collider stops further
	/// collisions, and the three-second Invoke leaves time for the dying animation before the
	/// object is pooled.
	/// </summary>
	public void Die(Vector3 collisionPoint){
		if(!_dead){
			_particles.transform.position = collisionPoint;
			_particles.Emit(1);
			_collider.enabled = false;
			_dead = true;
			_audio.PlayOneShot(_deathClips[Random.Range(0, _deathClips.Length)]);
			StopAgent();
			GameController._zombiesKilled++;
			_animator.SetInteger("Status",(int)ZombieStatusType.Dying);
			Invoke("Disable",3);
		}
	}

	/// <summary>
	/// Resets the flags and the collider so that the pooled object can be reactivated as a fresh
	/// zombie.
	/// </summary>
	public void Disable (){
		gameObject.SetActive(false);
		_dead = false;
		_seekingPlayer = false;
		_collider.enabled = true;
		_gameController._zombiePool.Add(gameObject);
	}

	private void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "Party Man"){
			_animator.SetInteger("Status", (int)ZombieStatusType.Attacking);
		}

		if(other.gameObject.tag == "Player"){
			Player player = other.gameObject.GetComponent<Player>();
			if(!player._died){
				Animator playerAnimator = other.gameObject.GetComponentInParent<Animator>();
				int playerStatus = playerAnimator.GetInteger("Status");
				// A player that is attacking or walk-attacking kills the zombie at the first
				// contact point; any other status kills the player.
				if(playerStatus == (int)PlayerStatusType.Attacking || playerStatus == (int)PlayerStatusType.WalkAttacking){
					Die(other.contacts[0].point);
				} else {
					player.Die();
				}
			}
		}

	}

	private void OnTriggerExit (Collider other)
	{
		_animator.SetInteger("Status", (int)ZombieStatusType.Walking);
	}

	public void SetTarget(PartyMan target){
		if(_agent.enabled){
			StopAgent();
			_agent.SetDestination(target.transform.position);
			_target = target;
			_animator.SetInteger("Status", (int)ZombieStatusType.Walking);
			_seekingPlayer = false;
		}
	}

	/// <summary>
	/// The target is cleared only when the agent had a path. Walking is skipped after death so that
	/// the Dying animation is kept.
	/// </summary>
	public void StopAgent(){

		if(_agent.hasPath){
			_agent.Stop();
			_agent.ResetPath();
			_target = null;
		}

		if(!_dead){
			_animator.SetInteger("Status", (int)ZombieStatusType.Walking);
		}
	}

	// Update is called once per frame
	void Update () {

		if(gameObject.activeSelf && !_dead){
			if(!_seekingPlayer){
				// Follow a live target that is still outside. Stop if it has gone inside or become
				// a friend. If it is dead or missing, retarget to another alive PartyMan outside,
				// or else fall back to chasing the player.
				if(_agent.enabled && _target != null && !_target._dead && !_target._inLocal && !_target._friendForever){
					_agent.SetDestination(_target.transform.position);
				} else if(_agent.enabled && _target != null && (_target._inLocal || _target._friendForever)){
					StopAgent();
				} else if((_agent.enabled && _target != null && (_target._dead || _target._friendForever)) || _target == null) {
					StopAgent();
					PartyMan alivePartyManOutside = _gameController.FindAlivePartyManOutside();
					if(_agent.enabled && alivePartyManOutside != null){
						SetTarget(alivePartyManOutside);
					} else if (_agent.enabled) {
						SeekPlayer();
					}
				}
			} else {
				// Player-chasing mode lasts until SetTarget clears _seekingPlayer.
				if(_agent.enabled && _gameController._player != null){
					_agent.SetDestination(_gameController._player.transform.position);
				} else if(_agent.enabled) {
					StopAgent();
				}
			}
		}
	}

	public void SeekPlayer(){
		_seekingPlayer = true;
	}

}
