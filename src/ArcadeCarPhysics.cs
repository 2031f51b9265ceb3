/*
 * Holds a rigidbody vehicle up on four raycast wheels. Each fixed step, while not paused, every
 * wheel casts a ray down from above its local anchor and snaps its wheel transform to the hit
 * point. It then passes its height above ground to its own PID, whose output is pushed upward at
 * the anchor. After the wheels, a share of sideways velocity at the rear is removed. The wheels
 * array, rebuilt by SetupWheels from width and length, is the state everything shares, and the
 * editor gizmo pass rebuilds it outside play mode, while SetSpeed and Steer are called from
 * outside to drive and turn.
 */
using UnityEngine;
using System.Linq;
using Hello;

/**
 * Controller placed on a game object to add physical a physical vehicle.
 */
public class ArcadeCarPhysics : MonoBehaviour
{
	/// <summary>
	/// Also serves as the no-contact marker: a missed ray stores this value as the distance, and
	/// GetSuspensionForce returns zero for any distance at or above it.
	/// </summary>
	const float CAST_DISTANCE = 100; //we are looking for a ton of stuff.
	/// <summary>
	/// Rays start this far above each wheel anchor, so an anchor sunk up to 3.3 units below the
	/// surface still hits it and gets a negative distance.
	/// </summary>
	const float RAY_START_ABOVE_BUFFER = 3.3f; //this is how distant the wheels can be from the ground, but not quit yet.
	const float STEER_AMT = 40;
	
	public float width = 1;
	public float length = 2;
	public float optimalGroundClearance = 0f;
	
	public float suspensionDamping = 0f;
	public LayerMask suspensionRaycastLayer;
	
	public bool paused = true;
	
	public float speed = 40;
	
	/// <summary>
	/// Anchors in local space; with width 1 and length 2 the front-left one is (-0.5, 0, 1).
	/// </summary>
	Vector3 flWheelPosition { get { return front + Vector3.right * width * -0.5f; } }
	Vector3 frWheelPosition { get { return front + Vector3.right *  width * 0.5f; } }
	Vector3 blWheelPosition { get { return back + Vector3.right * width * -0.5f; } }
	Vector3 brWheelPosition { get { return back + Vector3.right *  width * 0.5f; } }
	
	Vector3 front { get { return Vector3.forward*length*0.5f; } }
	Vector3 frontGlobal { get { return transform.TransformPoint(front); } }
	Vector3 back { get { return Vector3.forward*length*-0.5f; } }
	Vector3 backGlobal { get { return transform.TransformPoint(back); } }
	
	[System.Serializable]
	public class Wheel
	{
		public Transform transform;
		public float previousDistanceFromGround = 0;
		public float distanceFromGround = 0;
		public VectorPID suspensionPID;
		
		public Vector3 hitTangentForward = Vector3.forward;
		public Vector3 hitTangentRight = Vector3.right;
		public Vector3 hitNormal = Vector3.up;
		public Vector3 basePosition = Vector3.zero;
		public Vector3 maxPosition = Vector3.zero;
		public Vector3 velocityAtPoint = Vector3.zero;
		
		public Vector3 midPosition { get { return Vector3.Lerp(basePosition, maxPosition, 0.5f); } }
		public Vector3 currentPos { get { return transform.localPosition; } }
		/// <summary>
		/// Forward speed at the contact scaled by 3600/1000, so 10 units per second reads as 36, a
		/// km/h figure if units are metres.
		/// </summary>
		public float speed { get { return Vector3.Dot(hitTangentForward,velocityAtPoint)/1000f*60f*60f; } }
	}
	
	[SerializeField]
	Wheel[] wheels;
	
	void SetupWheels()
	{
		// The rebuilt wheels keep the suspension PIDs tuned in the inspector.
		Wheel[] previous = wheels;
		wheels = new Wheel[]{
			new Wheel{ transform = transform.Find("Wheels/FL"), basePosition = flWheelPosition, maxPosition = flWheelPosition - Vector3.up*optimalGroundClearance },
			new Wheel{ transform = transform.Find("Wheels/FR"), basePosition = frWheelPosition, maxPosition = frWheelPosition - Vector3.up*optimalGroundClearance },
			new Wheel{ transform = transform.Find("Wheels/BL"), basePosition = blWheelPosition, maxPosition = blWheelPosition - Vector3.up*optimalGroundClearance },
			new Wheel{ transform = transform.Find("Wheels/BR"), basePosition = brWheelPosition, maxPosition = brWheelPosition - Vector3.up*optimalGroundClearance },
		};
		// Copies only up to the shorter array, and does nothing on the first call, when previous
		// is null.
		for(int i = 0; previous != null && i < previous.Length && i < wheels.Length; i++)
			wheels[i].suspensionPID = previous[i].suspensionPID;
	}
	
