using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with no venue left from an earlier round, empty player
/// prefs and an empty score server, reached through the proxy setting as the game's own requests are.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly int Port = FreePort ();
	protected readonly GameServer Server = new GameServer ();

	static GameTest ()
	{
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + Port);
	}

	protected GameTest ()
	{
		Server.Start (Port);
		Engine.Reset ();
		GameController._currentLocal = null;
		PlayerPrefs.DeleteAll ();
	}

	public void Dispose () { Server.Stop (); }

	static int FreePort ()
	{
		var listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop ();
		return port;
	}

	/// <summary>A request to the score server, as another player's game would send it.</summary>
	protected static string Ask (string query)
	{
		return new WWW ("http://scores.test/partyHard.php?method=" + query).text;
	}

	protected static void Do (params string[] commands)
	{
		foreach (var c in commands)
			Host.Do (c);
	}

	protected static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }
	protected static T[] FindAll<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T> (); }

	/// <summary>The menu's achievement row of that name, numbered or not.</summary>
	protected static GameObject Row (string name)
	{
		return Find<Achievements> ()._achievementsGridMenu.GetComponentsInChildren<Transform> ().Single (t => t.name.EndsWith (name)).gameObject;
	}

	protected static void RunUntil (Func<bool> condition, float seconds)
	{
		for (var i = 0; i < seconds / 0.02f && !condition (); i++)
			Engine.Frame ();
		Assert.True (condition (), "condition not reached in " + seconds + " s");
	}

	/// <summary>Menu, new game, the loading scene, then the round; tutorial hints already seen unless asked.</summary>
	protected static GameController StartRound (bool offline = false, bool tutorialDone = true)
	{
		if (tutorialDone) {
			for (var i = 1; i <= 3; i++)
				PlayerPrefs.SetInt ("Tutorial_Step_" + i, 0);
		}
		Host.Start (offline);
		Do ("tap MainMenu.NewGame");
		RunUntil (() => Application.loadedLevel == 1, 4);
		return Find<GameController> ();
	}

	/// <summary>Every party man left dies, which ends the round.</summary>
	protected static void KillAllPartyMen ()
	{
		foreach (var pm in FindAll<PartyMan> ().Where (p => !p._dead))
			pm.Die ();
		Engine.Frame ();
	}

	protected static string Output (Action action)
	{
		var old = Console.Out;
		var writer = new StringWriter ();
		Console.SetOut (writer);
		try {
			action ();
		} finally {
			Console.SetOut (old);
		}
		return writer.ToString ();
	}
}
