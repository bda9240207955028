/*
 * Tracks lifetime progress toward sixteen tiered goals in three groups: zombies killed, time
 * played and friends gathered. Awake loads the stored totals from PlayerPrefs and works out which
 * tiers are already done. During play, Update adds the session counters held in GameController's
 * static fields to those totals. When a pending tier is crossed, it records the tier's ID and runs
 * PlayAchievement, which freezes time for a fireworks-and-applause display. In the main menu scene
 * the same flags and totals drive each menu entry's fades, progress text and bar, and a reply from
 * the Online component fills in the percentages; SaveValues writes the combined totals back.
 */
using UnityEngine;
using System.Collections;

public class Achievements : MonoBehaviour
{
	/// <summary>
	/// Lifetime kills as last saved. This session's kills stay in GameController._zombiesKilled and
	/// are added to this value only when checking tiers in Update or when saving.
	/// </summary>
	private int _zombiesKilled;
	/// <summary>
	/// Stored play time in seconds. The tier thresholds of 300, 600, 1200, 2400 and 4800 seconds
	/// are 5, 10, 20, 40 and 80 minutes, matching the menu labels.
	/// </summary>
	private float _partyTime;
	/// <summary>
	/// Seconds of play in this scene, counted with scaled time, so frames where PlayAchievement has
	/// set timeScale to 0 add nothing.
	/// </summary>
	private float _elapsedTime;
	private int _partyFriends;
	/// <summary>
	/// Highest combined friend total seen so far. SaveValues stores it under its own key, separate
	/// from the friend count.
	/// </summary>
	private int _maxPartyFriends;
	
	/// <summary>
	/// A set flag means that tier is unlocked. Awake sets the flags from stored totals and Update
	/// sets them as thresholds are crossed, so each in-game unlock plays only once.
	/// </summary>
	private bool _timeAchievement1Done;
	private bool _timeAchievement2Done;
	private bool _timeAchievement3Done;
	private bool _timeAchievement4Done;
	private bool _timeAchievement5Done;
	
	private bool _zombieAchievement1Done;
	private bool _zombieAchievement2Done;
	private bool _zombieAchievement3Done;
	private bool _zombieAchievement4Done;
	private bool _zombieAchievement5Done;
	private bool _zombieAchievement6Done;
	private bool _zombieAchievement7Done;
	
	private bool _friendsAchievement1Done;
	private bool _friendsAchievement2Done;
	private bool _friendsAchievement3Done;
	private bool _friendsAchievement4Done;
	
	/// <summary>
	/// Popups indexed by tier, lowest first, so an index equals the matching flag's number minus
	/// one. The zombie, time and friends arrays need at least 7, 5 and 4 entries.
	/// </summary>
	public TweenAlpha[] _zombieAchievements;
	public TweenAlpha[] _timeAchievements;
	public TweenAlpha[] _friendsAchievements;
	
	/// <summary>
	/// Menu entries in the same tier order. Each needs at least two UILabel children (the first for
	/// the percentage, the second for progress text), plus a UIProgressBar and its TweenAlpha
	/// fades.
	/// </summary>
	public GameObject[] _zombieAchievementsMenu;
	public GameObject[] _timeAchievementsMenu;
	public GameObject[] _friendsAchievementsMenu;
	public UIGrid _achievementsGridMenu;
	
	private Online _online;
	
	public ParticleSystem _fireworks;
	public AudioSource _fireworksAudio;
	/// <summary>
	/// Indexed by the integer value of AchievementIntensity, so it needs a clip at each intensity
	/// value used.
	/// </summary>
	public AudioClip[] _clapClips;

