// Stand-in for the Unity engine, not the engine itself: the vector, rotation, colour and maths types
// the game's scripts use, with Unity's meaning (left-handed, y up, Euler angles applied z, x, then y).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;

		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);

		public float magnitude => Mathf.Sqrt(x * x + y * y);

		public Vector2 normalized => magnitude > 1E-05f ? this / magnitude : zero;

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public static Vector3 up => new Vector3(0f, 1f, 0f);

		public static Vector3 down => new Vector3(0f, -1f, 0f);

		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public float this[int index]
		{
			// Any index other than 0 or 1 gives z here, and there is no setter, unlike Unity,
			// which throws IndexOutOfRangeException outside 0 to 2 and lets components be set by
			// index.
			get => index == 0 ? x : index == 1 ? y : z;
		}

		public float sqrMagnitude => x * x + y * y + z * z;

		public float magnitude => Mathf.Sqrt(sqrMagnitude);

		public Vector3 normalized => magnitude > 1E-05f ? this / magnitude : zero;

		public void Normalize()
		{
			this = normalized;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator -(Vector3 a) => new Vector3(0f - a.x, 0f - a.y, 0f - a.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static float Angle(Vector3 from, Vector3 to) => Mathf.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f)) * Mathf.Rad2Deg;

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 gap = target - current;
			return gap.magnitude <= maxDistanceDelta ? target : current + gap.normalized * maxDistanceDelta;
		}

		/// <summary>
		/// Turns the direction and interpolates the length, with t clamped to 0..1.
		/// </summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			Vector3 side = b.normalized - a.normalized * Dot(a.normalized, b.normalized);
			if (t >= 1f || a.magnitude < 1E-05f || b.magnitude < 1E-05f || side.magnitude < 1E-05f)
			{
				return Lerp(a, b, t);
			}
			float angle = Angle(a, b) * Mathf.Deg2Rad * t;
			return (a.normalized * Mathf.Cos(angle) + side.normalized * Mathf.Sin(angle)) * Mathf.Lerp(a.magnitude, b.magnitude, t);
		}

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x;

		public float y;

		public float z;

		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 v = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2f);
			return new Quaternion(v.x, v.y, v.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2f));
		}

		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, Vector3.forward);

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static Quaternion LookRotation(Vector3 forward) => Euler(Mathf.Atan2(0f - forward.y, Mathf.Sqrt(forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0f);

		/// <summary>
		/// Read-only here, unlike Unity, where eulerAngles can also be assigned to set the
		/// rotation.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				Vector3 euler;
				if (Mathf.Abs(m12) < 0.9999f)
				{
					euler = new Vector3(Mathf.Asin(0f - m12), Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)), Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)));
				}
				else
				{
					euler = new Vector3(Mathf.Asin(Mathf.Clamp(0f - m12, -1f, 1f)), Mathf.Atan2(0f - 2f * (x * z - w * y), 1f - 2f * (y * y + z * z)), 0f);
				}
				return new Vector3(Mathf.Repeat(euler.x * Mathf.Rad2Deg, 360f), Mathf.Repeat(euler.y * Mathf.Rad2Deg, 360f), Mathf.Repeat(euler.z * Mathf.Rad2Deg, 360f));
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2f;
			return v + t * q.w + Vector3.Cross(axis, t);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public const float Rad2Deg = 180f / PI;

		public const float Deg2Rad = PI / 180f;

		public static float Abs(float f) => Math.Abs(f);

		public static float Sqrt(float f) => (float)Math.Sqrt(f);

		public static float Sin(float f) => (float)Math.Sin(f);

		public static float Cos(float f) => (float)Math.Cos(f);

		public static float Asin(float f) => (float)Math.Asin(f);

		public static float Acos(float f) => (float)Math.Acos(f);

		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static float Clamp01(float value) => Clamp(value, 0f, 1f);

		/// <summary>
		/// Clamped to the ends, landing exactly on b at t = 1.
		/// </summary>
		public static float Lerp(float a, float b, float t) => a * (1f - Clamp01(t)) + b * Clamp01(t);

		/// <summary>
		/// The result is not clamped here, unlike Unity, which clamps it to 0..length.
		/// </summary>
		public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360f);
			return a + (delta > 180f ? delta - 360f : delta) * Clamp01(t);
		}

		/// <summary>
		/// A critically damped spring toward the target over about smoothTime seconds, stepped by
		/// Time.deltaTime; it never overshoots.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float omega = 2f / Math.Max(0.0001f, smoothTime);
			float step = omega * Time.deltaTime;
			float decay = 1f / (1f + step + 0.48f * step * step + 0.235f * step * step * step);
			float offset = current - target;
			float pull = (currentVelocity + omega * offset) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * pull) * decay;
			float result = target + (offset + pull) * decay;
			if (target - current > 0f == result > target)
			{
				currentVelocity = 0f;
				return target;
			}
			return result;
		}
	}

	public struct Color
	{
		public float r;

		public float g;

		public float b;

		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f);

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Color32
	{
		public byte r;

		public byte g;

		public byte b;

		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

		public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));

		private static byte Byte(float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
	}

	public struct Bounds
	{
		public Vector3 center;

		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public override string ToString() => $"Center: {center}, Extents: {size / 2f}";
	}
}
