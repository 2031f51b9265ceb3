// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Transform, the hierarchy and the local/world placement of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale of an object relative to its parent; enumerates its direct children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		/// <summary>Children in creation/parenting order.</summary>
		internal readonly List<Transform> _children = new List<Transform>();

		internal Transform()
		{
		}

		#region Hierarchy
		/// <summary>
		/// Setting it keeps the world position, rotation and (as far as possible) scale.
		/// </summary>
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform pParent, bool pWorldPositionStays)
		{
			if (pParent == null)
			{
				pParent = null;
			}
			if (ReferenceEquals(pParent, _parent))
			{
				return;
			}
			for (Transform t = pParent; t != null; t = t._parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Can't make " + name + " a child of its own descendant " + pParent.name);
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = pParent;
			if (pParent != null)
			{
				pParent._children.Add(this);
			}
			if (pWorldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				_localScale = pParent == null ? worldScale : Divide(worldScale, pParent.lossyScale);
			}
			StandIn.RefreshActivation(_gameObject);
		}

		/// <summary>
		/// The descendant at the relative path ("Wheels/FL"), inactive ones included, or null.
		/// </summary>
		public Transform Find(string pName)
		{
			Transform current = this;
			foreach (string part in pName.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current._children)
				{
					if (!child._destroyed && child._gameObject._name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// <summary>
		/// The direct children (as they were when the enumeration began).
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(_children).GetEnumerator();
		}
		#endregion

		#region Local placement
		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		/// <summary>Degrees, each in 0..360.</summary>
		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}
		#endregion

		#region World placement
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>Degrees, each in 0..360.</summary>
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// The world scale, as the product of the local scales (rotations ignored).
		/// </summary>
		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 pPosition)
		{
			Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, pPosition);
			return _parent == null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 pPosition)
		{
			Vector3 p = _parent == null ? pPosition : _parent.InverseTransformPoint(pPosition);
			return Divide(Quaternion.Inverse(_localRotation) * (p - _localPosition), _localScale);
		}

		public Vector3 TransformDirection(Vector3 pDirection)
		{
			return rotation * pDirection;
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		static Vector3 Divide(Vector3 pA, Vector3 pB)
		{
			return new Vector3(pB.x == 0f ? 0f : pA.x / pB.x, pB.y == 0f ? 0f : pA.y / pB.y, pB.z == 0f ? 0f : pA.z / pB.z);
		}
		#endregion

		#region Moving
		public void LookAt(Transform pTarget)
		{
			LookAt(pTarget.position, Vector3.up);
		}

		public void LookAt(Vector3 pWorldPosition)
		{
			LookAt(pWorldPosition, Vector3.up);
		}

		/// <summary>
		/// Turns forward toward pWorldPosition, keeping up as close to pWorldUp as it can.
		/// </summary>
		public void LookAt(Vector3 pWorldPosition, Vector3 pWorldUp)
		{
			Vector3 direction = pWorldPosition - position;
			if (direction.x != 0f || direction.y != 0f || direction.z != 0f)
			{
				rotation = Quaternion.LookRotation(direction, pWorldUp);
			}
		}

		public void Rotate(Vector3 pEulerAngles, Space pRelativeTo)
		{
			if (pRelativeTo == Space.Self)
			{
				_localRotation = _localRotation * Quaternion.Euler(pEulerAngles);
			}
			else
			{
				rotation = Quaternion.Euler(pEulerAngles) * rotation;
			}
		}

		public void Translate(Vector3 pTranslation, Space pRelativeTo)
		{
			position += pRelativeTo == Space.World ? pTranslation : TransformDirection(pTranslation);
		}
		#endregion
	}
}
