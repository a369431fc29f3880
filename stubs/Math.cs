// Stand-in for the Unity engine: vectors, quaternions and the math helpers; the quaternion math is
// System.Numerics'.
using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 back => new Vector3(0, 0, -1);
		/// <summary>
		/// A zero vector gives NaN components here, from System.Numerics, where Unity returns the
		/// zero vector.
		/// </summary>
		public Vector3 normalized => From(Numerics.Vector3.Normalize(N));

		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.N + b.N);
		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.N - b.N);
		public static Vector3 operator *(Vector3 a, float d) => From(a.N * d);

		internal Numerics.Vector3 N => new Numerics.Vector3(x, y, z);
		internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		Quaternion(Numerics.Quaternion q) : this(q.X, q.Y, q.Z, q.W) {
		}

		Numerics.Quaternion N => new Numerics.Quaternion(x, y, z, w);

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Turns z degrees around z, then x around x, then y around y.
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		// Local z turns to forward and local y toward up.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
			new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(Numerics.Matrix4x4.CreateWorld(default, -forward.N, upwards.N)));

		public static Quaternion Inverse(Quaternion q) => new Quaternion(Numerics.Quaternion.Inverse(q.N));

		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Numerics.Vector3.Transform(v.N, q.N));
	}

	public static class Mathf {
		public const float Rad2Deg = 180 / MathF.PI;
		public const float Deg2Rad = MathF.PI / 180;

		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		// Both ends can be drawn.
		public static float Range(float min, float max) => min + (max - min) * random.Next(16777217) / 16777216f;

		// The maximum is never drawn.
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
