/*
 * A Hello2dButton that gives feedback when pressed. On press it plays the down-pool sound, shrinks
 * to 80% of its current scale and marks itself held. On release it restores the saved scale, and a
 * click plays the up-pool sound. While held, onHeldDown is invoked once per frame from Update.
 */
using System;
using UnityEngine;
using Hello.Validation;

public class UDButton : Hello2dButton {

	[SerializeField] private bool playSound = true;

	private CalmefenSequenceEffectPool soundButtonDownPool;
	private CalmefenSequenceEffectPool soundButtonUpPool;
	private Vector3 oldScale = Vector3.one;
	private bool down = false;
		public System.Action onHeldDown;

	protected override void OnValidateComponent (ValidationResultHandler pResultHandler)
	{
		base.OnValidateComponent (pResultHandler);
		// The pools are only assigned here during validation, so with playSound set, OnDown and
		// OnClicked depend on validation having run.
		soundButtonDownPool = this.GetAttribute<CalmefenSequenceEffectPool>("SoundButtonDownPool");
		soundButtonUpPool = this.GetAttribute<CalmefenSequenceEffectPool>("SoundButtonUpPool");
	}

	protected override void OnUp ()
	{
		// Restores the scale saved by OnDown; a release with no earlier press sets the scale to
		// Vector3.one.
		transform.localScale = oldScale;
		down = false;
	}
	protected override void OnDown ()
	{
		base.OnDown ();
		if (playSound) {

						soundButtonDownPool.PlayEffectAt (transform.position);
				}
		oldScale = transform.localScale;
		transform.localScale *= .8f;
		down = true;
	}
	protected override void OnClicked ()
	{
		base.OnClicked ();

		if (playSound) {

						soundButtonUpPool.PlayEffectAt (transform.position);
				}
	}
	void Update ()
	{
		if (down && onHeldDown != null) {
			onHeldDown();
		}
	}
}