	void Awake ()
	{
		_online = GetComponent<Online>();
		
		_zombiesKilled = PlayerPrefs.GetInt("ZombiesKilled", 0);
		_partyTime = PlayerPrefs.GetFloat("PartyTime", 0);
		// Both fields start from the stored friend count, so the tracked maximum never begins
		// below the current total.
		_maxPartyFriends = _partyFriends = PlayerPrefs.GetInt("PartyFriends", 0);
		
		_timeAchievement1Done = _timeAchievement2Done = _timeAchievement3Done = _timeAchievement4Done = _timeAchievement5Done = false;	
		_zombieAchievement1Done = _zombieAchievement2Done = _zombieAchievement3Done = _zombieAchievement4Done = _zombieAchievement5Done = _zombieAchievement6Done = _zombieAchievement7Done = false;
		_friendsAchievement1Done = _friendsAchievement2Done = _friendsAchievement3Done = _friendsAchievement4Done = false;
		
		// Each chain tests the highest threshold first, so the first branch that passes marks
		// every tier at or below the total. For example, 700 seconds passes 600 but not 1200,
		// setting tiers 1 and 2. Time uses strict greater-than here, while kills and friends use
		// at-or-above.
		if(_partyTime > 4800)
			_timeAchievement1Done = _timeAchievement2Done = _timeAchievement3Done = _timeAchievement4Done = _timeAchievement5Done = true;
		
		else if(_partyTime > 2400)
			_timeAchievement1Done = _timeAchievement2Done = _timeAchievement3Done = _timeAchievement4Done = true;
		
		else if(_partyTime > 1200)
			_timeAchievement1Done = _timeAchievement2Done = _timeAchievement3Done = true;
		
		else if(_partyTime > 600)
			_timeAchievement1Done = _timeAchievement2Done = true;
		
		else if(_partyTime > 300)
			_timeAchievement1Done = true;
		
		// Example: 450 stored kills reaches 400, so tiers 1 to 4 are marked and tier 5 waits for
		// 800.
		if(_zombiesKilled >= 3200)
			_zombieAchievement1Done = _zombieAchievement2Done = _zombieAchievement3Done = _zombieAchievement4Done = _zombieAchievement5Done = _zombieAchievement6Done = _zombieAchievement7Done = true;
		
		else if(_zombiesKilled >= 1600)
			_zombieAchievement1Done = _zombieAchievement2Done = _zombieAchievement3Done = _zombieAchievement4Done = _zombieAchievement5Done = _zombieAchievement6Done = true;
		
		else if(_zombiesKilled >= 800)
			_zombieAchievement1Done = _zombieAchievement2Done = _zombieAchievement3Done = _zombieAchievement4Done = _zombieAchievement5Done = true;
		
		else if(_zombiesKilled >= 400)
			_zombieAchievement1Done = _zombieAchievement2Done = _zombieAchievement3Done = _zombieAchievement4Done = true;
		
		else if(_zombiesKilled >= 200)
			_zombieAchievement1Done = _zombieAchievement2Done = _zombieAchievement3Done = true;
		
		else if(_zombiesKilled >= 100)
			_zombieAchievement1Done = _zombieAchievement2Done = true;
		
		else if(_zombiesKilled >= 50)
			_zombieAchievement1Done = true;
		
		if(_partyFriends >= 400)
			_friendsAchievement1Done = _friendsAchievement2Done = _friendsAchievement3Done = _friendsAchievement4Done = true;
		
		else if(_partyFriends >= 200)
			_friendsAchievement1Done = _friendsAchievement2Done = _friendsAchievement3Done = true;
		
		else if(_partyFriends >= 100)
			_friendsAchievement1Done = _friendsAchievement2Done = true;
		
		else if(_partyFriends >= 50)
			_friendsAchievement1Done = true;
		
		// Only scene 0 gets the menu setup. In other scenes the flags serve only to stop Update
		// from replaying tiers already won.
		if(Application.loadedLevel == 0)
			inMainMenuAchievements ();
	}

