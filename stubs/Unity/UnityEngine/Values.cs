// Stand-in for Unity's value types and small static helpers: Vector2, Vector3, Quaternion, Color,
// Random, Debug, Input, KeyCode and HideInInspector.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plain value types and helpers; Random draws from one shared System.Random that Engine.Reset
	/// reseeds.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 ClampMagnitude (Vector3 v, float maxLength)
		{
			var m = v.magnitude;
			return m > maxLength ? v * (maxLength / m) : v;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			var m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
		}

		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

		/// <summary>A turn about the y axis only, which is all the game's LookAt needs.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			var half = y * Math.PI / 360;
			return new Quaternion { y = (float)Math.Sin (half), w = (float)Math.Cos (half) };
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color red { get { return new Color (1, 0, 0); } }
		/// <summary>
		/// Exact comparison of the four channels, where Unity's Color equality allows a small
		/// tolerance.
		/// </summary>
		public static bool operator == (Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object o) { return o is Color c && c == this; }
		public override int GetHashCode () { return (r, g, b, a).GetHashCode (); }
	}

	public static class Random
	{
		internal static System.Random state = new System.Random ();
		/// <summary>max is exclusive.</summary>
		public static int Range (int min, int max) { return max <= min ? min : state.Next (min, max); }
		/// <summary>max is inclusive.</summary>
		public static float Range (float min, float max) { return min + (float)state.NextDouble () * (max - min); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		/// <summary>
		/// Keys come only from Engine.heldKeys, which the host fills, not from a device.
		/// </summary>
		public static bool GetKey (KeyCode key) { return Engine.heldKeys.Contains (key); }
	}

	public class HideInInspector : Attribute
	{
	}
}
