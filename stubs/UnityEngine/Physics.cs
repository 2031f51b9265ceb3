// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>How Rigidbody.AddForce-style calls treat their vector.</summary>
	public enum ForceMode
	{
		/// <summary>Continuous force: velocity += F / mass * dt.</summary>
		Force = 0,
		/// <summary>Continuous acceleration: velocity += F * dt (mass ignored).</summary>
		Acceleration = 5,
		/// <summary>Instant impulse: velocity += F / mass.</summary>
		Impulse = 1,
		/// <summary>Instant velocity change: velocity += F (mass ignored).</summary>
		VelocityChange = 2,
	}

	/// <summary>
	/// Plain physics: no gravity, no ground and no collision response. Each fixed step moves the non-kinematic
	/// rigidbodies by their velocities, then reports BoxColliders that started or stopped overlapping
	/// (OnTriggerEnter/OnTriggerExit, OnCollisionEnter). Raycast and SphereCast test BoxColliders.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		#region Contacts
		/// <summary>Two colliders, in either order.</summary>
		private struct ColliderPair : IEquatable<ColliderPair>
		{
			public Collider a;
			public Collider b;
			public bool Equals(ColliderPair pOther)
			{
				return (ReferenceEquals(a, pOther.a) && ReferenceEquals(b, pOther.b))
					|| (ReferenceEquals(a, pOther.b) && ReferenceEquals(b, pOther.a));
			}
			public override bool Equals(object pOther) { return pOther is ColliderPair && Equals((ColliderPair)pOther); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		/// <summary>What is remembered about a touching pair, so it can be told apart when it ends.</summary>
		private class Contact
		{
			public bool isTrigger;
			public GameObject[] receiversA;
			public GameObject[] receiversB;
			public Collision collisionForA;
			public Collision collisionForB;
		}

		private static Dictionary<ColliderPair, Contact> _contacts = new Dictionary<ColliderPair, Contact>();

		/// <summary>Forgets every touching pair (called by StandIn.Reset).</summary>
		internal static void Reset()
		{
			_contacts.Clear();
		}

		/// <summary>
		/// One physics step (called by the frame loop after each FixedUpdate round): integrates every non-kinematic
		/// Rigidbody of an active object, then sends enter/exit messages for BoxCollider pairs whose overlap changed.
		/// </summary>
		internal static void Simulate(float pDeltaTime)
		{
			foreach (Object found in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = found as Rigidbody;
				if (body != null) body.Step(pDeltaTime);
			}
			UpdateContacts();
		}

		private static void UpdateContacts()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Obb> shapes = new List<Obb>();
			foreach (Object found in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				BoxCollider box = found as BoxCollider;
				if (box == null || !box.enabled) continue;
				boxes.Add(box);
				Rigidbody body = box.attachedRigidbody;
				bodies.Add(body == null ? null : body);
				shapes.Add(box.GetObb());
			}

			Dictionary<ColliderPair, Contact> current = new Dictionary<ColliderPair, Contact>();
			List<Contact> entered = new List<Contact>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((object)ra == null && (object)rb == null) continue;
					if (ReferenceEquals(ra, rb)) continue;
					bool trigger = boxes[i].isTrigger || boxes[j].isTrigger;
					// Solid contacts need something that moves by physics.
					if (!trigger && !(((object)ra != null && !ra.isKinematic) || ((object)rb != null && !rb.isKinematic))) continue;
					Vector3 axis;
					if (!Obb.Overlap(shapes[i], shapes[j], out axis)) continue;

					ColliderPair pair = new ColliderPair { a = boxes[i], b = boxes[j] };
					Contact contact;
					if (!_contacts.TryGetValue(pair, out contact))
					{
						contact = MakeContact(boxes[i], ra, shapes[i], boxes[j], rb, shapes[j], trigger);
						entered.Add(contact);
					}
					current[pair] = contact;
				}
			}

			List<Contact> exited = new List<Contact>();
			foreach (KeyValuePair<ColliderPair, Contact> old in _contacts)
			{
				if (!current.ContainsKey(old.Key)) exited.Add(old.Value);
			}
			_contacts = current;

			foreach (Contact c in exited)
			{
				// The game listens for the end of a trigger contact only.
				if (c.isTrigger)
				{
					Send(c.receiversA, "OnTriggerExit", c.collisionForA.collider);
					Send(c.receiversB, "OnTriggerExit", c.collisionForB.collider);
				}
			}
			foreach (Contact c in entered)
			{
				if (c.isTrigger)
				{
					Send(c.receiversA, "OnTriggerEnter", c.collisionForA.collider);
					Send(c.receiversB, "OnTriggerEnter", c.collisionForB.collider);
				}
				else
				{
					Send(c.receiversA, "OnCollisionEnter", c.collisionForA);
					Send(c.receiversB, "OnCollisionEnter", c.collisionForB);
				}
			}
		}

		private static Contact MakeContact(Collider pA, Rigidbody pBodyA, Obb pShapeA, Collider pB, Rigidbody pBodyB, Obb pShapeB, bool pTrigger)
		{
			// One contact point halfway between the two boxes' points nearest each other's centre.
			Vector3 point = (pShapeA.ClosestPoint(pShapeB.center) + pShapeB.ClosestPoint(pShapeA.center)) * 0.5f;
			Vector3 velocityA = (object)pBodyA != null ? pBodyA.GetPointVelocity(point) : Vector3.zero;
			Vector3 velocityB = (object)pBodyB != null ? pBodyB.GetPointVelocity(point) : Vector3.zero;

			Contact contact = new Contact();
			contact.isTrigger = pTrigger;
			contact.receiversA = Receivers(pA, pBodyA);
			contact.receiversB = Receivers(pB, pBodyB);
			contact.collisionForA = new Collision(pB, pBodyB, velocityA - velocityB,
				new ContactPoint { _point = point });
			contact.collisionForB = new Collision(pA, pBodyA, velocityB - velocityA,
				new ContactPoint { _point = point });
			return contact;
		}

		/// <summary>The collider's own object and, when different, the object of the Rigidbody it belongs to.</summary>
		private static GameObject[] Receivers(Collider pCollider, Rigidbody pBody)
		{
			GameObject own = pCollider.gameObject;
			if ((object)pBody == null || ReferenceEquals(pBody.gameObject, own)) return new GameObject[] { own };
			return new GameObject[] { own, pBody.gameObject };
		}

		private static void Send(GameObject[] pReceivers, string pMessage, object pArgument)
		{
			foreach (GameObject receiver in pReceivers)
			{
				if (receiver != null) receiver.SendMessage(pMessage, pArgument, SendMessageOptions.DontRequireReceiver);
			}
		}
		#endregion

		#region Queries
		/// <summary>The nearest enabled BoxCollider of an active object (triggers included) that the ray enters.</summary>
		public static bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pDistance = Mathf.Infinity, int pLayerMask = DefaultRaycastLayers)
		{
			return Cast(pRay.origin, pRay.direction, 0f, pDistance, pLayerMask, out pHitInfo);
		}

		/// <summary>
		/// Sweeps a sphere along the ray; boxes are grown by the radius (so corners are square). Colliders the sphere
		/// already overlaps at its start are not reported. distance is how far the centre travelled.
		/// </summary>
		public static bool SphereCast(Vector3 pOrigin, float pRadius, Vector3 pDirection, out RaycastHit pHitInfo, float pDistance = Mathf.Infinity, int pLayerMask = DefaultRaycastLayers)
		{
			return Cast(pOrigin, pDirection, pRadius, pDistance, pLayerMask, out pHitInfo);
		}

		private static bool Cast(Vector3 pOrigin, Vector3 pDirection, float pRadius, float pDistance, int pLayerMask, out RaycastHit pHit)
		{
			pHit = new RaycastHit();
			Vector3 direction = pDirection.normalized;
			if (direction == Vector3.zero) return false;
			bool any = false;
			float best = pDistance;
			foreach (Object found in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				BoxCollider box = found as BoxCollider;
				if (box == null || !box.enabled) continue;
				if ((pLayerMask & (1 << box.gameObject.layer)) == 0) continue;
				float t;
				Vector3 normal;
				if (!box.GetObb().Cast(pOrigin, direction, pRadius, out t, out normal)) continue;
				if (t > best || (any && t == best)) continue;
				best = t;
				any = true;
				pHit._distance = t;
				pHit._normal = normal;
				pHit._point = pOrigin + direction * t - normal * pRadius;
			}
			return any;
		}
		#endregion
	}

	/// <summary>A world-oriented box: centre, three unit axes and the half size along each.</summary>
	internal struct Obb
	{
		public Vector3 center;
		public Vector3 axisX, axisY, axisZ;
		public Vector3 half;

		public Vector3 Axis(int pIndex) { return pIndex == 0 ? axisX : (pIndex == 1 ? axisY : axisZ); }

		public Vector3 ClosestPoint(Vector3 pPoint)
		{
			Vector3 d = pPoint - center;
			Vector3 result = center;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = Axis(i);
				result += axis * Mathf.Clamp(Vector3.Dot(d, axis), -half[i], half[i]);
			}
			return result;
		}

		private float Radius(Vector3 pAxis)
		{
			return Math.Abs(Vector3.Dot(axisX, pAxis)) * half.x + Math.Abs(Vector3.Dot(axisY, pAxis)) * half.y + Math.Abs(Vector3.Dot(axisZ, pAxis)) * half.z;
		}

		/// <summary>Separating-axis test; pAxis is the axis of least penetration when they overlap (touching is not overlapping).</summary>
		public static bool Overlap(Obb pA, Obb pB, out Vector3 pAxis)
		{
			pAxis = Vector3.up;
			float least = float.MaxValue;
			Vector3 between = pB.center - pA.center;
			for (int k = 0; k < 15; k++)
			{
				Vector3 axis;
				if (k < 3) axis = pA.Axis(k);
				else if (k < 6) axis = pB.Axis(k - 3);
				else axis = Vector3.Cross(pA.Axis((k - 6) / 3), pB.Axis((k - 6) % 3));
				float length = axis.magnitude;
				if (length < 1e-5f) continue;
				axis = axis / length;
				float overlap = pA.Radius(axis) + pB.Radius(axis) - Math.Abs(Vector3.Dot(between, axis));
				if (overlap <= 0f) return false;
				if (overlap < least - 1e-6f)
				{
					least = overlap;
					pAxis = axis;
				}
			}
			return true;
		}

		/// <summary>Slab test of a ray against this box grown by pInflate. False when the start is inside.</summary>
		public bool Cast(Vector3 pOrigin, Vector3 pDirection, float pInflate, out float pDistance, out Vector3 pNormal)
		{
			pDistance = 0f;
			pNormal = Vector3.zero;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 relative = pOrigin - center;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = Axis(i);
				float o = Vector3.Dot(relative, axis);
				float d = Vector3.Dot(pDirection, axis);
				float e = half[i] + pInflate;
				if (Math.Abs(d) < 1e-9f)
				{
					if (Math.Abs(o) > e) return false;
					continue;
				}
				float t1 = (-e - o) / d, t2 = (e - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin)
				{
					tMin = t1;
					pNormal = d > 0f ? -axis : axis;
				}
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (tMin < 0f) return false;
			pDistance = tMin;
			return true;
		}
	}

	/// <summary>
	/// A physics body of mass 1 with its center of mass at its pivot: velocities integrate into its transform each
	/// fixed step; forces follow ForceMode.
	/// </summary>
	public class Rigidbody : Component
	{
		const float ANGULAR_DRAG = 0.05f;
		const float MAX_ANGULAR_VELOCITY = 7f;

		private Vector3 _velocity;
		private Vector3 _angularVelocity;
		private bool _isKinematic;
		private bool _useGravity = true;
		// Pending until the next step, per ForceMode.
		private Vector3 _pendingForce, _pendingAcceleration, _pendingImpulse, _pendingVelocityChange;
		private Vector3 _pendingTorque, _pendingAngularAcceleration, _pendingAngularImpulse, _pendingAngularVelocityChange;
		private bool _hasMovePosition;
		private Vector3 _movePosition;

		#region State
		public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }
		/// <summary>World-space, radians per second.</summary>
		public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }
		/// <summary>A kinematic body is moved only by its transform; forces are ignored.</summary>
		public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; } }
		/// <summary>Stored only: there is no gravity.</summary>
		public bool useGravity { get { return _useGravity; } set { _useGravity = value; } }
		/// <summary>Diagonal inertia in local axes: a solid box of the object's BoxCollider (else a 1 m ball).</summary>
		Vector3 inertiaTensor
		{
			get
			{
				BoxCollider box = GetComponent<BoxCollider>();
				if (box == null) return Vector3.one * 0.1f;
				Vector3 s = Vector3.Scale(box.size, transform.lossyScale);
				float x2 = s.x * s.x, y2 = s.y * s.y, z2 = s.z * s.z;
				return new Vector3(y2 + z2, x2 + z2, x2 + y2) * (1f / 12f);
			}
		}

		/// <summary>World position; setting it moves the transform at once.</summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>World rotation; setting it turns the transform at once.</summary>
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		#endregion

		#region Forces
		public void AddForce(Vector3 pForce, ForceMode pMode = ForceMode.Force)
		{
			if (_isKinematic) return;
			switch (pMode)
			{
				case ForceMode.Force: _pendingForce += pForce; break;
				case ForceMode.Acceleration: _pendingAcceleration += pForce; break;
				case ForceMode.Impulse: _pendingImpulse += pForce; break;
				case ForceMode.VelocityChange: _pendingVelocityChange += pForce; break;
			}
		}

		/// <summary>World-space torque; Force and Impulse go through the inertia tensor, the other modes do not.</summary>
		public void AddTorque(Vector3 pTorque, ForceMode pMode = ForceMode.Force)
		{
			if (_isKinematic) return;
			switch (pMode)
			{
				case ForceMode.Force: _pendingTorque += pTorque; break;
				case ForceMode.Acceleration: _pendingAngularAcceleration += pTorque; break;
				case ForceMode.Impulse: _pendingAngularImpulse += pTorque; break;
				case ForceMode.VelocityChange: _pendingAngularVelocityChange += pTorque; break;
			}
		}

		/// <summary>The force at its centre of mass plus the torque (position - centre of mass) x force, in the same mode.</summary>
		public void AddForceAtPosition(Vector3 pForce, Vector3 pPosition, ForceMode pMode = ForceMode.Force)
		{
			if (_isKinematic) return;
			AddForce(pForce, pMode);
			AddTorque(Vector3.Cross(pPosition - transform.position, pForce), pMode);
		}

		/// <summary>
		/// A push away from pExplosionPosition (lowered by pUpwardsModifier for the direction), applied at the body's
		/// point nearest the explosion, fading linearly to nothing at pExplosionRadius (a radius of 0 never fades).
		/// </summary>
		public void AddExplosionForce(float pExplosionForce, Vector3 pExplosionPosition, float pExplosionRadius, float pUpwardsModifier = 0f, ForceMode pMode = ForceMode.Force)
		{
			if (_isKinematic) return;
			Vector3 center = transform.position;
			Vector3 nearest = center;
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null && box.enabled) nearest = box.GetObb().ClosestPoint(pExplosionPosition);
			float distance = Vector3.Distance(nearest, pExplosionPosition);
			float falloff = 1f;
			if (pExplosionRadius > 0f)
			{
				if (distance > pExplosionRadius) return;
				falloff = 1f - distance / pExplosionRadius;
			}
			Vector3 direction = (center - (pExplosionPosition - Vector3.up * pUpwardsModifier)).normalized;
			if (direction == Vector3.zero) direction = Vector3.up;
			AddForceAtPosition(direction * (pExplosionForce * falloff), nearest, pMode);
		}

		private Vector3 ThroughInertia(Vector3 pWorldTorque)
		{
			if (pWorldTorque.sqrMagnitude == 0f) return Vector3.zero;
			Quaternion r = transform.rotation;
			Vector3 local = Quaternion.Inverse(r) * pWorldTorque;
			Vector3 inertia = inertiaTensor;
			local = new Vector3(local.x / Math.Max(inertia.x, 1e-6f), local.y / Math.Max(inertia.y, 1e-6f), local.z / Math.Max(inertia.z, 1e-6f));
			return r * local;
		}
		#endregion

		/// <summary>Velocity of a world point moving with the body.</summary>
		public Vector3 GetPointVelocity(Vector3 pWorldPoint)
		{
			return _velocity + Vector3.Cross(_angularVelocity, pWorldPoint - transform.position);
		}

		/// <summary>Moves the body to pPosition at the next physics step.</summary>
		public void MovePosition(Vector3 pPosition)
		{
			_movePosition = pPosition;
			_hasMovePosition = true;
		}

		/// <summary>Bodies never sleep here.</summary>
		public void WakeUp() { }

		/// <summary>One fixed step: pending moves, pending forces, angular drag, then velocity into the transform.</summary>
		internal void Step(float pDeltaTime)
		{
			if (_hasMovePosition) transform.position = _movePosition;
			_hasMovePosition = false;

			if (!_isKinematic)
			{
				// Inertia as it is now, at the step.
				_velocity += (_pendingForce + _pendingAcceleration) * pDeltaTime + _pendingImpulse + _pendingVelocityChange;
				_angularVelocity += (ThroughInertia(_pendingTorque) + _pendingAngularAcceleration) * pDeltaTime
					+ ThroughInertia(_pendingAngularImpulse) + _pendingAngularVelocityChange;
			}
			_pendingForce = _pendingAcceleration = _pendingImpulse = _pendingVelocityChange = Vector3.zero;
			_pendingTorque = _pendingAngularAcceleration = _pendingAngularImpulse = _pendingAngularVelocityChange = Vector3.zero;
			if (_isKinematic) return;

			_angularVelocity *= Math.Max(0f, 1f - ANGULAR_DRAG * pDeltaTime);
			if (_angularVelocity.magnitude > MAX_ANGULAR_VELOCITY) _angularVelocity = _angularVelocity.normalized * MAX_ANGULAR_VELOCITY;

			if (_velocity.sqrMagnitude == 0f && _angularVelocity.sqrMagnitude == 0f) return;
			Vector3 center = transform.position + _velocity * pDeltaTime;
			Quaternion turned = transform.rotation;
			float speed = _angularVelocity.magnitude;
			if (speed > 0f) turned = Quaternion.AngleAxis(speed * pDeltaTime * Mathf.Rad2Deg, _angularVelocity / speed) * turned;
			transform.rotation = turned;
			transform.position = center;
		}
	}

	/// <summary>Base of the colliders. Enabled on its own, like Unity's (it is not a Behaviour).</summary>
	public class Collider : Component
	{
		private bool _enabled = true;
		private bool _isTrigger;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		/// <summary>A trigger reports OnTriggerEnter/Exit and never collides.</summary>
		public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }

		/// <summary>The nearest Rigidbody on this object or up its parents, or null.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	/// <summary>A box collider: center and size in the object's local space (scaled by lossyScale).</summary>
	public class BoxCollider : Collider
	{
		private Vector3 _center = Vector3.zero;
		private Vector3 _size = Vector3.one;

		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _size; } set { _size = value; } }

		internal Obb GetObb()
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 scale = t.lossyScale;
			Obb box = new Obb();
			box.center = t.TransformPoint(_center);
			box.axisX = r * Vector3.right;
			box.axisY = r * Vector3.up;
			box.axisZ = r * Vector3.forward;
			box.half = new Vector3(Math.Abs(_size.x * scale.x), Math.Abs(_size.y * scale.y), Math.Abs(_size.z * scale.z)) * 0.5f;
			return box;
		}
	}

	/// <summary>What OnCollisionEnter/Exit receive: the other collider, its body, one contact and the relative velocity.</summary>
	public class Collision
	{
		private readonly Collider _collider;
		private readonly Rigidbody _rigidbody;
		private readonly Vector3 _relativeVelocity;
		private readonly ContactPoint[] _contacts;

		internal Collision(Collider pOther, Rigidbody pOtherBody, Vector3 pRelativeVelocity, ContactPoint pContact)
		{
			_collider = pOther;
			_rigidbody = pOtherBody;
			_relativeVelocity = pRelativeVelocity;
			_contacts = new ContactPoint[] { pContact };
		}

		public Collider collider { get { return _collider; } }
		/// <summary>The other Rigidbody's object when there is one, else the other collider's.</summary>
		public GameObject gameObject { get { return (object)_rigidbody != null ? _rigidbody.gameObject : _collider.gameObject; } }
		public Transform transform { get { return (object)_rigidbody != null ? _rigidbody.transform : _collider.transform; } }
		/// <summary>This body's velocity minus the other's, at the contact point.</summary>
		public Vector3 relativeVelocity { get { return _relativeVelocity; } }
		/// <summary>A new array each read.</summary>
		public ContactPoint[] contacts { get { return (ContactPoint[])_contacts.Clone(); } }
	}
}
