/*
 * Forwards a hit to the player held by the GameController on the same object.
 */
using UnityEngine;

public class AndroidPlayer : MonoBehaviour 
{
	private GameController _gameController;

	void Awake ()
	{
		_gameController = GetComponent<GameController>();
	}

	public void Hit ()
	{
		_gameController._player.Hit();
	}
}
