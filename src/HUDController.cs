/*
 * Each frame copies GameController's static counters into three labels: dead friends, zombies
 * killed and saved friends.
 */
using UnityEngine;

public class HUDController : MonoBehaviour {
	public UILabel _friendsCount;
	public UILabel _zombiesCount;
	public UILabel _savedFriendsCount;
	
	private void Update() {
		_friendsCount.text = GameController._diedFriends.ToString();
		_zombiesCount.text = GameController._zombiesKilled.ToString();
		_savedFriendsCount.text = GameController._savedFriends.ToString();
	}
}