	/// <summary>
	/// Polls unscaled real time once per frame, so it still finishes while Time.timeScale is 0,
	/// where WaitForSeconds would not advance.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Fades the popup in, pauses gameplay, and plays 25 particles with the clap clip for this
	/// intensity. The popup stays up for the clip length less half a second, then fades out over
	/// one more real second before time resumes. A 3-second clip therefore freezes play for about
	/// 3.5 seconds.
	/// </summary>
	public IEnumerator PlayAchievement (TweenAlpha tween, AchievementIntensity intensity)
	{
		tween.PlayForward ();
		Time.timeScale = 0;
		_fireworks.Emit(25);
		_fireworksAudio.PlayOneShot(_clapClips[(int) intensity]);
		yield return StartCoroutine(WaitForRealSeconds (_clapClips[(int)intensity].length - .5f));
		tween.PlayReverse ();
		yield return StartCoroutine(WaitForRealSeconds (1));
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Writes the stored totals plus this session's counters. The base fields are not changed, so
	/// repeated calls with the same session counters write the same values instead of adding them
	/// twice.
	/// </summary>
	public void SaveValues ()
	{
		PlayerPrefs.SetInt("ZombiesKilled", _zombiesKilled + GameController._zombiesKilled);
		PlayerPrefs.SetFloat("PartyTime", _partyTime + _elapsedTime);
		PlayerPrefs.SetInt("PartyFriends", _partyFriends + GameController._partyPeople + GameController._savedFriends);
		PlayerPrefs.SetInt("MaxParty", _maxPartyFriends);
	}

	#region MainMenu methods

	/// <summary>
	/// Runs once in the menu scene. It marks completed entries, lays out the grid, requests online
	/// stats when a network is reachable, then fills every entry's progress text and bar.
	/// </summary>
	void inMainMenuAchievements ()
	{
		if(_zombieAchievement1Done)
		{
			// The two-digit prefix is the achievement ID plus one, matching the numbering used by
			// HandleAchievementsLoaded and Update; entry 01 is ID 0.
			_zombieAchievementsMenu[0].name = "01 - " + _zombieAchievementsMenu[0].name;
			
			// Plays every fade found under the entry to show it as completed.
			TweenAlpha[] tweens = _zombieAchievementsMenu[0].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_zombieAchievement2Done)
		{
			_zombieAchievementsMenu[1].name = "02 - " + _zombieAchievementsMenu[1].name;

			TweenAlpha[] tweens = _zombieAchievementsMenu[1].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_zombieAchievement3Done)
		{
			_zombieAchievementsMenu[2].name = "03 - " + _zombieAchievementsMenu[2].name;

			TweenAlpha[] tweens = _zombieAchievementsMenu[2].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_zombieAchievement4Done)
		{
			_zombieAchievementsMenu[3].name = "04 - " + _zombieAchievementsMenu[3].name;

			TweenAlpha[] tweens = _zombieAchievementsMenu[3].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_zombieAchievement5Done)
		{
			_zombieAchievementsMenu[4].name = "05 - " + _zombieAchievementsMenu[4].name;

			TweenAlpha[] tweens = _zombieAchievementsMenu[4].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_zombieAchievement6Done)
		{
			_zombieAchievementsMenu[5].name = "06 - " + _zombieAchievementsMenu[5].name;

			TweenAlpha[] tweens = _zombieAchievementsMenu[5].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_zombieAchievement7Done)
		{
			_zombieAchievementsMenu[6].name = "07 - " + _zombieAchievementsMenu[6].name;

			TweenAlpha[] tweens = _zombieAchievementsMenu[6].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_timeAchievement1Done)
		{
			_timeAchievementsMenu[0].name = "08 - " + _timeAchievementsMenu[0].name;

			TweenAlpha[] tweens = _timeAchievementsMenu[0].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_timeAchievement2Done)
		{
			_timeAchievementsMenu[1].name = "09 - " + _timeAchievementsMenu[1].name;

			TweenAlpha[] tweens = _timeAchievementsMenu[1].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_timeAchievement3Done)
		{
			_timeAchievementsMenu[2].name = "10 - " + _timeAchievementsMenu[2].name;

			TweenAlpha[] tweens = _timeAchievementsMenu[2].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_timeAchievement4Done)
		{
			_timeAchievementsMenu[3].name = "11 - " + _timeAchievementsMenu[3].name;

			TweenAlpha[] tweens = _timeAchievementsMenu[3].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_timeAchievement5Done)
		{
			_timeAchievementsMenu[4].name = "12 - " + _timeAchievementsMenu[4].name;

			TweenAlpha[] tweens = _timeAchievementsMenu[4].GetComponentsInChildren<TweenAlpha>();

			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_friendsAchievement1Done)
		{
			_friendsAchievementsMenu[0].name = "13 - " + _friendsAchievementsMenu[0].name;

			TweenAlpha[] tweens = _friendsAchievementsMenu[0].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_friendsAchievement2Done)
		{
			_friendsAchievementsMenu[1].name = "14 - " + _friendsAchievementsMenu[1].name;

			TweenAlpha[] tweens = _friendsAchievementsMenu[1].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_friendsAchievement3Done)
		{
			_friendsAchievementsMenu[2].name = "15 - " + _friendsAchievementsMenu[2].name;

			TweenAlpha[] tweens = _friendsAchievementsMenu[2].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}

		if(_friendsAchievement4Done)
		{
			_friendsAchievementsMenu[3].name = "16 - " + _friendsAchievementsMenu[3].name;

			TweenAlpha[] tweens = _friendsAchievementsMenu[3].GetComponentsInChildren<TweenAlpha>();
			
			foreach(TweenAlpha tween in tweens)
				tween.PlayForward();
		}
		// Runs after the renaming, so the grid lays out the entries under their new names.
		_achievementsGridMenu.Reposition ();

		// The handler is attached before the request, so a reply raised during GetAchievements
		// still reaches it. With no network the percentage labels keep whatever the scene holds.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			_online.AchievementsLoaded += HandleAchievementsLoaded;
			_online.GetAchievements();
		}
		
		UILabel[] labels; 
		UIProgressBar progressBar;
		
		labels = _zombieAchievementsMenu[0].GetComponentsInChildren<UILabel>();
		// Progress text goes in the second label, and counts at or past the goal show as full. For
		// example, 30 kills shows 30/50 with a bar of 0.6.
		labels[1].text = _zombiesKilled >= 50 ? "50/50" : _zombiesKilled.ToString() + "/50";
		progressBar = _zombieAchievementsMenu[0].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _zombiesKilled >= 50 ? 1 : _zombiesKilled/50f;
		
		labels = _zombieAchievementsMenu[1].GetComponentsInChildren<UILabel>();
		labels[1].text = _zombiesKilled >= 100 ? "100/100" : _zombiesKilled.ToString() + "/100";
		progressBar = _zombieAchievementsMenu[1].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _zombiesKilled >= 100 ? 1 : _zombiesKilled/100f;
		
		labels = _zombieAchievementsMenu[2].GetComponentsInChildren<UILabel>();
		labels[1].text = _zombiesKilled >= 200 ? "200/200" : _zombiesKilled.ToString() + "/200";
		progressBar = _zombieAchievementsMenu[2].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _zombiesKilled >= 200 ? 1 : _zombiesKilled/200f;
		
		labels = _zombieAchievementsMenu[3].GetComponentsInChildren<UILabel>();
		labels[1].text = _zombiesKilled >= 400 ? "400/400" : _zombiesKilled.ToString() + "/400";
		progressBar = _zombieAchievementsMenu[3].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _zombiesKilled >= 400 ? 1 : _zombiesKilled/400f;
		
		labels = _zombieAchievementsMenu[4].GetComponentsInChildren<UILabel>();
		labels[1].text = _zombiesKilled >= 800 ? "800/800" : _zombiesKilled.ToString() + "/800";
		progressBar = _zombieAchievementsMenu[4].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _zombiesKilled >= 800 ? 1 : _zombiesKilled/800f;
		
		labels = _zombieAchievementsMenu[5].GetComponentsInChildren<UILabel>();
		labels[1].text = _zombiesKilled >= 1600 ? "1600/1600" : _zombiesKilled.ToString() + "/1600";
		progressBar = _zombieAchievementsMenu[5].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _zombiesKilled >= 1600 ? 1 : _zombiesKilled/1600f;
		
		labels = _zombieAchievementsMenu[6].GetComponentsInChildren<UILabel>();
		labels[1].text = _zombiesKilled >= 3200 ? "3200/3200" : _zombiesKilled.ToString() + "/3200";
		progressBar = _zombieAchievementsMenu[6].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _zombiesKilled >= 3200 ? 1 : _zombiesKilled/3200f;
		
		labels = _timeAchievementsMenu[0].GetComponentsInChildren<UILabel>();
		// Time is shown in whole minutes, truncated. For example, 450 seconds shows 7/10 on the
		// 10-minute entry with a bar of 0.75.
		labels[1].text = _partyTime >= 300 ? "5/5" : ((int)(_partyTime/60)).ToString() + "/5";
		progressBar = _timeAchievementsMenu[0].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyTime >= 300 ? 1 : _partyTime/300;
		
		labels = _timeAchievementsMenu[1].GetComponentsInChildren<UILabel>();
		labels[1].text = _partyTime >= 600 ? "10/10" : ((int)(_partyTime/60)).ToString() + "/10";
		progressBar = _timeAchievementsMenu[1].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyTime >= 600 ? 1 : _partyTime/600;
		
		labels = _timeAchievementsMenu[2].GetComponentsInChildren<UILabel>();
		labels[1].text = _partyTime >= 1200 ? "20/20" : ((int)(_partyTime/60)).ToString() + "/20";
		progressBar = _timeAchievementsMenu[2].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyTime >= 1200 ? 1 : _partyTime/1200;
		
		labels = _timeAchievementsMenu[3].GetComponentsInChildren<UILabel>();
		labels[1].text = _partyTime >= 2400 ? "40/40" : ((int)(_partyTime/60)).ToString() + "/40";
		progressBar = _timeAchievementsMenu[3].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyTime >= 2400 ? 1 : _partyTime/2400;
		
		labels = _timeAchievementsMenu[4].GetComponentsInChildren<UILabel>();
		labels[1].text = _partyTime >= 4800 ? "80/80" : ((int)(_partyTime/60)).ToString() + "/80";
		progressBar = _timeAchievementsMenu[4].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyTime >= 4800 ? 1 : _partyTime/4800;
		
		labels = _friendsAchievementsMenu[0].GetComponentsInChildren<UILabel>();
		// Friends progress here uses only the stored count, with no session counters added.
		labels[1].text = _partyFriends >= 50 ? "50/50" : _partyFriends.ToString() + "/50";
		progressBar = _friendsAchievementsMenu[0].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyFriends >= 50 ? 1 : _partyFriends/50f;
		
		labels = _friendsAchievementsMenu[1].GetComponentsInChildren<UILabel>();
		labels[1].text = _partyFriends >= 100 ? "100/100" : _partyFriends.ToString() + "/100";
		progressBar = _friendsAchievementsMenu[1].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyFriends >= 100 ? 1 : _partyFriends/100f;
		
		labels = _friendsAchievementsMenu[2].GetComponentsInChildren<UILabel>();
		labels[1].text = _partyFriends >= 200 ? "200/200" : _partyFriends.ToString() + "/200";
		progressBar = _friendsAchievementsMenu[2].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyFriends >= 200 ? 1 : _partyFriends/200f;
		
		labels = _friendsAchievementsMenu[3].GetComponentsInChildren<UILabel>();
		labels[1].text = _partyFriends >= 400 ? "400/400" : _partyFriends.ToString() + "/400";
		progressBar = _friendsAchievementsMenu[3].GetComponentInChildren<UIProgressBar>();
		progressBar.value = _partyFriends >= 400 ? 1 : _partyFriends/400f;
		
	}

