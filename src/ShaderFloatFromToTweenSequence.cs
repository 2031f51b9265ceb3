/*
 * Tweens a global shader float between two configured values, writing it by name with
 * Shader.SetGlobalFloat on each step.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Shader/Float (From To)")]
public class ShaderFloatFromToTweenSequence : TweenSequenceBase
{
	// Public
	public float from = 0.0f;
	public string propertyName = "_PropertyName";
	public float to = 1.0f;
	
	protected override void Tween (float t)
	{
		var v = curve.Evaluate(t);
		
		float p = from + (to - from) * v;
		
		Shader.SetGlobalFloat(propertyName, p);
	}
}
