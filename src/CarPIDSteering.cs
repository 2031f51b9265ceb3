using UnityEngine;

/// <summary>
/// Steers a BoxCar toward a target direction and holds its forward speed near targetVelocity times
/// velocityModifier: one PID on the heading error drives BoxCar.Steer, one on the speed error
/// drives BoxCar.PushForward.
/// </summary>
public class CarPIDSteering : MonoBehaviour {

	public float targetVelocity;

	/// <summary>
	/// Multiplies targetVelocity, for example 1.3 during a boost.
	/// </summary>
	public float velocityModifier = 1f;

	/// <summary>
	/// Heading error in degrees to sideways force at the car's front. A derivative factor of 0.8 or
	/// more makes the steering chatter at the 0.02 s physics step, and the car drifts sideways.
	/// </summary>
	public VectorPID steeringPID = new VectorPID(4f, 0f, 0.4f);

	/// <summary>
	/// Speed error in units per second to a forward impulse, which BoxCar caps at maxEngineImpulse;
	/// a negative one brakes. No integral by default: pushes are capped, so it would wind up while
	/// the car accelerates and then overshoot.
	/// </summary>
	public VectorPID throttlePID = new VectorPID(0.05f, 0f, 0f);

	// Time of the last UpdateSteer; a longer gap than a few steps means a new run.
	float lastUpdateTime = -1f;

	/// <summary>
	/// Call once per physics step. pTargetDirection need not be normalized; only its heading on
	/// the ground plane counts, and a zero vector keeps the current heading.
	/// </summary>
	public void UpdateSteer(BoxCar pCar, Vector3 pTargetDirection, float pDeltaTime)
	{
		if (pCar == null || pDeltaTime <= 0f)
		{
			return;
		}

		Vector3 carForward = pCar.transform.forward;
		float carAngle = Mathf.Atan2(carForward.x, carForward.z) * Mathf.Rad2Deg;
		float targetAngle = carAngle;
		if (Mathf.Abs(pTargetDirection.x) + Mathf.Abs(pTargetDirection.z) > 0.0001f)
		{
			targetAngle = Mathf.Atan2(pTargetDirection.x, pTargetDirection.z) * Mathf.Rad2Deg;
		}

		// Signed shortest angle from the car heading to the target heading; positive is to the right.
		float angleOff = Mathf.DeltaAngle(carAngle, targetAngle);

		float speedError = targetVelocity * velocityModifier - pCar.forwardVelocity;

		// After a pause (a pooled car coming back, say) the PIDs restart, primed with the current
		// errors so the derivative does not jump on the first step.
		if (lastUpdateTime < 0f || Time.time - lastUpdateTime > pDeltaTime * 3f)
		{
			steeringPID.Reset();
			throttlePID.Reset();
			steeringPID.Update(angleOff, pDeltaTime);
			throttlePID.Update(speedError, pDeltaTime);
		}
		lastUpdateTime = Time.time;

		pCar.Steer(steeringPID.Update(angleOff, pDeltaTime));
		pCar.PushForward(throttlePID.Update(speedError, pDeltaTime));
	}
}
