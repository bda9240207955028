/*
 * Plays rounds offline or against the score server: the loading scene and its ad, a venue's party
 * cycle, the player, zombies and party men, the HUD, pause and tutorial hints, achievements and
 * game over. Most tests begin with StartRound, then advance the 0.02 s clock through commands and
 * RunUntil, checking fields of the game's components between steps. At timeScale 0, Update still
 * runs and real time still moves, while scaled time, Invokes and WaitForSeconds stand still.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	[Fact]
	public void LoadingSceneShowsTheAdThenLoadsTheRoundAndSkipsTheAdOffline ()
	{
		Host.Start (false);
		// Output catches the console, where the ad's announcement shows.
		var shown = Output (() => Do ("tap MainMenu.NewGame", "wait 1.1"));
		Assert.Equal (2, Application.loadedLevel);
		Assert.Contains ("Interstitial ad", shown);
		Assert.False (Find<Advertisement> ()._loadingLabel.activeSelf);
		Do ("wait 1");
		Assert.Equal (1, Application.loadedLevel);

		// The network goes while the ad loads: no ad, and the round still comes.
		Engine.Reset ();
		Host.Start (false);
		Do ("tap MainMenu.NewGame");
		// Waits until the ad object exists, so the network drops while it loads.
		RunUntil (() => Find<Advertisement> ()?._interstitial != null, 2);
		Do ("net off", "wait 1.1");
		Assert.Equal (1, Application.loadedLevel);

		Engine.Reset ();
		Host.Start (true);
		// Offline, the loading scene holds without an ad: it is still there at 2.0 s from the tap,
		// and the round has loaded by 2.2 s.
		Do ("tap MainMenu.NewGame", "wait 1.1");
		var ad = Find<Advertisement> ();
		Do ("wait 0.9");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Null (ad._interstitial);
		Assert.True (ad._loadingLabel.activeSelf);
		Do ("wait 0.2");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void ARoundSendsPartyMenToAVenueRunsThePartyAndEndsInGameOver ()
	{
		var controller = StartRound (true);
		// Four seconds in, the first venue is open and two zombies are out.
		Do ("wait 4.1");
		var local = GameController._currentLocal;
		Assert.True (local._isOpen);
		Assert.Equal (2, FindAll<Zombie> ().Length);
		RunUntil (() => local._dancingLocal.activeSelf, 15);
		Assert.All (controller._partyMen, pm => Assert.True (pm._inLocal));
		Assert.True (local.GetComponent<AudioSource> ().isPlaying);
		Assert.True (local._dancingLocal.GetComponent<Animation> ().isPlaying);
		Assert.False (local.GetComponent<Renderer> ().enabled);

		// The party lasts under 8.1 s once dancing starts; everyone leaves and the venue closes.
		RunUntil (() => !local._dancingLocal.activeSelf, 8.1f);
		Assert.All (controller._partyMen, pm => Assert.False (pm._inLocal));
		Assert.False (local._isOpen);
		Do ("wait 4.1");
		Assert.NotEqual (local._keyname, GameController._currentLocal._keyname);
		// Ten party men, half of them friends for good, agree with the five saved and five still
		// partying.
		Assert.Equal (10, FindAll<PartyMan> ().Length);
		Assert.Equal (5, FindAll<PartyMan> ().Count (pm => pm._friendForever));
		Assert.Equal (5, GameController._savedFriends);
		Assert.Equal (5, GameController._partyPeople);
		Assert.All (FindAll<Zombie> (), z => Assert.Equal (1.5f, z._agent.speed));

		var zombie = FindAll<Zombie> () [0];
		zombie.Die (zombie.transform.position);
		// A killed zombie enters the pool within 3.1 s and leaves it when it comes back within 40
		// s, at its old speed.
		RunUntil (() => controller._zombiePool.Count == 1, 3.1f);
		RunUntil (() => zombie.gameObject.activeSelf, 40);
		Assert.Empty (controller._zombiePool);
		Assert.Equal (1.5f, zombie._agent.speed);

		RunUntil (() => !GameController._isPlaying, 200);
		Assert.Equal (0, GameController._partyPeople);
		Assert.True (controller._gameOverTween.playedForward);
	}

	[Fact]
	public void JoystickMovesThePlayerABatHitKillsAZombieAndAPartyManReplacesAKilledPlayer ()
	{
		var controller = StartRound (true);
		var player = controller._player;
		// Holding the stick for 1 s moves the player to z -3.5; the camera follows at an offset of
		// -7 in x and +4 in z.
		Do ("stick 10 0", "wait 1", "release");
		Assert.Equal (-3.5f, player.transform.position.z, 1);
		Assert.Equal (player.transform.position.x - 7, Camera.main.transform.position.x, 3);
		Assert.Equal (player.transform.position.z + 4, Camera.main.transform.position.z, 3);

		var zombies = FindAll<Zombie> ();
		// A zombie set 2 units from the player and sent after it kills the player within 0.6 s
		// when no hit is made.
		zombies [1].transform.position = player.transform.position + new Vector3 (2, 0, 0);
		zombies [1].SeekPlayer ();
		Do ("wait 0.6");
		Assert.True (player._died);
		Assert.NotSame (player, controller._player);
		// The killed player is replaced by a party man that stays inactive, with time at half
		// speed, until about 2 s on.
		Assert.False (controller._player.gameObject.activeSelf);
		Assert.Equal (1, GameController._diedFriends);
		Assert.Equal (0.5f, Time.timeScale);
		Do ("wait 2.1");
		Assert.True (controller._player.gameObject.activeSelf);
		Assert.Equal (1, Time.timeScale);
		// The blast caught party men that have no venue yet; they stay idle when it is over.
		Assert.DoesNotContain ("Script error", Output (() => Do ("wait 1.1")));

		player = controller._player;
		zombies [0].transform.position = player.transform.position + new Vector3 (2, 0, 0);
		zombies [0].SeekPlayer ();
		// This time the bat hit lands first, so the zombie dies and the player lives.
		Do ("tap AndroidPlayer.Hit", "wait 0.6");
		Assert.True (zombies [0]._dead);
		Assert.Equal (1, GameController._zombiesKilled);
		Assert.False (player._died);
	}

	[Fact]
	public void HudShowsTheRoundsCounters ()
	{
		StartRound (true);
		Do ("wait 1.1");
		FindAll<Zombie> () [0].Die (Vector3.zero);
		FindAll<PartyMan> () [0].Die ();
		Do ("wait 0.1");
		var hud = Find<HUDController> ();
		Assert.Equal ("1", hud._zombiesCount.text);
		Assert.Equal ("1", hud._friendsCount.text);
		Assert.Equal ("0", hud._savedFriendsCount.text);
	}

	[Fact]
	public void PauseAndContinueStopAndResumeTimeAndEachTutorialHintStopsTimeOnce ()
	{
		var controller = StartRound (true, false);
		var tutorial = Find<Tutorial> ();
		Do ("wait 1.1");
		Assert.Equal (0, Time.timeScale);
		Assert.True (tutorial._step1Tween.playedForward);
		Do ("tap Tutorial.ContinueGame");
		// RunUntil checks after each frame, so this stops as soon as the second hint freezes time,
		// within 30 s.
		RunUntil (() => Time.timeScale == 0, 30);
		Assert.True (tutorial._step2Tween.playedForward);
		Do ("tap Tutorial.ContinueGame");
		RunUntil (() => FindAll<Zombie> ().Length == 4, 10);
		Assert.NotEqual (0, Time.timeScale);

		Do ("key Escape", "wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.True (controller._pauseTween.playedForward);
		Assert.False (controller._musicSource [0].isPlaying);
		Do ("tap GameController.ContinueGame");
		Assert.Equal (1, Time.timeScale);
		Assert.False (controller._pauseTween.playedForward);
		Assert.True (controller._musicSource [0].isPlaying);
		Assert.False (controller._musicSource [1].isPlaying);
	}

	[Fact]
	public void AnAchievementWonInARoundFreezesTimeForItsCelebrationAndIsRecordedAndSaved ()
	{
		// 44 saved friends plus the six party people a round starts with, as the play-again test
		// expects, make the 50 recorded as MaxParty; the achievement won is 12.
		PlayerPrefs.SetInt ("PartyFriends", 44);
		var controller = StartRound (true);
		var popup = Find<Achievements> ()._friendsAchievements [0];
		Do ("wait 0.1");
		Assert.Equal (new[] { 12 }, GameController._achievementsDoneInGame);
		Assert.True (popup.playedForward);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (25, Find<Achievements> ()._fireworks.particleCount);
		Do ("wait 2.5");
		Assert.False (popup.playedForward);
		Assert.Equal (0, Time.timeScale);
		Do ("wait 1");
		Assert.Equal (1, Time.timeScale);

		Do ("wait 2");
		KillAllPartyMen ();
		Do ("tap GameController.EndGameInternal");
		Assert.Equal (44, PlayerPrefs.GetInt ("PartyFriends"));
		Assert.Equal (50, PlayerPrefs.GetInt ("MaxParty"));
		// Of the 5.6 s waited, time stood still for most of the 3.6 s celebration, which leaves
		// the 2 to 3 s of party time expected.
		Assert.InRange (PlayerPrefs.GetFloat ("PartyTime"), 2, 3);
		Assert.False (controller._scene.gameObject.activeSelf);
	}

	[Fact]
	public void GameOverShowsTheScoreSendsAchievementsAndPointsAndShowsTheRankOrRetriesOffline ()
	{
		Ask ("addUser&name=Bob");
		Ask ("addPoints&idUser=1&points=100");
		// Bob has id 1 and 100 points; Ann, id 2, is the saved player.
		PlayerPrefs.SetInt ("UserId", int.Parse (Ask ("addUser&name=Ann")));
		PlayerPrefs.SetInt ("PartyFriends", 44);
		var controller = StartRound ();
		Do ("wait 4", "net off");
		KillAllPartyMen ();
		Assert.Equal ("-300", controller._totalPoints.text);
		Assert.Equal ("-6", controller._friendsKilledPoints.text);
		// A party man who arrives after game over still dies before the retry; the shown total is sent.
		GameController._diedFriends++;
		Assert.True (controller._zombiesKilledTween.playedForward);
		Assert.True (controller._internetNotReachableTween.playedForward);
		Assert.Equal ("-1", controller._rankPosition.text);

		// Retry sends the shown -300, so Ann ranks 2 behind Bob's 100, and her achievement 12 is
		// stored as held by one of two users.
		Do ("net on", "tap GameController.RetryInternet", "wait 0.1");
		Assert.Equal ("2", controller._rankPosition.text);
		Assert.True (controller._rankTween.playedForward);
		Assert.Equal (1, controller._backToMenuSprite.defaultColor.a);
		Assert.Equal ("12#1#2;", Ask ("getAchievements"));
		Assert.Equal ("1#Bob#100;2#Ann#-300;", Ask ("getPoints"));
		Do ("tap GameController.ShowAchievementsDoneInGame");
		Assert.True (controller._gameOverAchievements [12].activeSelf);
		Assert.Equal (1, controller._gameOverAchievements.Count (a => a.activeSelf));
	}

	[Fact]
	public void ATopScoreIsSharedOnFacebookWhenPostingIsAllowed ()
	{
		PlayerPrefs.SetInt ("UserId", int.Parse (Ask ("addUser&name=Ann")));
		PlayerPrefs.SetInt ("Facebook", 1);
		var controller = StartRound ();
		// Kills are set on the static counter directly rather than played out.
		GameController._zombiesKilled = 8;
		KillAllPartyMen ();
		Do ("wait 0.1");
		var post = Output (() => Do ("tap GameController.ShowAchievementsDoneInGame", "wait 0.1"));
		Assert.Contains ("Facebook post: Scored 300 Points | Party Hard Special Edition", post);
		Assert.DoesNotContain ("Facebook post", Output (() => Do ("tap GameController.Reload", "wait 2.5")));
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void BackToMenuAndPlayAgainStartANewRound ()
	{
		PlayerPrefs.SetFloat ("PartyTime", 295);
		StartRound (true);
		KillAllPartyMen ();
		Do ("tap GameController.Reload", "wait 0.1");
		Assert.Equal (2, Application.loadedLevel);
		RunUntil (() => Application.loadedLevel == 1, 2);
		Assert.Equal (6, GameController._partyPeople);
		Assert.Equal (0, GameController._diedFriends);
		Assert.True (GameController._isPlaying);
		// Left from the pause window, with a play-time tier due 5 s on: the menu counts no play time.
		var menu = Output (() => Do ("key Escape", "tap GameController.LoadMenu", "wait 10"));
		Assert.Equal (0, Application.loadedLevel);
		Assert.NotNull (Find<MainMenu> ());
		Assert.DoesNotContain ("Script error", menu);
	}

	[Fact]
	public void ParticlesKeepMovingOnRealTimeWhileTimeIsStopped ()
	{
		StartRound (true);
		Do ("wait 0.5", "tap GameController.PauseGame");
		var fireworks = Find<Achievements> ()._fireworks;
		var before = fireworks.time;
		Do ("wait 1");
		Assert.Equal (0, Time.timeScale);
		// Engine.Frame moves realtimeSinceStartup by 0.02 s each frame whatever timeScale is, so
		// 50 frames give the particles 1 s while Time.time stays put.
		Assert.Equal (before + 1, fireworks.time, 2);
	}
}
