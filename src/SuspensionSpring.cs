using UnityEngine;

/// <summary>
/// A wheel's spring. Each physics step it looks for ground straight below; ground closer than
/// restLength compresses the spring, which pushes the car body up at this point, and the foot sits
/// on the ground. With no ground in reach the foot hangs at restLength below.
/// </summary>
public class SuspensionSpring : MonoBehaviour
{
	/// <summary>
	/// The contact point; BoxCar pushes the car forward at the feet. Created under this object
	/// when not set.
	/// </summary>
	public Transform foot;

	public float restLength = 0f;
	/// <summary>
	/// Force per unit of compression.
	/// </summary>
	public float stiffness = 40f;
	/// <summary>
	/// Force per unit per second of compression speed.
	/// </summary>
	public float damping = 4f;
	public LayerMask groundLayers = -1;

	Rigidbody body;
	float compression;

	void Awake()
	{
		if (foot == null)
		{
			foot = new GameObject("Foot").transform;
			foot.parent = transform;
		}
		Reset();
	}

	/// <summary>
	/// Forgets the spring's motion and hangs the foot at rest.
	/// </summary>
	public void Reset()
	{
		compression = 0f;
		if (foot != null)
		{
			foot.position = transform.position - transform.up * restLength;
		}
	}

	void FixedUpdate()
	{
		if (body == null)
		{
			body = FindBody();
		}

		float lastCompression = compression;
		compression = 0f;

		RaycastHit hit;
		Ray ray = new Ray(transform.position, -transform.up);
		// A hit at distance 0 means the ray starts inside a collider, such as the car's own body.
		if (restLength > 0f && Physics.Raycast(ray, out hit, restLength, groundLayers) && hit.distance > 0f)
		{
			compression = restLength - hit.distance;
			foot.position = hit.point;

			if (body != null)
			{
				float force = compression * stiffness + (compression - lastCompression) / Time.fixedDeltaTime * damping;
				if (force > 0f)
				{
					body.AddForceAtPosition(transform.up * force, transform.position);
				}
			}
		}
		else
		{
			foot.position = transform.position - transform.up * restLength;
		}
	}

	/// <summary>
	/// The nearest rigidbody on this object or above it.
	/// </summary>
	Rigidbody FindBody()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			if (t.rigidbody != null)
			{
				return t.rigidbody;
			}
		}
		return null;
	}
}
