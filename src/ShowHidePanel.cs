using System;
using Hello.Validation;
using UnityEngine;

/// <summary>
/// A panel that shows at once or transitions in and out, playing its "_Sequences/SequenceIn" and
/// "_Sequences/SequenceOut" when it has them and otherwise finishing on the next frame. A hidden
/// panel is inactive.
/// </summary>
public class ShowHidePanel : ValidatableMonoBehaviour
{
	/// <summary>
	/// HIDDEN: inactive. SHOWING: transitioning in, and counted as shown, so a TransitionOut hides
	/// it again. SHOW: fully shown. HIDING: transitioning out.
	/// </summary>
	public enum State
	{
		HIDDEN,
		SHOWING,
		SHOW,
		HIDING,
	}

	protected State state;

	private Transition _transition = new Transition();
	[NonSerialized] private bool _hasState;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		_transition.Find(transform);

		// The first validation takes the state from the object as it was built.
		if (!_hasState)
		{
			_hasState = true;
			state = gameObject.activeSelf ? State.SHOW : State.HIDDEN;
		}
	}

	/// <summary>
	/// Shows the panel at once; a transition in progress is cancelled with its callback.
	/// </summary>
	public void Show()
	{
		EnsureValidated();
		_transition.Cancel();
		state = State.SHOW;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the panel; pOnComplete (may be null) runs once it is in, at once when it already is.
	/// Starting the transition drops the callback of a transition out in progress.
	/// </summary>
	public void TransitionIn(Action pOnComplete)
	{
		EnsureValidated();

		if (state == State.SHOW)
		{
			if (pOnComplete != null)
			{
				pOnComplete();
			}
			return;
		}

		if (state == State.SHOWING && gameObject.activeSelf)
		{
			_transition.Join(pOnComplete);
			return;
		}

		state = State.SHOWING;
		gameObject.SetActive(true);
		_transition.Begin(true, pOnComplete);
	}

	/// <summary>
	/// Hides the panel; pOnComplete (may be null) runs once it is inactive, at once when it is
	/// hidden. A panel that is SHOWING or SHOW starts a new transition out, dropping the callback
	/// of the transition it replaces; one that is HIDING keeps going and runs pOnComplete too.
	/// </summary>
	public void TransitionOut(Action pOnComplete)
	{
		EnsureValidated();

		if (state == State.HIDDEN)
		{
			if (pOnComplete != null)
			{
				pOnComplete();
			}
			return;
		}

		if (state == State.HIDING)
		{
			_transition.Join(pOnComplete);
			return;
		}

		state = State.HIDING;
		_transition.Begin(false, pOnComplete);
	}

	void Update()
	{
		if (state == State.SHOWING && _transition.IsFinished(true))
		{
			state = State.SHOW;
			_transition.Complete();
		}
		else if (state == State.HIDING && _transition.IsFinished(false))
		{
			state = State.HIDDEN;
			gameObject.SetActive(false);
			_transition.Complete();
		}
	}
}
