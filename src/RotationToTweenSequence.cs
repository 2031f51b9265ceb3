/*
 * Rotates a transform from its Euler angles at PreSequence to target Euler angles, blending each
 * axis separately.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Rotation/Rotation (To)")]
public class RotationToTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool local = true;
	public Vector3 to = Vector3.zero;
	
	// Private
	private Vector3 from = Vector3.zero;
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			from = local ? target.localRotation.eulerAngles : target.rotation.eulerAngles;
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on RotationToTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		// eulerAngles are read back in 0..360, so a start of y 350 heading to y 10 sweeps 340
		// degrees backward rather than 20 forward.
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
