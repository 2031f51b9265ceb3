/*
 * Each frame copies the target's world yaw into the linked ObserverYaw; with no target it does
 * nothing.
 */
using UnityEngine;

public class ObserverMatchTargetYaw : MonoBehaviour
{
	public ObserverYaw yaw;
	
	public Transform target;
	
	void Update()
	{
		if ( target == null )
		{
			return;
		}

		yaw.yaw = target.rotation.eulerAngles.y;
	}
}
