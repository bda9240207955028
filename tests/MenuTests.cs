/*
 * Drives the main menu against the local score server, or offline, and checks its windows, saved
 * prefs, ranking and achievement lists, and the replies parsed by the Online component. Each test
 * stores server data through Ask, starts the menu and runs a few frames before reading the menu's
 * fields. A test that needs a second start calls Engine.Reset, which leaves PlayerPrefs and the
 * server's data as they were.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Looked up anew on each use, so after Engine.Reset it finds the menu of the new start.
	/// </summary>
	static MainMenu Menu { get { return Find<MainMenu> (); } }

	[Fact]
	public void MenuStartAsksForFacebookAndNameOnlineAndShowsNoInternetOffline ()
	{
		Ask ("addUser&name=Bob");
		Ask ("addPoints&idUser=1&points=500");
		Ask ("addAchievement&idUser=1&idAchievement=0");
		Host.Start (false);
		// 0.1 s is five frames of 0.02 s; as a WWW is done once built, anything waiting on one
		// goes on by the next frame.
		Engine.Run (0.1f);
		Assert.True (Menu._facebookWindow.playedForward);
		Assert.True (Menu._userInputWindow.playedForward);
		Assert.False (Menu._internetWindow.playedForward);

		Engine.Reset ();
		Host.Start (true);
		Engine.Run (0.1f);
		Assert.True (Menu._internetWindow.playedForward);
		Assert.False (Menu._facebookWindow.playedForward);
		Assert.False (Menu._userInputWindow.playedForward);
		// Offline, the user and points stored on the server give no ranking rows, and the row
		// reads 0%.
		Assert.Equal (0, Find<Rankings> ()._rankingsGrid.transform.childCount);
		Assert.Equal ("0%", Row ("Kill 50 zombies").GetComponentInChildren<UILabel> ().text);
	}

	[Fact]
	public void RegisteringANameSavesTheIdAndRefusesTakenOrEmptyNames ()
	{
		Host.Start (false);
		Do ("type Ann Lee", "tap MainMenu.AddUser", "wait 0.1");
		// The first user on an empty server gets id 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("UserId", -1));
		Assert.False (Menu._userInputWindow.playedForward);
		Assert.Equal ("Duplicated", Ask ("addUser&name=Ann+Lee"));

		Do ("tap MainMenu.AddUser", "wait 0.1");
		Assert.Equal ("THIS USER ALREADY EXISTS. TRY ANOTHER ONE.", Menu._errorLabel.text);
		Assert.True (Menu._errorWindow.playedForward);
		Assert.Equal (1, PlayerPrefs.GetInt ("UserId", -1));

		Do ("type", "tap MainMenu.AddUser", "wait 0.1");
		Assert.Equal ("NAME INPUT FIELD MUST BE FILLED.", Menu._errorLabel.text);
	}

	[Fact]
	public void AllowingOrDenyingFacebookSavesTheChoiceAndClosesTheQuestion ()
	{
		Host.Start (false);
		Do ("tap MainMenu.AllowFacebookPublish");
		Assert.Equal (1, PlayerPrefs.GetInt ("Facebook", -1));
		Assert.False (Menu._facebookWindow.playedForward);
		Do ("tap MainMenu.DenyFacebookPublish");
		Assert.Equal (0, PlayerPrefs.GetInt ("Facebook", -1));

		// Engine.Reset leaves PlayerPrefs alone, so the saved choice carries into the second start
		// and the question stays closed.
		Engine.Reset ();
		Host.Start (false);
		Assert.False (Menu._facebookWindow.playedForward);
	}

	[Fact]
	public void NewGameLoadsTheLoadingSceneAfterASecondAndExitQuits ()
	{
		Host.Start (true);
		// Run rounds 0.9 s to 45 frames; the level is still 0 then, and level 2, the loading
		// scene, is in place by 1.1 s.
		Do ("tap MainMenu.NewGame", "wait 0.9");
		Assert.Equal (0, Application.loadedLevel);
		Do ("wait 0.2");
		Assert.Equal (2, Application.loadedLevel);

		Engine.Reset ();
		Host.Start (true);
		Do ("tap MainMenu.Exit", "wait 1.1");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void AchievementsMenuShowsUnlockedRowsProgressAndOnlinePercentages ()
	{
		// 3200 kills, 700 s of party time and 60 friends unlock the rows up to Kill 3200 zombies,
		// Party 10 minutes and Gather 50 friends, the ten expected at the top.
		PlayerPrefs.SetInt ("ZombiesKilled", 3200);
		PlayerPrefs.SetFloat ("PartyTime", 700);
		PlayerPrefs.SetInt ("PartyFriends", 60);
		// Four users; achievement 9 is held by users 1 and 2, and 15 by user 2 (9%3B15 is 9;15
		// escaped), which the 50% and 25% below expect as shares of four.
		for (var i = 0; i < 4; i++)
			Ask ("addUser&name=P" + i);
		Ask ("addAchievement&idUser=1&idAchievement=9");
		Ask ("addAchievement&idUser=2&idAchievement=9%3B15");
		Host.Start (false);
		Engine.Run (0.1f);

		var grid = Find<Achievements> ()._achievementsGridMenu.transform;
		var column = Enumerable.Range (0, grid.childCount).Select (grid.GetChild).OrderByDescending (t => t.localPosition.y).Select (t => t.name).ToArray ();
		Assert.Equal (new[] { "01 - Kill 50 zombies", "02 - Kill 100 zombies", "03 - Kill 200 zombies", "04 - Kill 400 zombies", "05 - Kill 800 zombies",
			"06 - Kill 1600 zombies", "07 - Kill 3200 zombies", "08 - Party 5 minutes", "09 - Party 10 minutes", "13 - Gather 50 friends" }, column.Take (10));
		Assert.True (Row ("Party 10 minutes").GetComponentInChildren<TweenAlpha> ().playedForward);
		Assert.False (Row ("Party 20 minutes").GetComponentInChildren<TweenAlpha> ().playedForward);

		var labels = Row ("Party 20 minutes").GetComponentsInChildren<UILabel> ();
		Assert.Equal ("50%", labels [0].text);
		// 700 s is 11.7 minutes, shown as 11 of 20, and the bar is 700 of 1200 s.
		Assert.Equal ("11/20", labels [1].text);
		Assert.Equal (700 / 1200f, Row ("Party 20 minutes").GetComponentInChildren<UIProgressBar> ().value, 3);
		Assert.Equal ("25%", Row ("Gather 400 friends").GetComponentInChildren<UILabel> ().text);
		Assert.Equal ("60/100", Row ("Gather 100 friends").GetComponentsInChildren<UILabel> () [1].text);
	}

	[Fact]
	public void RankingsListServerScoresBestFirstWithThePlayersOwnRowsRed ()
	{
		Host.Start (false);
		Do ("type Ann Lee", "tap MainMenu.AddUser", "wait 0.1");
		Ask ("addUser&name=Bob");
		Ask ("addPoints&idUser=1&points=700");
		Ask ("addPoints&idUser=2&points=1200");
		Ask ("addPoints&idUser=1&points=300");

		Engine.Reset ();
		Host.Start (false);
		Engine.Run (0.1f);
		var grid = Find<Rankings> ()._rankingsGrid.transform;
		var rows = Enumerable.Range (0, grid.childCount).Select (i => grid.GetChild (i).GetComponentsInChildren<UILabel> ()).ToArray ();
		// Ann Lee registered first and so has id 1, the UserId saved, which is why both her rows
		// are red.
		Assert.Equal (new[] { "Bob 1200", "Ann Lee 700", "Ann Lee 300" }, rows.Select (l => l [0].text + " " + l [1].text));
		Assert.Equal (new[] { false, true, true }, rows.Select (l => l.All (x => x.color == Color.red)));
	}

	[Fact]
	public void OnlineParsesEachReplyOfTheServer ()
	{
		Host.Start (true);
		var online = Find<Online> ();
		var users = new List<AddUserEventArgs> ();
		List<Point> added = null, loaded = null;
		List<Achievement> achievements = null;
		online.UserAdded += (s, e) => users.Add (e);
		online.PointsAdded += (s, e) => added = e.Points;
		online.PointsLoaded += (s, e) => loaded = e.Points;
		online.AchievementsLoaded += (s, e) => achievements = e.Achievements;

		online.AddUser ("Ann");
		online.AddUser ("Bob");
		online.AddUser ("Ann");
		Engine.Run (0.1f);
		Assert.Equal (new[] { "Done 1", "Done 2", "Duplicated -1" }, users.Select (u => u.Result + " " + u.UserId));

		online.AddPoints (1, 300);
		Engine.Run (0.1f);
		online.AddPoints (2, 900);
		Engine.Run (0.1f);
		// The event carries the whole list, best first, with positions counted from 0.
		Assert.Equal (new[] { "2 Bob 900 0", "1 Ann 300 1" }, added.Select (p => p.IdPlayer + " " + p.Name + " " + p.Points + " " + p.Position));

		online.AddAchievement (2, new[] { 3, 12 });
		online.GetPoints ();
		online.GetAchievements ();
		Engine.Run (0.1f);
		Assert.Equal (new[] { "Bob 900", "Ann 300" }, loaded.Select (p => p.Name + " " + p.Points));
		// Each line is achievement id, holders and total users: one of the two users holds 3 and
		// 12.
		Assert.Equal (new[] { "3 1 2", "12 1 2" }, achievements.Select (a => a.IdAchievement + " " + a.Total + " " + a.Users));
	}
}
