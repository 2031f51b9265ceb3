// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 4x4 matrix, mRC = row R, column C, multiplying column vectors (M * v). Kept in plain fields so the struct
	/// copies by value. The single index is column-major (index = row + column * 4), as in Unity.
	/// </summary>
	[Serializable]
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public float this[int pRow, int pColumn]
		{
			get { return this[pRow + pColumn * 4]; }
			set { this[pRow + pColumn * 4] = value; }
		}

		public float this[int pIndex]
		{
			get
			{
				switch (pIndex)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
					default: throw new IndexOutOfRangeException("A 4x4 matrix has elements 0 to 15 only");
				}
			}
			set
			{
				switch (pIndex)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("A 4x4 matrix has elements 0 to 15 only");
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }
		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		#region Builders
		/// <summary>Translation, then rotation, then scale: M * p = pPos + pRot * Scale(pScale, p).</summary>
		public static Matrix4x4 TRS(Vector3 pPos, Quaternion pRot, Vector3 pScale)
		{
			Vector3 ax = pRot * new Vector3(pScale.x, 0f, 0f);
			Vector3 ay = pRot * new Vector3(0f, pScale.y, 0f);
			Vector3 az = pRot * new Vector3(0f, 0f, pScale.z);
			Matrix4x4 m = identity;
			m.m00 = ax.x; m.m10 = ax.y; m.m20 = ax.z;
			m.m01 = ay.x; m.m11 = ay.y; m.m21 = ay.z;
			m.m02 = az.x; m.m12 = az.y; m.m22 = az.z;
			m.m03 = pPos.x; m.m13 = pPos.y; m.m23 = pPos.z;
			return m;
		}

		public static Matrix4x4 Scale(Vector3 pScale)
		{
			Matrix4x4 m = identity;
			m.m00 = pScale.x; m.m11 = pScale.y; m.m22 = pScale.z;
			return m;
		}

		/// <summary>OpenGL-style perspective projection (camera looks down -z, depth maps to [-1, 1]).</summary>
		public static Matrix4x4 Perspective(float pFov, float pAspect, float pZNear, float pZFar)
		{
			float f = 1f / (float)Math.Tan(pFov * Mathf.Deg2Rad * 0.5f);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = f / pAspect;
			m.m11 = f;
			m.m22 = (pZFar + pZNear) / (pZNear - pZFar);
			m.m23 = 2f * pZFar * pZNear / (pZNear - pZFar);
			m.m32 = -1f;
			return m;
		}

		/// <summary>OpenGL-style orthographic projection.</summary>
		public static Matrix4x4 Ortho(float pLeft, float pRight, float pBottom, float pTop, float pZNear, float pZFar)
		{
			Matrix4x4 m = identity;
			m.m00 = 2f / (pRight - pLeft);
			m.m11 = 2f / (pTop - pBottom);
			m.m22 = -2f / (pZFar - pZNear);
			m.m03 = -(pRight + pLeft) / (pRight - pLeft);
			m.m13 = -(pTop + pBottom) / (pTop - pBottom);
			m.m23 = -(pZFar + pZNear) / (pZFar - pZNear);
			return m;
		}
		#endregion

		#region Algebra
		/// <summary>The inverse, or the zero matrix when this one is singular.</summary>
		public Matrix4x4 inverse { get { float det; return Invert(this, out det); } }

		/// <summary>Gauss-Jordan elimination with partial pivoting, in doubles.</summary>
		private static Matrix4x4 Invert(Matrix4x4 pM, out float pDeterminant)
		{
			double[,] a = new double[4, 8];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++) a[r, c] = pM[r, c];
				a[r, 4 + r] = 1.0;
			}
			double det = 1.0;
			for (int col = 0; col < 4; col++)
			{
				int pivot = col;
				for (int r = col + 1; r < 4; r++)
					if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
				if (Math.Abs(a[pivot, col]) < 1e-30)
				{
					pDeterminant = 0f;
					return zero;
				}
				if (pivot != col)
				{
					for (int c = 0; c < 8; c++) { double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t; }
					det = -det;
				}
				double p = a[col, col];
				det *= p;
				for (int c = 0; c < 8; c++) a[col, c] /= p;
				for (int r = 0; r < 4; r++)
				{
					if (r == col || a[r, col] == 0.0) continue;
					double f = a[r, col];
					for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
				}
			}
			Matrix4x4 result = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					result[r, c] = (float)a[r, 4 + c];
			pDeterminant = (float)det;
			return result;
		}

		public static Matrix4x4 operator *(Matrix4x4 pLhs, Matrix4x4 pRhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					m[r, c] = pLhs[r, 0] * pRhs[0, c] + pLhs[r, 1] * pRhs[1, c] + pLhs[r, 2] * pRhs[2, c] + pLhs[r, 3] * pRhs[3, c];
			return m;
		}

		/// <summary>Transforms a point, dividing by w (for projections).</summary>
		public Vector3 MultiplyPoint(Vector3 pPoint)
		{
			float px = m00 * pPoint.x + m01 * pPoint.y + m02 * pPoint.z + m03;
			float py = m10 * pPoint.x + m11 * pPoint.y + m12 * pPoint.z + m13;
			float pz = m20 * pPoint.x + m21 * pPoint.y + m22 * pPoint.z + m23;
			float pw = m30 * pPoint.x + m31 * pPoint.y + m32 * pPoint.z + m33;
			// In this stub, a w of zero returns the point without the divide; Unity divides by w
			// anyway, which gives infinite or NaN components.
			if (pw == 0f) return new Vector3(px, py, pz);
			return new Vector3(px / pw, py / pw, pz / pw);
		}
		/// <summary>Transforms a point by the affine part only (no projection).</summary>
		public Vector3 MultiplyPoint3x4(Vector3 pPoint)
		{
			return new Vector3(
				m00 * pPoint.x + m01 * pPoint.y + m02 * pPoint.z + m03,
				m10 * pPoint.x + m11 * pPoint.y + m12 * pPoint.z + m13,
				m20 * pPoint.x + m21 * pPoint.y + m22 * pPoint.z + m23);
		}
		#endregion
	}
}
