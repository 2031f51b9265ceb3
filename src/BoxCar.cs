/*
 * Drives a rigidbody using SuspensionSpring components on the child wheels, which this class only
 * collects, toggles and resets. PushForward applies a clamped forward impulse at the feet of the
 * first two wheels, or at the single center wheel in monowheel mode. Steer pushes the nose
 * sideways, and each fixed step removes a share of sideways velocity at the rear. The paused flag
 * gates all three and enables or disables every spring.
 */
using UnityEngine;
using System.Linq;
using Hello;

/**
 * Controller placed on a game object to add physical a physical vehicle.
 */
public class BoxCar : MonoBehaviour
{
	const float CAST_DISTANCE = 100; //we are looking for a ton of stuff.
	const float RAY_START_ABOVE_BUFFER = 3.3f; //this is how distant the wheels can be from the ground, but not quit yet.
	const float STEER_AMT = 40;
	
	public bool monowheel;
	public float width = 1;
	public float length = 2;
	
	public float maxEngineImpulse = 0.2f;
	public float maxTurnImpulse = 100.0f;
	
	private bool _paused;
	public bool paused {
		get{
			return _paused;
		}
		// Needs wheels filled, by serialization or SetupWheels, before it is set.
		set {
			_paused = value;
			foreach(var wheel in wheels) 
				wheel.enabled = !value;
		}
	}
	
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
		public SuspensionSpring suspension;
	}
	
	[SerializeField]
	SuspensionSpring[] wheels;
	
	void SetupWheels()
	{
		if(monowheel)
		{
			wheels = new SuspensionSpring[]{
				transform.Find("Wheels/Center").GetComponent<SuspensionSpring>(),
			};
		}
		else
		{
			// The order is FL, FR, BL, BR, and PushForward uses indices 0 and 1, so the four-wheel
			// car is driven at its front wheels.
			wheels = new SuspensionSpring[]{
				transform.Find("Wheels/FL").GetComponent<SuspensionSpring>(),
				transform.Find("Wheels/FR").GetComponent<SuspensionSpring>(),
				transform.Find("Wheels/BL").GetComponent<SuspensionSpring>(),
				transform.Find("Wheels/BR").GetComponent<SuspensionSpring>(),
			};
		}
	}
	
	/// <summary>
	/// Unity also calls a method with this name in the editor when the component is reset.
	/// </summary>
	public void Reset()
	{
		foreach(var wheel in wheels)
		{
			wheel.Reset();
		}
	}
	
	private void OnDrawGizmos()
	{
		if(!Application.isPlaying || wheels == null)
		{
			SetupWheels();
		}
	}
	
	private void CapVelocity(Vector3 pPosition, Vector3 pDirection, float pScale)
	{
		Vector3 localVelocity = rigidbody.GetPointVelocity(pPosition);
		Vector3 velocityToBestvelocity = pDirection*Vector3.Dot(pDirection, localVelocity)*pScale;
		rigidbody.AddForceAtPosition(-velocityToBestvelocity, pPosition, ForceMode.VelocityChange);
	}
	
	void FixedUpdate()
	{
		if(paused)
			return;
		
		Vector3 n = transform.right;
		n.y = 0;
		CapVelocity(backGlobal, n, 0.1f);
	}
	
	public float forwardVelocity {
		get {
			// Signed: negative while rolling backwards.
			return Vector3.Dot(transform.forward, rigidbody.velocity);
		}
	}
	
	public void PushForward(float s)
	{
		if(paused)
		   return;
		
		// With the default 0.2, an s of 1 becomes 0.2, and with four wheels each front foot gets
		// 0.1.
		s = Mathf.Clamp(s, -maxEngineImpulse, maxEngineImpulse);
		
		Vector3 force = transform.forward*s;
		
		if(monowheel)
		{
			rigidbody.AddForceAtPosition(force, wheels[0].foot.position, ForceMode.Impulse);
		}
		else
		{
			rigidbody.AddForceAtPosition(force/2, wheels[0].foot.position, ForceMode.Impulse);
			rigidbody.AddForceAtPosition(force/2, wheels[1].foot.position, ForceMode.Impulse);
		}
	}
	
	public void Steer(float s)
	{
		if(paused)
			return;
		
		// Clamped like an impulse but applied in the default force mode.
		s = Mathf.Clamp(s, -maxTurnImpulse, maxTurnImpulse);
		
		Vector3 n = transform.right;
		n.y = 0;
		rigidbody.AddForceAtPosition(n*s, frontGlobal);
	}
}
