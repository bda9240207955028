/*
 * The player character registers itself as GameController._player in Awake and moves the main
 * camera to a fixed offset from it, keeping the camera's height. Public methods set the animator
 * state for walking, idling, attacking and dying. Die hides the player after three seconds and
 * sacrifices a party man, preferring one outside a Local, through DieForPlayer.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	public Animator _animator;
	public bool _died;
	private NavMeshAgent _agent;
	private AudioSource _audio;
	public AudioClip _deathClip;
	private GameController _gameController;
	public Collider _collider;
	public SkinnedMeshRenderer _meshRenderer;
	
	private Transform _cameraTransform;
	public Transform _transform;
	public Rigidbody _rigidBody;
	
	private void Awake() {
		_animator = GetComponent<Animator>();
		_agent = GetComponent<NavMeshAgent>();
		_died = false;
		_audio = GetComponent<AudioSource>();
		_transform = GetComponent<Transform>();
		_rigidBody = GetComponent<Rigidbody>();
		_collider = GetComponent<Collider>();
		_meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		_gameController = FindObjectOfType<GameController>();
		_gameController._player = this;
		
		_cameraTransform = Camera.main.transform;
		var cameraPosition = _cameraTransform.position;
		// The camera sits 7 units lower on x and 4 higher on z than the player.
		cameraPosition.x = _transform.position.x - 7;
		cameraPosition.z = _transform.position.z + 4;
		_cameraTransform.position = cameraPosition;
	}
	
	public void PlayBatSwing() {
		_audio.Play();
	}
	
	public void StopBatSwing() {
		_animator.SetInteger("Status", (int)PlayerStatusType.Idle);
	}
	
	public void StartMoving() {
		if(gameObject.activeSelf) {
			_animator.SetInteger("Status", (int)PlayerStatusType.Walking);
		}
	}
	
	public void StopMoving() {
		if(gameObject.activeSelf) {
			_animator.SetInteger("Status", (int)PlayerStatusType.Idle);
		}
	}
	
	private void stopAgent() {
		if(_agent.hasPath) {
			_agent.Stop();
			_agent.ResetPath();
		}
	}
	
	public void Hit() {
		if(gameObject.activeSelf) {
			_animator.SetInteger("Status", (int)PlayerStatusType.Attacking);
		}
	}
	
	public void Die() {
		_collider.enabled = false;
		_died = true;
		_audio.PlayOneShot(_deathClip);
		_animator.SetInteger("Status", (int)PlayerStatusType.Dying);
		Invoke("Disable", 3);
		
		var pm = _gameController.FindAlivePartyManOutside();
		
		if(pm != null) {
			var position = pm.transform.position;
			var rotation = pm.transform.rotation;
			// When the prefab is active, Instantiate runs the copy's Awake, making it
			// GameController._player; it stays hidden until PartyMan.Transformation_Ended
			// reactivates it.
			var dieGameObject = Instantiate(_gameController._playerPrefab, position, rotation) as GameObject;
			dieGameObject.SetActive(false);
			
			pm.DieForPlayer();
		} else {
			// With nobody outside, a party man inside a Local is chosen; with nobody left, no one
			// is sacrificed.
			pm = _gameController.FindAlivePartyMan();
			
			if(pm != null) {
				var position = pm.transform.position;
				var rotation = pm.transform.rotation;
				var dieGameObject = Instantiate(_gameController._playerPrefab, position, rotation) as GameObject;
				dieGameObject.SetActive(false);
				
				pm.DieForPlayer();
			}
		}
	}
	
	public void Disable() {
		gameObject.SetActive(false);
	}
	
	private void Update() {
	}
}