	private void UpdateWheel(Wheel pWheel)
	{
		// The ray starts along the car's up and is cast along the car's down, so it follows the
		// body's tilt.
		Vector3 origin = transform.TransformPoint(pWheel.basePosition + Vector3.up*RAY_START_ABOVE_BUFFER);
		Ray ray = new Ray(origin, transform.up*-1);
		
		pWheel.previousDistanceFromGround = pWheel.distanceFromGround;
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, CAST_DISTANCE + RAY_START_ABOVE_BUFFER, suspensionRaycastLayer.value))
		{
			pWheel.transform.position = hit.point;
			pWheel.hitTangentForward = Vector3.Cross(pWheel.transform.right,hit.normal);
			pWheel.hitTangentRight = Vector3.Cross(hit.normal, pWheel.hitTangentForward);
			pWheel.hitNormal = hit.normal;
			pWheel.velocityAtPoint = rigidbody.GetPointVelocity(pWheel.transform.position);
			// Height of the anchor above the hit: a hit distance of 4.0 gives 0.7.
			pWheel.distanceFromGround = hit.distance - RAY_START_ABOVE_BUFFER;
		}
		else
		{
			pWheel.hitTangentForward = Vector3.forward;
			pWheel.hitTangentRight = Vector3.right;
			pWheel.hitNormal = Vector3.up;
			pWheel.velocityAtPoint = Vector3.zero;
			// On a miss the wheel transform keeps its last position, and the marker distance
			// switches suspension off.
			pWheel.distanceFromGround = CAST_DISTANCE;
		}
	}
	private float GetSuspensionForce(Wheel wheel)
	{
		if(wheel.distanceFromGround >= CAST_DISTANCE)
			return 0f;
		
		return wheel.suspensionPID.Update(wheel.distanceFromGround, Time.fixedDeltaTime);
	}
	
	#region Unity Methods
	private void OnDrawGizmos()
	{
		if(!Application.isPlaying || wheels == null)
		{
			SetupWheels();
			foreach(Wheel wheel in wheels)
			{
				wheel.transform.localPosition = wheel.basePosition;
				wheel.transform.localRotation = Quaternion.identity;
			}
		}
	}
	
	private void CapVelocity(Vector3 pPosition, Vector3 pDirection, float pScale)
	{
		Vector3 localVelocity = rigidbody.GetPointVelocity(pPosition);
		// Removes pScale of the velocity along pDirection at the point: with lateral speed 5 and
		// scale 0.1, 0.5 goes each step. A direction shorter than 1 scales this by its squared
		// length.
		Vector3 velocityToBestvelocity = pDirection*Vector3.Dot(pDirection, localVelocity)*pScale;
		rigidbody.AddForceAtPosition(-velocityToBestvelocity, pPosition, ForceMode.VelocityChange);
	}
	
	void FixedUpdate()
	{
		if(paused)
			return;
		
		foreach(Wheel wheel in wheels)
		{
			UpdateWheel(wheel);
			
			float force = GetSuspensionForce(wheel);
			
			// The force acts at the anchor, not at the ground hit, along the car's up.
			rigidbody.AddForceAtPosition( force*transform.up, transform.TransformPoint(wheel.basePosition));
			
			Vector3 p = transform.TransformPoint(wheel.basePosition);
			Debug.DrawLine(p, p + transform.up*force);
		}
		
		Vector3 n = transform.right;
		n.y = 0;
		CapVelocity(backGlobal, n, 0.1f);
	}
	
	public void SetSpeed(float s)
	{
		// Replaces the whole velocity, dropping sideways and vertical motion; s 0.5 with speed 40
		// gives 20 along forward.
		rigidbody.velocity = transform.forward*s*speed;
	}
	
	public void Steer(float s)
	{
		Vector3 n = transform.right;
		n.y = 0;
		// Sideways force at the nose in the default force mode: a positive s pushes the front
		// toward the car's right.
		rigidbody.AddForceAtPosition(n*s, frontGlobal);
	}
	#endregion
}
