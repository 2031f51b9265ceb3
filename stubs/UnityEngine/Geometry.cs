// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>A half-line from origin along a unit direction.</summary>
	public struct Ray
	{
		private Vector3 _origin;
		private Vector3 _direction;

		/// <summary>The direction is normalized.</summary>
		public Ray(Vector3 pOrigin, Vector3 pDirection)
		{
			_origin = pOrigin;
			_direction = pDirection.normalized;
		}

		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
	}

	/// <summary>A plane: Dot(normal, p) + distance == 0 for points p on it; the normal side is positive.</summary>
	public struct Plane
	{
		private Vector3 _normal;
		private float _distance;

		public Plane(Vector3 pInNormal, Vector3 pInPoint)
		{
			_normal = pInNormal.normalized;
			_distance = -Vector3.Dot(_normal, pInPoint);
		}

		public Vector3 normal { get { return _normal; } set { _normal = value; } }

		/// <summary>Signed distance: positive on the normal's side.</summary>
		public float GetDistanceToPoint(Vector3 pPoint) { return Vector3.Dot(_normal, pPoint) + _distance; }
		/// <summary>True when the point is on the normal's side.</summary>
		public bool GetSide(Vector3 pPoint) { return GetDistanceToPoint(pPoint) > 0f; }

		/// <summary>
		/// Distance along the ray to the plane in pEnter. False when the ray is parallel (pEnter 0) or the plane is
		/// behind the origin (pEnter negative).
		/// </summary>
		public bool Raycast(Ray pRay, out float pEnter)
		{
			float along = Vector3.Dot(pRay.direction, _normal);
			float toPlane = -Vector3.Dot(pRay.origin, _normal) - _distance;
			if (Mathf.Approximately(along, 0f))
			{
				pEnter = 0f;
				return false;
			}
			pEnter = toPlane / along;
			return pEnter > 0f;
		}
	}

	/// <summary>What a Physics.Raycast or SphereCast hit.</summary>
	public struct RaycastHit
	{
		internal Vector3 _point;
		internal Vector3 _normal;
		internal float _distance;

		public Vector3 point { get { return _point; } set { _point = value; } }
		public Vector3 normal { get { return _normal; } set { _normal = value; } }
		public float distance { get { return _distance; } set { _distance = value; } }
	}

	/// <summary>A bit mask of layers (bit n = layer n).</summary>
	[Serializable]
	public struct LayerMask
	{
		[SerializeField]
		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask pMask) { return pMask.m_Mask; }
		public static implicit operator LayerMask(int pIntVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = pIntVal;
			return mask;
		}
	}

	/// <summary>One contact of a Collision.</summary>
	public struct ContactPoint
	{
		internal Vector3 _point;

		public Vector3 point { get { return _point; } }
	}
}
