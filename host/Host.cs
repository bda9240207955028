// The start: does Unity's part for the game's scripts. It registers the scene builders, loads the
// main menu, then runs typed commands and prints the screen after each one.
//   dotnet run --project host [-- --offline]
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	static bool _pressed;

	public static void Main (string[] args)
	{
		Start (args.Contains ("--offline"));
		Console.WriteLine (Screen ());
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			if (line.Trim () == "")
				continue;
			Do (line);
			Console.WriteLine (Screen ());
		}
	}

	public static void Start (bool offline)
	{
		Scenes.Register ();
		Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.LoadLevel (0);
		Engine.Frame ();
	}

	/// <summary>Runs one command: wait S, tap Type.Method, type TEXT, stick X Y, release, key NAME, net on|off.</summary>
	public static void Do (string line)
	{
		var words = line.Trim ().Split (' ', 2);
		var rest = words.Length > 1 ? words [1] : "";
		switch (words [0]) {
		case "wait":
			Engine.Run (float.Parse (rest, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "tap":
			var parts = rest.Split ('.');
			var type = typeof(GameController).Assembly.GetType (parts [0]);
			var target = type == null ? null : UnityEngine.Object.FindObjectOfType (type);
			var method = type?.GetMethod (parts.Length > 1 ? parts [1] : "", BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
			if (target == null || method == null) {
				Console.WriteLine ("Nothing to tap: " + rest);
				break;
			}
			try {
				method.Invoke (target, null);
			} catch (TargetInvocationException e) {
				Console.WriteLine ("Script error in " + rest + ": " + e.InnerException);
			}
			break;
		case "type":
			var input = UnityEngine.Object.FindObjectOfType<UIInput> ();
			if (input != null)
				input.value = rest;
			break;
		case "stick":
			var thumb = UnityEngine.Object.FindObjectOfType<AndroidControl> ();
			var xy = rest.Split (' ').Select (s => float.Parse (s, System.Globalization.CultureInfo.InvariantCulture)).ToArray ();
			thumb.transform.localPosition = new Vector3 (xy [0], xy [1], 0);
			if (!_pressed) {
				_pressed = true;
				UICamera.currentTouch.pos = new Vector2 (xy [0], xy [1]);
				thumb.gameObject.SendMessage ("OnPress", true);
			}
			break;
		case "release":
			thumb = UnityEngine.Object.FindObjectOfType<AndroidControl> ();
			thumb.transform.localPosition = Vector3.zero;
			_pressed = false;
			thumb.gameObject.SendMessage ("OnPress", false);
			break;
		case "key":
			Engine.heldKeys.Add (Enum.Parse<KeyCode> (rest));
			Engine.Frame ();
			Engine.heldKeys.Clear ();
			break;
		case "net":
			Application.internetReachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			break;
		default:
			Console.WriteLine ("Commands: wait S, tap Type.Method, type TEXT, stick X Y, release, key Escape, net on|off, quit");
			break;
		}
	}

	/// <summary>
	/// The scene, each window whose tween was played forward, and each active UILabel that no hidden
	/// window holds, in hierarchy order; in a round also where the player and the camera stand
	/// and how far the nearest living zombie is.
	/// </summary>
	public static string Screen ()
	{
		var s = new StringBuilder ("--- scene " + Application.loadedLevel + (Application.internetReachability == NetworkReachability.NotReachable ? " (offline)" : "") + ", time " + Time.time.ToString ("F2") + (Time.timeScale == 0 ? " (stopped)" : "") + "\n");
		var controller = UnityEngine.Object.FindObjectOfType<GameController> ();
		if (controller != null && controller._player != null) {
			var player = controller._player.transform.position;
			var zombies = UnityEngine.Object.FindObjectsOfType<Zombie> ().Where (z => !z._dead).Select (z => Vector3.Distance (z.transform.position, player)).ToArray ();
			s.Append ("player at " + player + ", camera at " + Camera.main.transform.position + (zombies.Length > 0 ? ", nearest zombie " + zombies.Min ().ToString ("F1") + " away" : "") + "\n");
		}
		foreach (var root in Engine.roots.ToArray ())
			Print (root, s);
		return s.ToString ();
	}

	static void Print (GameObject go, StringBuilder s)
	{
		if (!go.activeSelf)
			return;
		var tween = go.GetComponent<UITweener> ();
		if (tween != null && !tween.playedForward)
			return;
		var path = go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;
		if (tween != null)
			s.Append ("[" + path + "]\n");
		var label = go.GetComponent<UILabel> ();
		if (label != null)
			s.Append ("  " + path + ": " + label.text + (label.color == Color.red ? " (red)" : "") + "\n");
		for (var i = 0; i < go.transform.childCount; i++)
			Print (go.transform.GetChild (i).gameObject, s);
	}
}
