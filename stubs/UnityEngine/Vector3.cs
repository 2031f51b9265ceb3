// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 3D vector with Unity's value semantics: == is approximate, zero normalizes to zero.</summary>
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		/// <summary>Below this length a vector counts as zero when normalizing.</summary>
		public const float kEpsilon = 1e-5f;

		public float x;
		public float y;
		public float z;

		public Vector3(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }

		#region Constants
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		#endregion

		public float this[int pIndex]
		{
			get
			{
				switch (pIndex)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new IndexOutOfRangeException("A Vector3 has elements 0 to 2 only");
				}
			}
			set
			{
				switch (pIndex)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("A Vector3 has elements 0 to 2 only");
				}
			}
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return Normalize(this); } }

		/// <summary>The unit vector in pV's direction, or zero when pV is (nearly) zero.</summary>
		public static Vector3 Normalize(Vector3 pV)
		{
			float m = pV.magnitude;
			if (m > kEpsilon) return pV / m;
			return zero;
		}

		public static float Dot(Vector3 pA, Vector3 pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z; }
		public static Vector3 Cross(Vector3 pA, Vector3 pB)
		{
			return new Vector3(pA.y * pB.z - pA.z * pB.y, pA.z * pB.x - pA.x * pB.z, pA.x * pB.y - pA.y * pB.x);
		}
		public static float Distance(Vector3 pA, Vector3 pB) { return (pA - pB).magnitude; }
		public static Vector3 Scale(Vector3 pA, Vector3 pB) { return new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z); }

		/// <summary>Linear interpolation with t clamped to [0, 1].</summary>
		public static Vector3 Lerp(Vector3 pA, Vector3 pB, float pT) { return LerpUnclamped(pA, pB, Mathf.Clamp01(pT)); }
		public static Vector3 LerpUnclamped(Vector3 pA, Vector3 pB, float pT)
		{
			return new Vector3(pA.x + (pB.x - pA.x) * pT, pA.y + (pB.y - pA.y) * pT, pA.z + (pB.z - pA.z) * pT);
		}
		/// <summary>pInDirection mirrored on the plane with normal pInNormal.</summary>
		public static Vector3 Reflect(Vector3 pInDirection, Vector3 pInNormal)
		{
			return pInDirection - 2f * Dot(pInNormal, pInDirection) * pInNormal;
		}
		/// <summary>Unsigned angle in degrees between two vectors (0 when either is zero).</summary>
		public static float Angle(Vector3 pFrom, Vector3 pTo)
		{
			float d = Mathf.Clamp(Dot(pFrom.normalized, pTo.normalized), -1f, 1f);
			return (float)Math.Acos(d) * Mathf.Rad2Deg;
		}

		#region Operators
		public static Vector3 operator +(Vector3 pA, Vector3 pB) { return new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z); }
		public static Vector3 operator -(Vector3 pA, Vector3 pB) { return new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z); }
		public static Vector3 operator -(Vector3 pA) { return new Vector3(-pA.x, -pA.y, -pA.z); }
		public static Vector3 operator *(Vector3 pA, float pD) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator *(float pD, Vector3 pA) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator /(Vector3 pA, float pD) { return new Vector3(pA.x / pD, pA.y / pD, pA.z / pD); }
		/// <summary>Approximate: true when the vectors are closer than 1e-5.</summary>
		public static bool operator ==(Vector3 pA, Vector3 pB) { return (pA - pB).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 pA, Vector3 pB) { return !(pA == pB); }
		#endregion

		public bool Equals(Vector3 pOther) { return x.Equals(pOther.x) && y.Equals(pOther.y) && z.Equals(pOther.z); }
		public override bool Equals(object pOther) { return pOther is Vector3 && Equals((Vector3)pOther); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
