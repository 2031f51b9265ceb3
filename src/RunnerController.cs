/*
 * Moves a runner forward along the direction reported by a sibling ChunkTraveller and offsets it
 * sideways by a lateral position that chases a lane target. ChangeLane sets that target and raises
 * an input flag. Update calls UpdateStrafeSpeed, which consumes the flag, and then rebuilds the
 * world position from the accumulated forward travel plus the lateral offset.
 */
using UnityEngine;

public class RunnerController : MonoBehaviour {
	
	public float minX;
	public float maxX;
	
	float targetPosition;
	float currentStrafeSpeed;
	
	[SerializeField]
	float maxStrafeSpeed = 5f;
	[SerializeField]
	float strafeAcceleration = 10f;
	
	[SerializeField]
	float runSpeed;
	
	public float position;
	
	ChunkTraveller traveller;
	
	Transform body;
	
	/// <summary>
	/// Accumulated forward travel, starting 20 units along world forward; each frame's advance is
	/// added to it.
	/// </summary>
	Vector3 totalMoveAlongSpline = Vector3.forward * 20;

	public void Awake()
	{
		body = transform.Find("Body");

		traveller = transform.parent.GetComponentInChildren<ChunkTraveller>();
	}
	
	public void ChangeLane(float pHowMuch)
	{
		// The target is relative to the current position, scaled by frame time and clamped to
		// minX..maxX: position 1, pHowMuch 60 and deltaTime 0.02 give 2.2 if maxX allows.
		targetPosition = Mathf.Clamp(position + pHowMuch * Time.deltaTime, minX, maxX);
		gettingStrafeInput = true;
	}
	
	void UpdateStrafeSpeed ()
	{
	
		float distanceToTarget = targetPosition - position;
		// The speed changes in proportion to the remaining distance, so it builds up while far
		// from the target.
		currentStrafeSpeed += distanceToTarget * strafeAcceleration * Time.deltaTime;
		
		if (currentStrafeSpeed > maxStrafeSpeed)
		{
			currentStrafeSpeed = maxStrafeSpeed;
		}
		else if (currentStrafeSpeed < -maxStrafeSpeed)
		{
			currentStrafeSpeed = -maxStrafeSpeed;
		}
		
		float amountToMove = currentStrafeSpeed;
		
		float newDistanceToTarget = distanceToTarget - currentStrafeSpeed;
		// A sign change means this step would overshoot the target. At a lane edge the runner
		// snaps exactly onto it and stops; without input it moves half the remaining gap instead.
		if (Mathf.Sign(distanceToTarget) != Mathf.Sign(newDistanceToTarget))
		{
			
			if (targetPosition <= minX || targetPosition >= maxX)
			{
				currentStrafeSpeed = 0;
				amountToMove = distanceToTarget;
			}
			else if (!gettingStrafeInput)
			{
				currentStrafeSpeed = distanceToTarget * 0.5f;
				amountToMove = currentStrafeSpeed;
			}
			
		}
		
		position += amountToMove;
		
		gettingStrafeInput = false;
		
	}
	
	public void Accelerate(float pAmt)
	{
		
	}
	
	bool gettingStrafeInput = false;
	// Update is called once per frame
	public void Update () {
	
		UpdateStrafeSpeed();
	
	
		Vector3 forward = traveller.carForwardVector.normalized;
		Vector3 advance = forward * runSpeed * Time.deltaTime;
		
		totalMoveAlongSpline += advance;
		
		// Horizontal right vector perpendicular to forward; the lateral position is measured along
		// it.
		Vector3 checkRight = Vector3.Cross(Vector3.up, forward).normalized;
		
		Vector3 newPos = totalMoveAlongSpline + checkRight * position;
		
		// The body faces forward from the position before this frame's move.
		body.LookAt(transform.position + forward);
		
		transform.position = newPos;
		
	}
}
