/*
 * Runs game rounds through the GameTest harness and checks rules: achievement tiers unlocked from
 * saved totals, score lines and server rank at round end, and the party-man flow. Each test seeds
 * PlayerPrefs or server rows, starts a round, drives time with Do and RunUntil, and reads
 * GameController state.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	/// <summary>
	/// True when the object Row finds for this text carries a name other than the text itself.
	/// </summary>
	static bool Renamed (string row)
	{
		return Row (row).name != row;
	}

	[Fact]
	public void AchievementTiersComeFromSavedTotalsUnlockOnceInARoundAndSaveTheRunOnce ()
	{
		// Saved totals sit just below the higher tiers: 1599 kills and 394 friends.
		PlayerPrefs.SetInt ("ZombiesKilled", 1599);
		PlayerPrefs.SetFloat ("PartyTime", 300);
		PlayerPrefs.SetInt ("PartyFriends", 394);
		Host.Start (true);
		Assert.True (Renamed ("Kill 800 zombies"));
		// The 1600 tier stays unchanged because 1599 is below it.
		Assert.False (Renamed ("Kill 1600 zombies"));
		Assert.False (Renamed ("Party 5 minutes"));
		Assert.True (Renamed ("Gather 200 friends"));
		Assert.False (Renamed ("Gather 400 friends"));

		Engine.Reset ();
		StartRound (true);
		Do ("wait 0.1");
		Assert.Equal (new[] { 7, 15 }, GameController._achievementsDoneInGame);
		RunUntil (() => Time.timeScale == 1 && FindAll<Zombie> ().Length > 0, 6);
		// Two kills in one frame take the total past 1600.
		foreach (var zombie in FindAll<Zombie> ())
			zombie.Die (Vector3.zero);
		Do ("wait 0.5");
		// Two deaths in one frame add tier 5 only once.
		Assert.Equal (new[] { 7, 15, 5 }, GameController._achievementsDoneInGame);

		// The second tap must not save again: 1599 + 2 gives 1601, not 1603.
		Do ("tap GameController.EndGameInternal", "tap GameController.EndGameInternal");
		Assert.Equal (1601, PlayerPrefs.GetInt ("ZombiesKilled"));
		Assert.Equal (400, PlayerPrefs.GetInt ("PartyFriends"));
	}

	[Fact]
	public void ScoreRankAndFacebookFlagComeFromTheRoundsCountersAndTheServersTable ()
	{
		Ask ("addUser&name=Bob");
		Ask ("addPoints&idUser=1&points=1200");
		PlayerPrefs.SetInt ("UserId", int.Parse (Ask ("addUser&name=Ann")));
		PlayerPrefs.SetInt ("Facebook", 1);
		var controller = StartRound ();
		GameController._zombiesKilled = 4;
		GameController._savedFriends = 5;
		GameController._diedFriends = 2;
		GameController._partyPeople = 0;
		Do ("wait 0.1");
		var lines = new[] { controller._zombiesKilledPoints, controller._zombiesKilledTotalPoints, controller._friendsSavedPoints, controller._friendsSavedTotalPoints, controller._friendsKilledPoints, controller._friendsKilledTotalPoints, controller._totalPoints };
		// The total is the sum of the three subtotals: 300 + 500 - 100 = 700.
		Assert.Equal (new[] { "4", "300", "5", "500", "-2", "-100", "700" }, lines.Select (l => l.text));
		// Bob's 1200 points rank above Ann's 700.
		Assert.Equal ("2", controller._rankPosition.text);
		Assert.DoesNotContain ("Facebook post", Output (() => Do ("tap GameController.ShowAchievementsDoneInGame", "wait 0.1")));
	}

	[Fact]
	public void APartyWaitsForEveryLivingPartyManAndTenFreePartyMenMakeFiveFriendsForever ()
	{
		var controller = StartRound (true);
		Do ("wait 4.1");
		var local = GameController._currentLocal;
		var partyMen = controller._partyMen;
		foreach (var pm in partyMen.Skip (1))
			pm.SetInLocal ();
		controller.CheckPartyMen ();
		Assert.False (local._dancingLocal.activeSelf);
		// The dancing local stays off while one party man is still outside, and turns on once he
		// dies.
		partyMen [0].Die ();
		Assert.True (local._dancingLocal.activeSelf);

		RunUntil (() => GameController._partyPeople == 9, 15);
		Do ("wait 0.1");
		Assert.Equal (0, GameController._savedFriends);
		// Sets the private speed through reflection, since the field is not public.
		typeof(GameController).GetField ("_zombieSpeed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (controller, 3.5f);
		foreach (var pm in controller._partyMen.Where (p => !p._dead))
			pm.SetInLocal ();
		controller.CheckPartyMen ();
		RunUntil (() => GameController._savedFriends == 5, 15);
		Assert.All (FindAll<Zombie> (), z => Assert.Equal (1.25f, z._agent.speed));
	}
}