	/// <summary>
	/// Maps each returned ID to its menu entry by group offset: 0 to 6 are zombies, 7 to 11 time,
	/// and 12 to 15 friends. ID 9 therefore lands on _timeAchievementsMenu[2], and any other ID
	/// matches no case and is skipped.
	/// </summary>
	void HandleAchievementsLoaded(object sender, AchievementsLoadedEventArgs e)
	{
		foreach(Achievement achievement in e.Achievements)
		{
			switch(achievement.IdAchievement)
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				UILabel[] labels = _zombieAchievementsMenu[achievement.IdAchievement].GetComponentsInChildren<UILabel>();
				// The first label shows Total as a share of Users, computed as Total times 100
				// divided by Users.
				labels[0].text = (achievement.Total * 100 / achievement.Users).ToString() + "%";
				break;
				
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
				labels = _timeAchievementsMenu[achievement.IdAchievement - 7].GetComponentsInChildren<UILabel>();
				labels[0].text = (achievement.Total * 100 / achievement.Users).ToString() + "%";
				break;
				
			case 12:
			case 13:
			case 14:
			case 15:
				labels = _friendsAchievementsMenu[achievement.IdAchievement - 12].GetComponentsInChildren<UILabel>();
				labels[0].text = (achievement.Total * 100 / achievement.Users).ToString() + "%";
				break;
				
			}
		}
	}

	#endregion
	
	/// <summary>
	/// Acts only while GameController._isPlaying is set, checking each group every frame against
	/// stored plus session totals.
	/// </summary>
	void Update()
	{
		if(GameController._isPlaying)
		{
			_elapsedTime += Time.deltaTime;
			
			// A tier matches any total at or past it until it is done, so several kills in one
			// frame still reach it; at most one kill tier unlocks per frame, the lowest pending one first.
			switch(_zombiesKilled + GameController._zombiesKilled)
			{
			case >= 50 when !_zombieAchievement1Done:
				_zombieAchievement1Done = true;
				// The IDs added here use the same numbering as the online stats and the menu name
				// prefixes.
				GameController._achievementsDoneInGame.Add(0);
				StartCoroutine(PlayAchievement(_zombieAchievements[0], AchievementIntensity.Low));
				break;
			case >= 100 when !_zombieAchievement2Done:
				_zombieAchievement2Done = true;
				GameController._achievementsDoneInGame.Add(1);
				StartCoroutine(PlayAchievement(_zombieAchievements[1], AchievementIntensity.Low));
				
				break;
			case >= 200 when !_zombieAchievement3Done:
				_zombieAchievement3Done = true;
				GameController._achievementsDoneInGame.Add(2);
				StartCoroutine(PlayAchievement(_zombieAchievements[2], AchievementIntensity.Medium));
				
				break;
			case >= 400 when !_zombieAchievement4Done:
				_zombieAchievement4Done = true;
				GameController._achievementsDoneInGame.Add(3);
				StartCoroutine(PlayAchievement(_zombieAchievements[3], AchievementIntensity.Medium));
				
				break;
			case >= 800 when !_zombieAchievement5Done:
				_zombieAchievement5Done = true;
				GameController._achievementsDoneInGame.Add(4);
				StartCoroutine(PlayAchievement(_zombieAchievements[4], AchievementIntensity.High));
				
				break;
			case >= 1600 when !_zombieAchievement6Done:
				_zombieAchievement6Done = true;
				GameController._achievementsDoneInGame.Add(5);
				StartCoroutine(PlayAchievement(_zombieAchievements[5], AchievementIntensity.High));
				
				break;
			case >= 3200 when !_zombieAchievement7Done:
				_zombieAchievement7Done = true;
				GameController._achievementsDoneInGame.Add(6);
				StartCoroutine(PlayAchievement(_zombieAchievements[6], AchievementIntensity.VeryHigh));
				
				break;
			}
			
			// This else-if chain runs lowest tier first, so at most one time tier unlocks per
			// frame and any higher tier follows on a later frame.
			if(!_timeAchievement1Done && _partyTime + _elapsedTime > 300)
			{
				GameController._achievementsDoneInGame.Add(7);
				StartCoroutine(PlayAchievement(_timeAchievements[0], AchievementIntensity.Low));
				_timeAchievement1Done = true;
				
			}
			else if(!_timeAchievement2Done && _partyTime + _elapsedTime > 600)
			{
				GameController._achievementsDoneInGame.Add(8);
				
				StartCoroutine(PlayAchievement(_timeAchievements[1], AchievementIntensity.Medium));
				_timeAchievement2Done = true;
			}
			else if(!_timeAchievement3Done && _partyTime + _elapsedTime > 1200)
			{
				GameController._achievementsDoneInGame.Add(9);
				
				StartCoroutine(PlayAchievement(_timeAchievements[2], AchievementIntensity.Medium));
				_timeAchievement3Done = true;
			}
			else if(!_timeAchievement4Done && _partyTime + _elapsedTime > 2400)
			{
				GameController._achievementsDoneInGame.Add(10);
				
				StartCoroutine(PlayAchievement(_timeAchievements[3], AchievementIntensity.High));
				_timeAchievement4Done = true;
			}
			else if(!_timeAchievement5Done && _partyTime + _elapsedTime > 4800)
			{
				GameController._achievementsDoneInGame.Add(11);
				
				StartCoroutine(PlayAchievement(_timeAchievements[4], AchievementIntensity.VeryHigh));
				_timeAchievement5Done = true;
			}
			
			// Keeps the peak of the combined total, which SaveValues stores under MaxParty.
			if(_maxPartyFriends < _partyFriends + GameController._partyPeople + GameController._savedFriends)
				_maxPartyFriends = _partyFriends + GameController._partyPeople + GameController._savedFriends;
			
			int partyFriends = _partyFriends + GameController._partyPeople + GameController._savedFriends;
			
			// Unlike the other groups, this chain checks the highest tier first. A jump from 40 to
			// 250 unlocks tier 3 this frame, then tier 2 and tier 1 on the next two frames.
			if(partyFriends >= 400 && !_friendsAchievement4Done)
			{
				_friendsAchievement4Done = true;
				GameController._achievementsDoneInGame.Add(15);
				StartCoroutine(PlayAchievement(_friendsAchievements[3], AchievementIntensity.VeryHigh));
			}
			else if(partyFriends >= 200 && !_friendsAchievement3Done)
			{
				_friendsAchievement3Done = true;
				GameController._achievementsDoneInGame.Add(14);
				StartCoroutine(PlayAchievement(_friendsAchievements[2], AchievementIntensity.High));
			}
			else if(partyFriends >= 100 && !_friendsAchievement2Done)
			{
				_friendsAchievement2Done = true;
				GameController._achievementsDoneInGame.Add(13);
				StartCoroutine(PlayAchievement(_friendsAchievements[1], AchievementIntensity.Medium));
			}
			else if(partyFriends >= 50 && !_friendsAchievement1Done)
			{
				_friendsAchievement1Done = true;
				GameController._achievementsDoneInGame.Add(12);
				StartCoroutine(PlayAchievement(_friendsAchievements[0], AchievementIntensity.Low));
			}
		}	
	}
}
