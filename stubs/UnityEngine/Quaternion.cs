// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rotation as a unit quaternion (x, y, z, w). Euler angles are in degrees and applied in Unity's order:
	/// z first, then x, then y (all about the fixed world axes), so Euler(x, y, z) = AngleAxis(y, up) * AngleAxis(x, right) * AngleAxis(z, forward).
	/// </summary>
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		#region Construction
		/// <summary>Rotation of pAngle degrees about pAxis (identity for a zero axis).</summary>
		public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
		{
			Vector3 axis = pAxis.normalized;
			if (axis == Vector3.zero) return identity;
			double half = pAngle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float pX, float pY, float pZ)
		{
			return AngleAxis(pY, Vector3.up) * AngleAxis(pX, Vector3.right) * AngleAxis(pZ, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 pEuler) { return Euler(pEuler.x, pEuler.y, pEuler.z); }

		/// <summary>Euler angles in degrees, each in [0, 360).</summary>
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalized(this);
				// Rotation matrix entries needed to undo R = Ry * Rx * Rz.
				float r12 = 2f * (q.y * q.z - q.w * q.x);
				float r02 = 2f * (q.x * q.z + q.w * q.y);
				float r22 = 1f - 2f * (q.x * q.x + q.y * q.y);
				float r10 = 2f * (q.x * q.y + q.w * q.z);
				float r11 = 1f - 2f * (q.x * q.x + q.z * q.z);
				float r00 = 1f - 2f * (q.y * q.y + q.z * q.z);
				float r20 = 2f * (q.x * q.z - q.w * q.y);
				float ex = (float)Math.Asin(Mathf.Clamp(-r12, -1f, 1f));
				float ey, ez;
				if (Math.Abs(r12) < 0.99999f)
				{
					ey = (float)Math.Atan2(r02, r22);
					ez = (float)Math.Atan2(r10, r11);
				}
				else
				{
					// Gimbal lock: only y - sign(x) * z is defined, so z is put to 0.
					ey = (float)Math.Atan2(-r20, r00);
					ez = 0f;
				}
				return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		private static float Wrap360(float pAngle)
		{
			float a = pAngle % 360f;
			if (a < 0f) a += 360f;
			if (a >= 360f) a -= 360f;
			return a;
		}

		/// <summary>Rotation whose forward (z) axis is pForward and whose up is as close to pUpwards as possible.</summary>
		public static Quaternion LookRotation(Vector3 pForward, Vector3 pUpwards)
		{
			Vector3 zAxis = pForward.normalized;
			if (zAxis == Vector3.zero) return identity;
			Vector3 xAxis = Vector3.Cross(pUpwards, zAxis);
			if (xAxis.sqrMagnitude < 1e-12f)
			{
				// Forward is parallel to up: turn the forward axis straight onto the target.
				return FromToRotation(Vector3.forward, zAxis);
			}
			xAxis = xAxis.normalized;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromBasis(xAxis, yAxis, zAxis);
		}

		/// <summary>Quaternion of the rotation matrix whose columns are the given orthonormal axes.</summary>
		private static Quaternion FromBasis(Vector3 pX, Vector3 pY, Vector3 pZ)
		{
			float m00 = pX.x, m01 = pY.x, m02 = pZ.x;
			float m10 = pX.y, m11 = pY.y, m12 = pZ.y;
			float m20 = pX.z, m21 = pY.z, m22 = pZ.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalized(q);
		}

		/// <summary>The shortest rotation turning direction pFrom onto direction pTo.</summary>
		public static Quaternion FromToRotation(Vector3 pFrom, Vector3 pTo)
		{
			Vector3 a = pFrom.normalized, b = pTo.normalized;
			if (a == Vector3.zero || b == Vector3.zero) return identity;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				// Opposite: half a turn about any axis perpendicular to a.
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
		}
		#endregion

		#region Combination
		public static Quaternion Inverse(Quaternion pRotation)
		{
			float n = Dot(pRotation, pRotation);
			if (n < 1e-20f) return pRotation;
			return new Quaternion(-pRotation.x / n, -pRotation.y / n, -pRotation.z / n, pRotation.w / n);
		}

		public static float Dot(Quaternion pA, Quaternion pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w; }

		/// <summary>Angle in degrees between two rotations.</summary>
		public static float Angle(Quaternion pA, Quaternion pB)
		{
			float d = Math.Min(Math.Abs(Dot(Normalized(pA), Normalized(pB))), 1f);
			return d > 0.999999f ? 0f : (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		/// <summary>Spherical interpolation with t clamped to [0, 1], along the shorter arc.</summary>
		public static Quaternion Slerp(Quaternion pA, Quaternion pB, float pT) { return SlerpUnclamped(pA, pB, Mathf.Clamp01(pT)); }
		public static Quaternion SlerpUnclamped(Quaternion pA, Quaternion pB, float pT)
		{
			Quaternion a = Normalized(pA), b = Normalized(pB);
			float d = Dot(a, b);
			if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995f) return LerpRaw(a, b, pT);
			double theta = Math.Acos(Math.Min(d, 1f));
			double sinTheta = Math.Sin(theta);
			float wa = (float)(Math.Sin((1.0 - pT) * theta) / sinTheta);
			float wb = (float)(Math.Sin(pT * theta) / sinTheta);
			return Normalized(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
		}
		private static Quaternion LerpRaw(Quaternion pA, Quaternion pB, float pT)
		{
			return Normalized(new Quaternion(pA.x + (pB.x - pA.x) * pT, pA.y + (pB.y - pA.y) * pT,
				pA.z + (pB.z - pA.z) * pT, pA.w + (pB.w - pA.w) * pT));
		}

		private static Quaternion Normalized(Quaternion pQ)
		{
			float n = (float)Math.Sqrt(Dot(pQ, pQ));
			if (n < 1e-20f) return identity;
			return new Quaternion(pQ.x / n, pQ.y / n, pQ.z / n, pQ.w / n);
		}

		/// <summary>pLhs * pRhs applies pRhs first, then pLhs.</summary>
		public static Quaternion operator *(Quaternion pLhs, Quaternion pRhs)
		{
			return new Quaternion(
				pLhs.w * pRhs.x + pLhs.x * pRhs.w + pLhs.y * pRhs.z - pLhs.z * pRhs.y,
				pLhs.w * pRhs.y + pLhs.y * pRhs.w + pLhs.z * pRhs.x - pLhs.x * pRhs.z,
				pLhs.w * pRhs.z + pLhs.z * pRhs.w + pLhs.x * pRhs.y - pLhs.y * pRhs.x,
				pLhs.w * pRhs.w - pLhs.x * pRhs.x - pLhs.y * pRhs.y - pLhs.z * pRhs.z);
		}

		/// <summary>The point pPoint rotated by pRotation.</summary>
		public static Vector3 operator *(Quaternion pRotation, Vector3 pPoint)
		{
			// v' = v + 2w (q x v) + 2 q x (q x v)
			Vector3 q = new Vector3(pRotation.x, pRotation.y, pRotation.z);
			Vector3 t = 2f * Vector3.Cross(q, pPoint);
			return pPoint + pRotation.w * t + Vector3.Cross(q, t);
		}

		/// <summary>True when both describe (nearly) the same rotation.</summary>
		public static bool operator ==(Quaternion pA, Quaternion pB) { return Dot(pA, pB) > 0.999999f; }
		public static bool operator !=(Quaternion pA, Quaternion pB) { return !(pA == pB); }
		#endregion
	}
}
