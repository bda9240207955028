// Stand-in for Unity's built-in components: navigation, physics (sphere colliders, rigidbodies and
// their trigger and collision messages), Animator with animation events, Animation, audio,
// particles, renderers and cameras. Nothing is drawn or heard; each keeps the state the game reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Walks its object in a straight line to the destination at speed units per scaled second.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		internal Vector3 destination;
		internal bool stopped;
		public bool hasPath { get; private set; }

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			hasPath = true;
			stopped = false;
			return true;
		}

		public void Stop () { stopped = true; }
		public void ResetPath () { hasPath = false; }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		public void MovePosition (Vector3 position) { transform.position = position; }

		/// <summary>Pushes the body away from the point for one 0.02 s step of a unit mass, weaker with distance.</summary>
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			var away = transform.position - explosionPosition;
			var distance = away.magnitude;
			if (distance >= explosionRadius || distance == 0)
				return;
			velocity = velocity + away * (explosionForce * 0.02f * (1 - distance / explosionRadius) / distance);
		}
	}

	/// <summary>A sphere of radius around its object's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public float radius = 0.5f;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody> (); } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)> ();

		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			return Colliders ().Where (c => Vector3.Distance (c.transform.position, position) < radius + c.radius).ToArray ();
		}

		static Collider[] Colliders ()
		{
			return Object.FindObjectsOfType<Collider> ().Where (c => c.enabled).ToArray ();
		}

		/// <summary>Moves agents and bodies, then sends the messages of pairs that start or stop touching.</summary>
		internal static void Step (float dt)
		{
			foreach (var agent in Object.FindObjectsOfType<NavMeshAgent> ()) {
				if (agent.enabled && agent.hasPath && !agent.stopped)
					agent.transform.position = Vector3.MoveTowards (agent.transform.position, agent.destination, agent.speed * dt);
			}
			foreach (var body in Object.FindObjectsOfType<Rigidbody> ()) {
				var v = body.velocity * dt;
				var c = body.constraints;
				body.transform.position += new Vector3 (c.HasFlag (RigidbodyConstraints.FreezePositionX) ? 0 : v.x, c.HasFlag (RigidbodyConstraints.FreezePositionY) ? 0 : v.y, c.HasFlag (RigidbodyConstraints.FreezePositionZ) ? 0 : v.z);
			}
			var colliders = Colliders ();
			var present = new HashSet<Collider> (colliders);
			var bodies = colliders.Select (c => c.attachedRigidbody).ToArray ();
			var touching = new HashSet<(Collider, Collider)> ();
			for (var i = 0; i < colliders.Length; i++) {
				for (var j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders [i], b = colliders [j];
					// Two static colliders, or two on the same body, never touch.
					if (bodies [i] == bodies [j])
						continue;
					if (Vector3.Distance (a.transform.position, b.transform.position) >= a.radius + b.radius)
						continue;
					touching.Add ((a, b));
					if (_touching.Contains ((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger) {
						Send (a, "OnTriggerEnter", b);
						Send (b, "OnTriggerEnter", a);
					} else {
						var point = (a.transform.position + b.transform.position) * 0.5f;
						Send (a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point } } });
						Send (b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point } } });
					}
				}
			}
			foreach (var (a, b) in _touching) {
				if (!touching.Contains ((a, b)) && (a.isTrigger || b.isTrigger) && present.Contains (a) && present.Contains (b)) {
					Send (a, "OnTriggerExit", b);
					Send (b, "OnTriggerExit", a);
				}
			}
			_touching = touching;
		}

		static void Send (Collider c, string message, object arg)
		{
			var body = c.attachedRigidbody;
			if (c.gameObject.activeInHierarchy)
				c.gameObject.SendMessage (message, arg);
			if (body != null && body.gameObject != c.gameObject && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage (message, arg);
		}
	}

	/// <summary>
	/// Integer parameters. Setting "Status" to a new value schedules the animation events that the
	/// host gave for that value, on scaled time, and drops the pending ones of the old value.
	/// </summary>
	public class Animator : Behaviour
	{
		Dictionary<string, int> _ints = new Dictionary<string, int> ();
		readonly Dictionary<int, List<(float, string)>> _events = new Dictionary<int, List<(float, string)>> ();
		int _generation;

		public void AddEvent (int status, float time, string functionName)
		{
			if (!_events.ContainsKey (status))
				_events [status] = new List<(float, string)> ();
			_events [status].Add ((time, functionName));
		}

		public int GetInteger (string name) { return _ints.TryGetValue (name, out var v) ? v : 0; }

		public void SetInteger (string name, int value)
		{
			if (GetInteger (name) == value)
				return;
			_ints [name] = value;
			var generation = ++_generation;
			if (name == "Status" && _events.TryGetValue (value, out var events)) {
				foreach (var (time, function) in events) {
					Engine.Schedule (this, time, 0, () => {
						if (generation == _generation && isActiveAndEnabled)
							gameObject.SendMessage (function);
					});
				}
			}
		}

		internal override object MemberwiseCopy ()
		{
			var copy = (Animator)MemberwiseClone ();
			copy._ints = new Dictionary<string, int> (_ints);
			return copy;
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Plays nothing; time grows on real time while playing, stays on Pause and is 0 after Stop.</summary>
	public class AudioSource : Behaviour
	{
		float _time, _since = -1;
		public bool isPlaying { get { return _since >= 0; } }
		public float time { get { return _time + (isPlaying ? Time.realtimeSinceStartup - _since : 0); } }

		public void Play () { if (!isPlaying) _since = Time.realtimeSinceStartup; }
		public void Pause () { _time = time; _since = -1; }
		public void Stop () { _time = 0; _since = -1; }
		/// <summary>A one-shot sound leaves the source's own playback alone; nothing is heard here.</summary>
		public void PlayOneShot (AudioClip clip) { }
	}

	/// <summary>Counts the particles emitted and the seconds simulated.</summary>
	public class ParticleSystem : Component
	{
		public int particleCount;
		public float time;

		public void Emit (int count) { particleCount += count; }

		public void Simulate (float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.tag == "MainCamera"); } }

		/// <summary>Nothing is projected here: a screen point is the world point.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 position) { return position; }
	}
}
