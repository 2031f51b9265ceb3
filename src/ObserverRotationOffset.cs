/*
 * When OnObserverOffset runs, rotates the transform by the stored Euler angles in the chosen
 * space, adding to the current rotation on each call.
 */
using UnityEngine;

public class ObserverRotationOffset : MonoBehaviour
{
	public Vector3 rotation;
	public Space space;
	
	void OnObserverOffset()
	{
		transform.Rotate( rotation, space );
	}
}
