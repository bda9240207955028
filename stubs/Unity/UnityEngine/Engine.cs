// Stand-in for Unity's player loop: the loaded scene, life-cycle messages, frames, coroutines,
// Invokes, scene loading through builders that the host registers, and Time and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scene on a fixed clock. Frame advances time, starts and updates awake scripts,
	/// fires Invokes and coroutines, then loads any level asked for, and Load rebuilds a scene
	/// through the builder registered for its index.
	/// </summary>
	public static class Engine
	{
		/// <summary>Scene builders by level index; a builder creates the scene's objects and sets their fields.</summary>
		public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action> ();
		/// <summary>Keys held during the current frame.</summary>
		public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode> ();
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<Timer> timers = new List<Timer> ();
		internal static bool loading;
		internal static int frame;
		internal static int? pendingLevel;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>The root objects of the loaded scene, in hierarchy order.</summary>
		public static IEnumerable<GameObject> roots { get { return objects.Where (o => o.transform.parent == null); } }

		internal static IEnumerable<GameObject> Active () { return objects.Where (o => o.activeInHierarchy).ToArray (); }

		/// <summary>Takes an object and its children out of the scene, to be used as a prefab.</summary>
		public static GameObject Prefab (GameObject go)
		{
			objects.Remove (go);
			foreach (var child in go.transform._children)
				Prefab (child.gameObject);
			return go;
		}

		/// <summary>Drops the scene and every clock, as a new start of the player does.</summary>
		public static void Reset ()
		{
			Clear ();
			pendingLevel = null;
			quit = false;
			heldKeys.Clear ();
			Time.timeScale = 1;
			Time.time_ = Time.realtimeSinceStartup = 0;
			Application.loadedLevel = 0;
			Random.state = new System.Random (1);
		}

		static void Clear ()
		{
			objects.Clear ();
			coroutines.Clear ();
			timers.Clear ();
			Physics._touching.Clear ();
		}

		public static void Run (float seconds)
		{
			for (var i = 0; i < Math.Round (seconds / 0.02) && !quit; i++)
				Frame ();
		}

		public static void Frame ()
		{
			frame++;
			// Real time also moves by a fixed 0.02 s per frame, whatever timeScale is, where Unity
			// reads the real clock.
			Time.realtimeSinceStartup += 0.02f;
			// Each frame is exactly 0.02 s times timeScale, and FixedUpdate and the physics step
			// run once per frame, while in Unity deltaTime follows the real frame length and
			// FixedUpdate may run zero or several times in one frame.
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time_ += Time.deltaTime;
			foreach (var b in Behaviours ()) {
				if (!b._started && b.isActiveAndEnabled) {
					b._started = true;
					Call (b, "Start");
				}
			}
			if (Time.deltaTime > 0) {
				Message ("FixedUpdate");
				Physics.Step (Time.deltaTime);
			}
			Message ("Update");
			foreach (var t in timers.ToArray ()) {
				if (timers.Contains (t) && t.due <= Time.time_ + 1e-4) {
					if (t.repeat > 0)
						t.due += t.repeat;
					else
						timers.Remove (t);
					t.action ();
				}
			}
			foreach (var c in coroutines.ToArray ()) {
				if (coroutines.Contains (c) && c.Ready ())
					Step (c);
			}
			if (pendingLevel.HasValue) {
				var level = pendingLevel.Value;
				pendingLevel = null;
				Load (level);
			}
		}

		internal static void Load (int level)
		{
			Clear ();
			Application.loadedLevel = level;
			loading = true;
			try {
				builders [level] ();
			} finally {
				loading = false;
			}
			foreach (var root in roots.ToArray ())
				root.Awaken ();
		}

		static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return Active ().SelectMany (o => o._components.OfType<MonoBehaviour> ()).Where (b => b._awoken).ToArray ();
		}

		static void Message (string name)
		{
			foreach (var b in Behaviours ()) {
				if (b._started && b.isActiveAndEnabled)
					Call (b, name);
			}
		}

		/// <summary>Sends a message to one script, private methods too; a script's exception is printed.</summary>
		internal static void Call (MonoBehaviour b, string name, object arg = null)
		{
			var key = (b.GetType (), name);
			if (!methods.TryGetValue (key, out var method)) {
				for (var t = b.GetType (); method == null && t != null; t = t.BaseType)
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (m => m.Name == name && m.GetParameters ().Length <= 1);
				methods [key] = method;
			}
			if (method == null)
				return;
			try {
				method.Invoke (b, method.GetParameters ().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Console.WriteLine ("Script error in " + b.GetType ().Name + "." + name + ": " + e.InnerException);
			}
		}

		internal static void Schedule (Component owner, float time, float repeat, Action action)
		{
			timers.Add (new Timer { owner = owner, due = Time.time_ + time, repeat = repeat, action = action });
		}

		internal static void DropCoroutines ()
		{
			coroutines.RemoveAll (c => !c.owner.gameObject.activeInHierarchy);
		}

		/// <summary>Runs a coroutine to its next yield.</summary>
		internal static void Step (Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				Console.WriteLine ("Script error in " + c.owner.GetType ().Name + " coroutine: " + e);
				more = false;
			}
			if (!more) {
				c.done = true;
				coroutines.Remove (c);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			if (c.wait is WaitForSeconds w)
				c.until = Time.time_ + w.seconds;
		}
	}

	internal class Timer
	{
		public Component owner;
		public double due;
		public float repeat;
		public Action action;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;

		internal bool Ready ()
		{
			if (wait is WaitForSeconds)
				return Time.time_ + 1e-4 >= until;
			if (wait is WWW www)
				return www.isDone;
			if (wait is Coroutine nested)
				return nested.done;
			return frame < Engine.frame;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		internal static double time_;
		public static float time { get { return (float)time_; } }
		public static float realtimeSinceStartup;
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		/// <summary>The device's network; the host sets it.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel (int index) { Engine.pendingLevel = index; }

		/// <summary>
		/// Only sets the flag that stops Engine.Run; unlike Unity's Quit, nothing closes.
		/// </summary>
		public static void Quit () { Engine.quit = true; }
	}
}
