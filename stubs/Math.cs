// Plain stand-in for the Unity engine, not Unity's code: the value types and maths helpers that
// the game's scripts call.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0f) {
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		/// <summary>
		/// Unit length; a zero vector stays zero.
		/// </summary>
		public Vector3 normalized {
			get {
				float length = magnitude;
				return length > 1e-5f ? this * (1f / length) : new Vector3(0f, 0f, 0f);
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp(t, 0f, 1f);
		}

		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString() {
			return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")";
		}
	}

	/// <summary>
	/// Nothing rotates here: only the identity is used.
	/// </summary>
	public struct Quaternion {
		public static Quaternion identity {
			get { return new Quaternion(); }
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static int Abs(int value) {
			return Math.Abs(value);
		}

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : (value > max ? max : value);
		}

		/// <summary>
		/// Rounds as Math.Round does: halves to the even number.
		/// </summary>
		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}
	}

	public static class Random {
		private static readonly System.Random _random = new System.Random();

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range(int min, int max) {
			return max <= min ? min : _random.Next(min, max);
		}

		/// <summary>
		/// Both ends are included.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (max - min) * (float)(_random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
		}
	}
}
