using UnityEngine;

/// <summary>
/// Drives its rigidbody: Accelerate pushes along transform.forward, and steer turns the heading each
/// physics step while grip bends the velocity round with it.
/// </summary>
public class CarController : MonoBehaviour {

	/// <summary>
	/// Turn rate, in turnRate degrees per second for each unit; positive turns right.
	/// </summary>
	public float steer;

	/// <summary>
	/// Speed gained per second at full throttle (an Accelerate amount of 1).
	/// </summary>
	[SerializeField]
	float acceleration = 30f;

	[SerializeField]
	float turnRate = 3f;

	/// <summary>
	/// Share of the sideways velocity removed each physics step, in place of tyre grip.
	/// </summary>
	[SerializeField]
	float grip = 0.2f;

	/// <summary>
	/// Called once per frame; pAmount is scaled by the frame time, so 1 every frame for one second
	/// adds acceleration to the speed.
	/// </summary>
	public void Accelerate(float pAmount)
	{
		rigidbody.velocity += transform.forward * pAmount * acceleration * Time.deltaTime;
	}

	void FixedUpdate()
	{
		// Turns about the world up axis only, so the car stays level.
		Quaternion turn = Quaternion.Euler(0f, steer * turnRate * Time.fixedDeltaTime, 0f);
		rigidbody.rotation = turn * transform.rotation;

		Vector3 velocity = turn * rigidbody.velocity;
		Vector3 right = transform.right;
		rigidbody.velocity = velocity - right * Vector3.Dot(velocity, right) * grip;
	}
}
