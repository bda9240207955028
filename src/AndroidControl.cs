/*
 * Turns an on-screen touch stick into player movement. A press moves the stick's parent to the
 * touch point and starts the player moving. Each physics step reads this object's offset from that
 * parent as a direction, steps the player's rigidbody along it and keeps the camera at a fixed x
 * and z offset from the player.
 */
using UnityEngine;

public class AndroidControl : MonoBehaviour
{
	private GameController _gameController;
	private Camera _camera;
	private Transform _cameraTransform;
	public static bool _isMoving;

	void Awake()
	{
		_gameController = FindObjectOfType<GameController>();
		_camera = Camera.main;
		_cameraTransform = _camera.GetComponent<Transform>();
	}
	
	void OnPress(bool isPressed)
	{
		if(!_gameController._player._died)
		{
			_isMoving = isPressed;
			
			if(_isMoving)
			{
				
				Vector2 pos = UICamera.currentTouch.pos;
				transform.parent.position = UICamera.currentCamera.ScreenToWorldPoint(pos);
					
				_gameController._player.StartMoving();
			}
			else
				_gameController._player.StopMoving();
				
		}
	}
	
	void Update()
	{
		// The timeScale check stops Escape from pausing while time is already frozen.
		if (Time.timeScale != 0 && Input.GetKey (KeyCode.Escape) && GameController._partyPeople != 0 && GameController._isPlaying)
			_gameController.PauseGame ();
	}
	
	void FixedUpdate() 
	{
		if(_isMoving)
		{
			Vector3 vector = transform.localPosition;

			vector = Vector3.ClampMagnitude (vector, 10);

			// The offset, clamped to length 10, maps to world axes as x = 0.35y and z = -0.35x, so
			// local (10, 0) gives (0, 0, -3.5), or 3.5 units per second at full deflection.
			Vector3 direction = new Vector3(0.35f * vector.y, 0, 0.35f * vector.x * -1);
			
			Vector3 destination = _gameController._player._transform.position;
						
			if(!_gameController._player._died)
			{
				_gameController._player._transform.LookAt(destination + direction);
				
				destination += direction * Time.deltaTime;
				destination.y = 5.2f;
				_gameController._player._rigidBody.MovePosition(destination);
				
				Vector3 cameraPosition = _cameraTransform.position;
				cameraPosition.x = _gameController._player._transform.position.x - 7;
				cameraPosition.z = _gameController._player._transform.position.z + 4;
				_cameraTransform.position = cameraPosition;
			}
		}
		else
			_gameController._player._rigidBody.velocity = Vector3.zero;
	}
}
