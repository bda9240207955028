/*
 * A venue the crowd walks to. StartParty swaps the building's renderer for a dancing model and
 * plays its animation and audio; Update adds scaled time and, after _secondsToStayIn, EndParty
 * closes the venue and calls GameController.ReleasePartyMen.
 */
using UnityEngine;

public class Local : MonoBehaviour {
	public string _keyname;
	public float _secondsToStayIn;
	public int _peopleToAddWhenDone;
	public GameObject _dancingLocal;
	public bool _isOpen;
	public Transform[] _spawnPoints;
	
	private Animation _animation;
	private float _elapsedTime;
	private bool _onParty;
	private Renderer _renderer;
	private GameController _gameController;
	private AudioSource _audio;
	
	private void Awake() {
		_animation = _dancingLocal.GetComponent<Animation>();
		_audio = GetComponent<AudioSource>();
		_renderer = GetComponent<Renderer>();
		_gameController = FindObjectOfType<GameController>();
	}
	
	public void StartParty() {
		// Guard so repeated CheckPartyMen calls do not reset the timer of a running party.
		if(!_onParty) {
			_dancingLocal.SetActive(true);
			_renderer.enabled = false;
			_onParty = true;
			_elapsedTime = 0;
			_animation.Play();
			_audio.Play();
		}
	}
	
	public void EndParty() {
		_isOpen = false;
		_onParty = false;
		_audio.Stop();
		_animation.Stop();
		_renderer.enabled = true;
		_animation.gameObject.SetActive(false);
		
		_gameController.ReleasePartyMen(this);
	}
	
	private void Update() {
		if(_onParty) {
			_elapsedTime += Time.deltaTime;
			
			if(_elapsedTime >= _secondsToStayIn) {
				EndParty();
			}
		}
	}
}
