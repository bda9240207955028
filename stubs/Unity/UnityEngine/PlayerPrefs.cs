// Stand-in for Unity's PlayerPrefs, kept in playerprefs.txt in the working directory, and for WWW,
// a GET through HttpClient (which honours the http_proxy setting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>
	/// Keeps prefs as tab-separated lines in a file that is read once and rewritten in full on
	/// every change, where Unity writes to disk on Save or quit.
	/// </summary>
	public static class PlayerPrefs
	{
		const string File = "playerprefs.txt";
		static Dictionary<string, string> _values;

		static Dictionary<string, string> Values {
			get {
				if (_values == null)
					_values = System.IO.File.Exists (File) ? System.IO.File.ReadAllLines (File).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
				return _values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Values.TryGetValue (key, out var v) && int.TryParse (v, out var i) ? i : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			return Values.TryGetValue (key, out var v) && float.TryParse (v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
		}

		public static void SetInt (string key, int value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set (key, value.ToString ("R", CultureInfo.InvariantCulture)); }

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}

		static void Set (string key, string value)
		{
			Values [key] = value;
			Save ();
		}

		static void Save ()
		{
			System.IO.File.WriteAllLines (File, Values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public class WWW
	{
		static HttpClient _client;

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }

		/// <summary>Fetches the URL before it returns, so a coroutine that yields it resumes the next frame.</summary>
		public WWW (string url)
		{
			if (_client == null)
				_client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
			try {
				text = _client.GetStringAsync (url).GetAwaiter ().GetResult ();
			} catch (Exception e) {
				text = "";
				error = e.Message;
			}
			isDone = true;
		}

		public static string EscapeURL (string s) { return WebUtility.UrlEncode (s); }
	}
}
