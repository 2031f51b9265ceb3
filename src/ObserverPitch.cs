/*
 * When OnObserverChange runs, eases the rotation toward the set pitch while keeping yaw and roll.
 * Each call covers smoothDeltaTime times speed of the gap, or all of it when snap is set.
 */
using UnityEngine;

[RequireComponent( typeof( Observer ) )]
public class ObserverPitch : MonoBehaviour
{
	public float pitch;
	public float speed = 1.0f;
	public bool snap;
	
	void OnObserverChange()
	{
		Vector3 euler = transform.rotation.eulerAngles;
		
		Quaternion pitchRotation = Quaternion.Euler( pitch, euler.y, euler.z );
		
		transform.rotation = Quaternion.Slerp( transform.rotation, pitchRotation, snap ? 1f : Time.smoothDeltaTime * speed );
	}
}
