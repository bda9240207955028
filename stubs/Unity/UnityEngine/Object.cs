// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): scene objects, prefabs, Instantiate and the look-ups the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Scene objects register with Engine as they are made. Instantiate clones a hierarchy
	/// memberwise, then points each copied field that held an object of the source at its clone
	/// before waking the copy.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			// Only a GameObject can be cloned here; Unity also takes a component and returns the
			// clone's matching component.
			var copy = Copy ((GameObject)original, null, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<Component> ()) {
				for (var type = c.GetType (); type != typeof(Component); type = type.BaseType) {
					foreach (var f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out var mapped))
							f.SetValue (c, mapped);
					}
				}
			}
			copy.Awaken ();
			return copy;
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (source.name) { tag = source.tag, _active = source._active };
			map [source] = copy;
			map [source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			foreach (var c in source._components.Skip (1)) {
				// A shallow copy: private fields are copied and clones share lists and arrays,
				// where Unity copies only serialized fields and gives each clone its own.
				var clone = (Component)c.MemberwiseCopy ();
				clone.gameObject = copy;
				copy._components.Add (clone);
				map [c] = clone;
			}
			foreach (var child in source.transform._children)
				Copy (child.gameObject, copy.transform, map);
			return copy;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.Active ().SelectMany (g => g._components).FirstOrDefault (type.IsInstanceOfType);
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.Active ().SelectMany (g => g._components.OfType<T> ()).ToArray ();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool _active = true;
		internal readonly List<Component> _components = new List<Component> ();
		public Transform transform { get; private set; }
		public override string name { get; set; }

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			_components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			// No OnEnable or OnDisable is sent, unlike Unity.
			_active = value;
			if (value)
				Awaken ();
			else
				Engine.DropCoroutines ();
		}

		internal void Awaken ()
		{
			if (!activeInHierarchy || !Engine.objects.Contains (this) || Engine.loading)
				return;
			foreach (var b in _components.OfType<MonoBehaviour> ().ToArray ()) {
				if (!b._awoken) {
					b._awoken = true;
					Engine.Call (b, "Awake");
				}
			}
			foreach (var child in transform._children.ToArray ())
				child.gameObject.Awaken ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			_components.Add (c);
			Awaken ();
			return c;
		}

		public T GetComponent<T> () { return _components.OfType<T> ().FirstOrDefault (); }
		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> ().FirstOrDefault (); }
		public T GetComponentInParent<T> ()
		{
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			// Inactive children are searched too, while Unity's default skips them.
			return _components.OfType<T> ().Concat (transform._children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (var b in _components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Call (b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal virtual object MemberwiseCopy () { return MemberwiseClone (); }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		internal override object MemberwiseCopy ()
		{
			var copy = (MonoBehaviour)MemberwiseClone ();
			copy._awoken = copy._started = false;
			return copy;
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add (coroutine);
			Engine.Step (coroutine);
			return coroutine;
		}

		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, 0); }

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.Schedule (this, time, repeatRate, () => Engine.Call (this, methodName));
		}

		public void CancelInvoke () { Engine.timers.RemoveAll (t => t.owner == this); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform> ();

		public Transform parent {
			get { return _parent; }
			set {
				var p = position;
				_parent?._children.Remove (this);
				_parent = value;
				_parent?._children.Add (this);
				position = p;
			}
		}

		public Vector3 position {
			// Parent rotation and scale are ignored, unlike Unity.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public int childCount { get { return _children.Count; } }
		public Transform GetChild (int index) { return _children [index]; }

		public void LookAt (Vector3 target)
		{
			var d = target - position;
			if (d.x != 0 || d.z != 0)
				rotation = Quaternion.Euler (0, (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}
}
