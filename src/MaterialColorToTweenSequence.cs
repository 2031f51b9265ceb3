/*
 * Tweens a color property on a renderer's material from its value at PreSequence to a target
 * color. With shared set it uses the shared material, which every renderer using that material
 * sees; otherwise it uses the renderer's own instance.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Color/Material Color (To)")]
public class MaterialColorToTweenSequence : TweenSequenceBase
{
	// Public
	public Renderer target;
	public bool shared = true;
	public string propertyName = "_Color";
	public Color to = Color.white;

	// Private
	Color from = Color.white;

	protected override void PreSequence ()
	{
		if (target != null)
		{
			from = shared ? target.renderer.sharedMaterial.GetColor(propertyName) : target.renderer.material.GetColor(propertyName);
		}

		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on MaterialColorToTweenSequence {0}.", name));
			return;
		}

		var v = curve.Evaluate(t);
		// Color.Lerp clamps v to 0..1, so curve overshoot stops at the end colors.
		Color c = Color.Lerp(from, to, v);

		if (shared)
		{
			target.renderer.sharedMaterial.SetColor(propertyName, c);
		}
		else
		{
			target.renderer.material.SetColor(propertyName, c);
		}
	}
}
