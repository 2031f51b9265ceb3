/*
 * When OnObserverChange runs, eases the rotation toward the set yaw while keeping pitch and roll.
 * For example, speed 5 at 0.02 s closes a tenth of the gap per call, and snap jumps straight to
 * the target.
 */
using UnityEngine;

[RequireComponent( typeof( Observer ) )]
public class ObserverYaw : MonoBehaviour
{
	public float yaw;
	public float speed = 1.0f;
	public bool snap;
	
	void OnObserverChange()
	{
		Vector3 euler = transform.rotation.eulerAngles;
		
		Quaternion yawRotation = Quaternion.Euler( euler.x, yaw, euler.z );
		
		transform.rotation = Quaternion.Slerp( transform.rotation, yawRotation, snap ? 1f : Time.smoothDeltaTime * speed );
	}
}
