/*
 * Validation checks that an Animation component is attached; there is no runtime behaviour.
 */
using Hello.Validation;
using UnityEngine;

public class UDElementAppear : ValidatableMonoBehaviour
{
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		ValidateNotNull(animation, typeof(Animation), string.Empty);
	}
}
