/*
 * Tweens a float shader property on a renderer's material from its value at PreSequence to a
 * target value. The shared flag chooses between the shared material and the renderer's own
 * instance.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/ShaderValue/Material Value (To)")]
public class MaterialValueToTweenSequence : TweenSequenceBase
{
	// Public
	public Renderer target;
	public bool shared = true;
	public string propertyName = "_Property";
	public float to = 1.0f;

	// Private
	float from = 0.0f;
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			from = shared ? target.renderer.sharedMaterial.GetFloat(propertyName) : target.renderer.material.GetFloat(propertyName);
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on MaterialValueToTweenSequence {0}.", name));
			return;
		}
		
		var v = curve.Evaluate(t);
		
		// Mathf.Lerp clamps v, so a curve value of 1.3 going from 0 to 1 still writes 1.
		float p = Mathf.Lerp(from, to, v);

		if (shared)
		{
			target.renderer.sharedMaterial.SetFloat(propertyName, p);
		}
		else
		{
			target.renderer.material.SetFloat(propertyName, p);
		}
	}
}
