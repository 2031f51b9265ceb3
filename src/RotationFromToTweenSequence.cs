/*
 * Sets a transform's local or world rotation by blending two Euler angle triples component by
 * component and converting the result to a quaternion.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Rotation/Rotation (From To)")]
public class RotationFromToTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool local = true;
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;
	
	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on RotationFromToTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		// The blend is per axis, so going from y 0 to y 360 turns a full circle instead of staying
		// still.
		Vector3 r = new Vector3(from.x + (to.x - from.x) * v, from.y + (to.y - from.y) * v, from.z + (to.z - from.z) * v);
		Quaternion q = Quaternion.Euler(r);

		if (local)
		{
			target.localRotation = q;
		}
		else
		{
			target.rotation = q;
		}
	}
}
