/*
 * Road candy holding the target scale and seconds passed to CollectSizeCandy.
 */
using UnityEngine;
using Hello.Validation;

public class SizeCandyEntity : RoadEntity
{
	public float sizeMod;
	public float duration;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		base.OnValidateComponent(pResultHandler);
	}
}
