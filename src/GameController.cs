/*
 * Runs one round: it tracks the party crowd, sends it to a venue, spawns zombie waves and scores
 * the result. Awake resets the static counters, collects every active PartyMan and Local and calls
 * StartGame, which sends the crowd to a random Local after four seconds and spawns a zombie wave
 * every 24 seconds. PartyMan and Local call back into CheckPartyMen and ReleasePartyMen, so each
 * finished party frees the crowd, picks a different Local and spawns extra party men at the old
 * one. The static fields are shared with the other scripts, and Update ends the round once
 * _partyPeople reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class GameController : MonoBehaviour {
	public static int _zombiesKilled;
	/// <summary>
	/// Party men still in play. Die, DieForPlayer and SetFriendForever decrement it and
	/// SpawnNewPartyMen increments it; zero ends the round in Update.
	/// </summary>
	public static int _partyPeople;
	public static int _savedFriends;
	public static int _diedFriends;
	public static bool _isPlaying;
	/// <summary>
	/// Static so PartyMan.OnTriggerEnter can check whether the Local it touched is the one the
	/// crowd was sent to.
	/// </summary>
	public static Local _currentLocal;
	[HideInInspector] public Local[] _locals;
	[HideInInspector] public PartyMan[] _partyMen;
	public Transform[] _zombieSpawnPoints;
	public GameObject[] _zombiePrefabs;
	/// <summary>
	/// SpawnZombies reuses objects from the front of this list before instantiating new ones.
	/// </summary>
	[HideInInspector] public List<GameObject> _zombiePool;
	public GameObject[] _partyMenPrefabs;
	public GameObject _playerPrefab;
	public Transform _scene;
	private float _zombieSpeed;
	private const float ZombieStartSpeed = 1.25f;
	private const float MaxZombieSpeed = 3.5f;
	[HideInInspector] public Player _player;
	/// <summary>
	/// False from the end of a party until SeekLocal has assigned a new destination, so
	/// CheckPartyMen cannot restart a party in between.
	/// </summary>
	private bool _seekingLocal;
	public TweenAlpha _gameOverTween;
	public TweenAlpha _internetNotReachableTween;
	public TweenAlpha _zombiesKilledTween;
	public TweenAlpha _rankTween;
	public TweenAlpha _pauseTween;
	public UIButton _backToMenuSprite;
	public UILabel _zombiesKilledPoints;
	public UILabel _zombiesKilledTotalPoints;
	public UILabel _friendsSavedPoints;
	public UILabel _friendsSavedTotalPoints;
	public UILabel _friendsKilledPoints;
	public UILabel _friendsKilledTotalPoints;
	public UILabel _totalPoints;
	public UILabel _rankPosition;
	/// <summary>
	/// Indices into _gameOverAchievements; shown at game over and sent online by RetryInternet.
	/// </summary>
	public static List<int> _achievementsDoneInGame;
	public GameObject[] _gameOverAchievements;
	private Online _online;
	public Tutorial _tutorial;
	public AudioSource[] _musicSource;
	/// <summary>
	/// Set by HandlePointsAdded when this round's score equals the first leaderboard entry and the
	/// "Facebook" preference is 1.
	/// </summary>
	private bool _submitToFacebook;
	
	private void Awake() {
		_online = GetComponent<Online>();
		// HandleAchievementAdded submits the total score, and HandlePointsAdded reads the returned
		// leaderboard to fill the rank.
		_online.AchievementAdded += HandleAchievementAdded;
		_online.PointsAdded += HandlePointsAdded;
		
		// Static counters outlive scene loads, so each round resets them here.
		_zombiesKilled = 0;
		_partyPeople = 0;
		_diedFriends = 0;
		_savedFriends = 0;
		
		_achievementsDoneInGame = new List<int>();
		
		_partyMen = FindObjectsOfType<PartyMan>();
		_locals = FindObjectsOfType<Local>(); 
		
		_partyPeople = _partyMen.Count();
		_seekingLocal = false;
		_zombieSpeed = ZombieStartSpeed;
		
		_isPlaying = false;
		
		_zombiePool = new List<GameObject>();
		
		_tutorial = GetComponent<Tutorial>();
		
		StartGame();
	}
	
	/// <summary>
	/// The party starts only when every party man is dead, inside a Local or saved, the crowd has a
	/// destination and someone is still in play. With three party men, one dead and two inside,
	/// canStartParty stays true.
	/// </summary>
	public void CheckPartyMen() {
		var canStartParty = true;
		
		foreach(var pm in _partyMen) {
			if(!pm._dead && !pm._inLocal && !pm._friendForever) {
				canStartParty = false;
			}
		}
		
		if(_currentLocal != null && canStartParty && _seekingLocal && _partyPeople > 0) {
			_currentLocal.StartParty();
		}
	}
	
	/// <summary>
	/// Called by Local.EndParty. Living party men reappear outside, two coroutines each wait four
	/// seconds to pick a new Local and to spawn new party men at this one, and every living zombie
	/// is retargeted.
	/// </summary>
	public void ReleasePartyMen(Local l) {
		_seekingLocal = false;
		
		foreach(var pm in _partyMen) {
			if(!pm._dead) {
				pm.SetOutsideLocal();
			}
		}
		
		StartCoroutine(SeekLocal());
		StartCoroutine(SpawnNewPartyMen(l));
		
		var zs = FindObjectsOfType<Zombie>();
		
		foreach(var z in zs) {
			if(!z._dead) {
				// Range(0, 10) on ints yields 0 to 9, so i < 6 gives a 60% chance to chase a party
				// man outside and 40% to chase the player; with nobody outside the zombie also
				// seeks the player.
				var i = UnityEngine.Random.Range(0, 10);
				
				if(i < 6) {
					var pm = FindAlivePartyManOutside();
					
					if(pm != null) {
						z.SetTarget(pm);
					} else {
						z.SeekPlayer();
					}
				} else {
					z.SeekPlayer();
				}
			}
		}
	}
	
	/// <summary>
	/// Adds one party man per spawn point of the finished Local, each walking to _currentLocal.
	/// </summary>
	public IEnumerator SpawnNewPartyMen(Local l) {
		yield return new WaitForSeconds(4);
		
		foreach(var t in l._spawnPoints) {
			GameObject partyManGameObject = Instantiate(_partyMenPrefabs[UnityEngine.Random.Range(0, _partyMenPrefabs.Length)], t.position, t.rotation) as GameObject;
			partyManGameObject.transform.parent = _scene;
			var pm = partyManGameObject.GetComponent<PartyMan>();
			pm.SetTarget(_currentLocal.transform);
			_partyPeople ++;
		}
		
		// Refreshes the array so later searches and counts include the new party men.
		_partyMen = FindObjectsOfType<PartyMan>();
		
		// With ten or more party men alive and unsaved, five random ones are saved, _savedFriends
		// rises by five and zombies gain 0.25 speed.
		if (GetIngamePartyManCount() >= 10) {
			_tutorial.DoStep2();
			
			for(var i = 0; i < 5; i++) {
				var pm = FindAlivePartyMan();
				pm.SetFriendForever();
			}
			
			_savedFriends += 5;
			
			_zombieSpeed += 0.25f;
		}
		
		// Speed cycles: from 1.25, nine increments reach exactly 3.5 and the tenth gives 3.75,
		// which is reset to 1.25.
		if(_zombieSpeed > MaxZombieSpeed) {
			_zombieSpeed = ZombieStartSpeed;
		}
		
		// Applies the speed to every active zombie, not only to ones spawned later.
		var zs = FindObjectsOfType<Zombie>();
		
		foreach(var z in zs) {
			z._agent.speed = _zombieSpeed;
		}
	}
	
	public void StartGame() {
		// Restores normal time, which PauseGame, tutorial steps and DieForPlayer change.
		Time.timeScale = 1;
		_isPlaying = true;
		
		StartCoroutine(SeekLocal());
		
		// First wave after one second, then every 24 seconds until CancelInvoke in
		// EndGameInternal.
		InvokeRepeating("SpawnZombies", 1, 24);
	}
	
	public IEnumerator SeekLocal() {
		yield return new WaitForSeconds(4);
		
		sendPartyMenToLocal();
		
		// Set only after targets are assigned, so CheckPartyMen does not start a party at the
		// previous Local.
		_seekingLocal = true;
	}
	
	public void SpawnZombies() {
		// The first wave triggers the first tutorial step, which freezes time once.
		_tutorial.DoStep1();
		
		foreach(var t in _zombieSpawnPoints) {
			GameObject zombieGameObject;
			Zombie newZombie;
			
			// A pooled zombie is moved to the spawn point and reactivated; a new one comes from a
			// random prefab and is parented under _scene, so hiding _scene hides it too.
			if(_zombiePool.Count > 0) {
				zombieGameObject = _zombiePool[0];
				
				newZombie = zombieGameObject.GetComponent<Zombie>();
				
				newZombie._agent.speed = _zombieSpeed;
				
				_zombiePool.RemoveAt(0);
				
				newZombie.transform.position = t.position;
				
				zombieGameObject.SetActive(true);
			} else {
				zombieGameObject = Instantiate(_zombiePrefabs[UnityEngine.Random.Range(0, _zombiePrefabs.Length)], t.position, t.rotation) as GameObject;
				zombieGameObject.transform.parent = _scene;
				
				newZombie= zombieGameObject.GetComponent<Zombie>();
				
				newZombie._agent.speed = _zombieSpeed;
			}
			
			// Same 60/40 targeting rule as in ReleasePartyMen.
			var i = UnityEngine.Random.Range(0, 10);
			
			if(i < 6) {			
				var pm = FindAlivePartyManOutside();
				
				if(pm != null) {
					newZombie.SetTarget(pm);
				} else {
					newZombie.SeekPlayer();
				}
			} else {
				newZombie.SeekPlayer();
			}
		}
	}
	
	/// <summary>
	/// Picks a random living, unsaved party man, inside or outside a Local; null when there is
	/// none.
	/// </summary>
	public PartyMan FindAlivePartyMan() {
		var alivePartyMen = from pm in _partyMen
							where !pm._dead && !pm._friendForever
							select pm;
		
		var alive = alivePartyMen.ToArray();
		
		if(alive.Length > 0) {
			return alive[UnityEngine.Random.Range(0, alive.Length)];
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Also excludes party men inside a Local, whom SetInLocal has deactivated.
	/// </summary>
	public PartyMan FindAlivePartyManOutside() {
		var alivePartyMenOutside = from pm in _partyMen
								   where !pm._dead && !pm._inLocal && !pm._friendForever
							       select pm;
		
		var alive = alivePartyMenOutside.ToArray();
		
		if(alive.Length > 0) {
			return alive[UnityEngine.Random.Range(0, alive.Length)];
		} else {
			return null;
		}
	}
	
	public int GetIngamePartyManCount() {
		var ingameFriends = from pm in _partyMen
							where !pm._dead && !pm._friendForever
							select pm;
								
		return ingameFriends.Count();
	}
	
	private void sendPartyMenToLocal() {
		// Picks a random Local whose _keyname differs from the current one, opens it and sends
		// every living, unsaved party man there.
		var local = _locals[UnityEngine.Random.Range(0, _locals.Length)];
		
		if(_currentLocal != null) {
			while(local._keyname == _currentLocal._keyname) {			
				local = _locals[UnityEngine.Random.Range(0, _locals.Length)];
			}
		}
		
		local._isOpen = true;
		
		foreach(var pm in _partyMen) {
			if(!pm._dead && !pm._friendForever) {
				pm.SetTarget(local.transform);
			}
		}
		
		_currentLocal = local;
	}
	
	private void Update() {
		// Clearing _isPlaying first makes the end sequence run only once.
		if(_partyPeople == 0 && _isPlaying) {
			_isPlaying = false;
			
			foreach(var audio in _musicSource) {
				audio.Stop();
			}
			
			EndGame();
		}
	}
	
	/// <summary>
	/// Scores 75 per zombie, 100 per saved friend and minus 50 per dead friend; 10 kills, 5 saved
	/// and 2 dead give 750 + 500 - 100 = 1150.
	/// </summary>
	public void EndGame() {
		_zombiesKilledPoints.text = _zombiesKilled.ToString();
		_zombiesKilledTotalPoints.text = (_zombiesKilled * 75).ToString();
		_friendsSavedPoints.text = _savedFriends.ToString();
		_friendsSavedTotalPoints.text = (_savedFriends * 100).ToString();
		_friendsKilledPoints.text = "-" + _diedFriends.ToString();
		_friendsKilledTotalPoints.text = (_diedFriends * -50).ToString();
		_totalPoints.text = ((_zombiesKilled * 75) + (_savedFriends * 100) - (_diedFriends * 50)).ToString();
		
		_gameOverTween.PlayForward();
		
		_zombiesKilledTween.PlayForward();
		
		RetryInternet();
	}
	
	public void ShowAchievementsDoneInGame() {
		// Each recorded index shows its game-over entry, and the grid is repositioned to lay the
		// entries out.
		foreach(var a in _achievementsDoneInGame) {
			_gameOverAchievements[a].SetActive(true);
			var grid = FindObjectOfType<UIGrid>();
			grid.Reposition();
		}
		
		// "-1" means no rank was set, so the rank tween stays hidden.
		if(_rankPosition.text != "-1") {
			_rankTween.PlayForward();
		}
		
		if(_submitToFacebook) {
			var facebook = GetComponent<FacebookInteraction>();
			facebook.FeedLinkName = string.Format("Scored {0} Points", _totalPoints.text);
			facebook.FeedLinkDescription = "Try to beat my new record in Party Hard Special Edition";
			facebook.FeedLink = "http://www.game-studio.example";
			facebook.FeedPicture = "http://www.game-studio.example/partyHard/Icon.png";
			facebook.FeedLinkCaption = "Party Hard Special Edition";
			facebook.StartFacebook();
		}
	}
	
	public void Reload() {
		Application.LoadLevel(2);
	}
	
	#region Events
	
	/// <summary>
	/// Makes the back-to-menu button fully opaque. A null e, sent by RetryInternet when no user id
	/// is stored, does only that.
	/// </summary>
	private void HandlePointsAdded (object sender, PointsLoadedEventArgs e)
	{
		var c = _backToMenuSprite.defaultColor;
		c.a = 1;
		_backToMenuSprite.defaultColor = c;
		
		if(e != null) {
			foreach(var p in e.Points) {
				// A rank is found by matching the score text; Position is zero-based, hence the +
				// 1.
				if(p.Points.ToString() == _totalPoints.text) {
					_rankPosition.text = (p.Position + 1).ToString();
					
					// Plays the rank tween only if the total label is not fully transparent.
					if(_totalPoints.alpha != 0) {
						_rankTween.PlayForward();
					}
				}
			}
		}
		
		if(e != null) {
			if(e.Points[0].Points.ToString() == _totalPoints.text && PlayerPrefs.GetInt("Facebook", 0) == 1) {
				_submitToFacebook = true;
			}
		}
	}

	private void HandleAchievementAdded (object sender, EventArgs e)
	{
		// Parses the label text, so it relies on EndGame having written an integer there.
		_online.AddPoints(PlayerPrefs.GetInt("UserId"), int.Parse(_totalPoints.text));
	}
	
	#endregion
	
	/// <summary>
	/// Hides the scene, stops zombie waves and saves achievement values.
	/// </summary>
	public void EndGameInternal() {		
		_scene.gameObject.SetActive(false);
		
		CancelInvoke();
		
		var achievements = FindObjectOfType<Achievements>();
		
		achievements.SaveValues();
	}
	
	public void RetryInternet() {
		// Online with a stored user id, the achievements are sent; online without one it skips to
		// HandlePointsAdded; offline it shows the not-reachable notice.
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			if(PlayerPrefs.GetInt("UserId", -1) != -1) {
				_online.AddAchievement(PlayerPrefs.GetInt("UserId"), _achievementsDoneInGame.ToArray());
			} else {
				HandlePointsAdded(null, null);
			}
		} else {
			_internetNotReachableTween.PlayForward();
		}
	}
	
	#region Menu
	
	public void LoadMenu() {
		_isPlaying = false;
		Application.LoadLevel(0);
	}
	
	public void ContinueGame() {
		_pauseTween.PlayReverse();
		
		Time.timeScale = 1;
		
		foreach(var m in _musicSource) {
			// Only sources that had started (time not zero) resume, so tracks that never played
			// stay silent.
			if(m.time != 0) {
				m.Play();
			}
		}
	}
	
	public void PauseGame() {
		_pauseTween.PlayForward();
		
		foreach(var m in _musicSource) {
			m.Pause();
		}
		
		Time.timeScale = 0;
	}
	
	#endregion
}
