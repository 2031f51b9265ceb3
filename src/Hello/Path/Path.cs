using System;
using UnityEngine;

namespace Hello.Path
{
	/// <summary>
	/// A polyline through points, measured along its segments. Distances run from 0 at the first
	/// point to length at the last.
	/// </summary>
	[Serializable]
	public class Path
	{
		public Vector3[] points;
		/// <summary>
		/// Arc length: the sum of the segment lengths.
		/// </summary>
		public float length;

		public Path(Vector3[] pPoints) : this(pPoints, Vector3.zero)
		{
		}

		/// <summary>
		/// The points are copied and each one shifted by pOffset.
		/// </summary>
		public Path(Vector3[] pPoints, Vector3 pOffset)
		{
			points = new Vector3[pPoints == null ? 0 : pPoints.Length];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = pPoints[i] + pOffset;
			}

			length = 0f;
			for (int i = 1; i < points.Length; i++)
			{
				length += Vector3.Distance(points[i - 1], points[i]);
			}
		}

		/// <summary>
		/// The point pDistance along the path, clamped to the first and last points; for example,
		/// on a path through (0,0,0), (0,0,10) and (10,0,10), a distance of 15 gives (5,0,10).
		/// </summary>
		public Vector3 GetPosition(float pDistance)
		{
			if (points == null || points.Length == 0)
			{
				return Vector3.zero;
			}

			if (pDistance <= 0f)
			{
				return points[0];
			}

			for (int i = 1; i < points.Length; i++)
			{
				float segment = Vector3.Distance(points[i - 1], points[i]);
				if (pDistance <= segment)
				{
					return Vector3.Lerp(points[i - 1], points[i], pDistance / segment);
				}
				pDistance -= segment;
			}

			return points[points.Length - 1];
		}

		/// <summary>
		/// Draws the points and segments, shifted by pOffset, as editor gizmos and debug lines.
		/// </summary>
		public void DebugDraw(Color pColor, Vector3 pOffset)
		{
			if (points == null)
			{
				return;
			}

			Gizmos.color = pColor;
			for (int i = 0; i < points.Length; i++)
			{
				Gizmos.DrawWireSphere(points[i] + pOffset, 0.25f);
				if (i > 0)
				{
					Debug.DrawRay(points[i - 1] + pOffset, points[i] - points[i - 1], pColor);
				}
			}
		}
	}
}
