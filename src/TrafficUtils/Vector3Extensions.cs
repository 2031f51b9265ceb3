using UnityEngine;

namespace TrafficUtils
{
	public static class Vector3Extensions
	{
		/// <summary>
		/// A copy of the vector with y replaced.
		/// </summary>
		public static Vector3 SetY(this Vector3 pVector, float pY)
		{
			pVector.y = pY;
			return pVector;
		}
	}
}
