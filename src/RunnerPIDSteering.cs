/*
 * Steers a car toward the heading reported by a sibling ChunkTraveller and throttles it toward a
 * target speed through VectorPID controllers. Each Update adds a PID correction to the player's
 * steer, writes the sum to CarController, and resets steer to 0, so input must be set again every
 * frame.
 */
using UnityEngine;

public class RunnerPIDSteering : MonoBehaviour {
	
	const float LEFT_LIMIT = -5f;
	const float RIGHT_LIMIT = 5f;
	
	public float speedModifier = 1;
	
	const float minSpeed = 50f;
	
	public float steer;
	
	public VectorPID steeringPID;
	public VectorPID hardSteeringPID;
	public VectorPID throttlePID;
	
	public float controlX;
	
	[SerializeField]
	float stabilizationFactor = 10;
	
	ChunkTraveller traveller;
	CarController car;
	
	Vector3 splineForwardVector;
	
	public bool gettingPlayerInput = false;
	
	public float currentSpeed = 0;
	
	void Start()
	{
		traveller = transform.parent.GetComponentInChildren<ChunkTraveller>();
		car = GetComponent<CarController>();
	}
	
	void Update()
	{
		splineForwardVector = traveller.carForwardVector;
		
		float addSteer;
		
		CarController carController = GetComponent<CarController>();
	
		float targetAngle = Mathf.Atan2(splineForwardVector.x, splineForwardVector.z) * Mathf.Rad2Deg;

		
		Vector3 myCarVector = car.transform.forward;
		float myCarAngle = Mathf.Atan2(myCarVector.x, myCarVector.z) * Mathf.Rad2Deg;
		
		// DeltaAngle wraps the error into -180..180: a car at 170 and a target at -170 give 20,
		// not -340.
		float angleOff = Mathf.DeltaAngle(myCarAngle, targetAngle);
		
		if (steer == 0)
		{
			addSteer = hardSteeringPID.Update(angleOff, Time.deltaTime * stabilizationFactor);
		}
		else
		{
			addSteer = steeringPID.Update(angleOff, Time.deltaTime);
		}
		
		carController.steer = steer + addSteer;


		currentSpeed = Vector3.Dot(car.transform.forward, car.rigidbody.velocity);
		
		// The target speed is minSpeed times speedModifier, and the PID output is clamped to 0..1
		// before Accelerate.
		float speedError = minSpeed * speedModifier - currentSpeed;
		carController.Accelerate(Mathf.Clamp01(throttlePID.Update(speedError, Time.deltaTime)));

		
		steer = 0;
	}
	
}
