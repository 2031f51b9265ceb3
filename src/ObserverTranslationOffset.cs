/*
 * When OnObserverOffset runs, moves the transform by the stored vector in the chosen space, adding
 * to the current position on each call.
 */
using UnityEngine;

public class ObserverTranslationOffset : MonoBehaviour
{
	public Vector3 translation;
	public Space space;

	void OnObserverOffset()
	{
		transform.Translate( translation, space );
	}
}
