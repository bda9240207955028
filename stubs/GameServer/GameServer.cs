// Stand-in for the game's HTTP score server: answers the five methods that src/Online.cs calls, on
// any host name and path, with users, unlocks and scores kept in memory.
// Start: dotnet run --project stubs/GameServer -- PORT
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer
{
	readonly HttpListener _listener = new HttpListener ();
	readonly List<string> _users = new List<string> ();
	readonly Dictionary<int, HashSet<int>> _unlocks = new Dictionary<int, HashSet<int>> ();
	readonly List<(int user, long points)> _scores = new List<(int, long)> ();

	public static void Main (string[] args)
	{
		var port = args.Length > 0 ? int.Parse (args [0]) : 8080;
		new GameServer ().Start (port);
		Console.WriteLine ("Game server stand-in on port " + port + "; point http_proxy at http://127.0.0.1:" + port);
		Thread.Sleep (Timeout.Infinite);
	}

	public void Start (int port)
	{
		_listener.Prefixes.Add ("http://+:" + port + "/");
		_listener.Start ();
		new Thread (() => {
			while (_listener.IsListening) {
				HttpListenerContext context;
				try {
					context = _listener.GetContext ();
				} catch (Exception) {
					return;
				}
				string reply;
				lock (_users)
					reply = Answer (context.Request.QueryString);
				var body = Encoding.UTF8.GetBytes (reply);
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.OutputStream.Write (body, 0, body.Length);
				context.Response.Close ();
			}
		}) { IsBackground = true }.Start ();
	}

	public void Stop () { _listener.Stop (); }

	string Answer (System.Collections.Specialized.NameValueCollection query)
	{
		switch (query ["method"]) {
		case "addUser":
			var name = query ["name"] ?? "";
			if (_users.Contains (name))
				return "Duplicated";
			_users.Add (name);
			return _users.Count.ToString ();
		case "addAchievement":
			var user = int.Parse (query ["idUser"]);
			foreach (var id in (query ["idAchievement"] ?? "").Split (';', StringSplitOptions.RemoveEmptyEntries).Select (int.Parse)) {
				if (!_unlocks.TryGetValue (id, out var users))
					_unlocks [id] = users = new HashSet<int> ();
				users.Add (user);
			}
			return "OK";
		case "addPoints":
			_scores.Add ((int.Parse (query ["idUser"]), long.Parse (query ["points"])));
			return string.Concat (_scores.OrderByDescending (s => s.points).Select ((s, i) => s.user + "#" + Name (s.user) + "#" + s.points + "#" + i + ";"));
		case "getAchievements":
			return string.Concat (_unlocks.OrderBy (u => u.Key).Select (u => u.Key + "#" + u.Value.Count + "#" + _users.Count + ";"));
		case "getPoints":
			return string.Concat (_scores.Select (s => s.user + "#" + Name (s.user) + "#" + s.points + ";"));
		default:
			return "Unknown method";
		}
	}

	string Name (int user) { return user >= 1 && user <= _users.Count ? _users [user - 1] : ""; }
}
