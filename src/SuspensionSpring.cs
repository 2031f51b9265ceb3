using UnityEngine;

/// <summary>
/// A wheel of a BoxCar: its foot is the contact point, where BoxCar pushes the car forward.
/// </summary>
public class SuspensionSpring : MonoBehaviour
{
	/// <summary>
	/// The contact point. Created under this object when not set.
	/// </summary>
	public Transform foot;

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
	/// Puts the foot back under the wheel.
	/// </summary>
	public void Reset()
	{
		foot.position = transform.position;
	}
}
