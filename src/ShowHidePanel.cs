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

	const string SEQUENCE_IN = "_Sequences/SequenceIn";
	const string SEQUENCE_OUT = "_Sequences/SequenceOut";

	protected State state;

	private TransitionSequence _sequenceIn;
	private TransitionSequence _sequenceOut;
	[NonSerialized] private Action _onTransitionComplete;
	private float _transitionTime;
	[NonSerialized] private bool _hasState;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		// The sequences are optional, so they are looked up without reporting.
		_sequenceIn = TransitionSequence.Find(transform, SEQUENCE_IN);
		_sequenceOut = TransitionSequence.Find(transform, SEQUENCE_OUT);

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
		StopSequences();
		_onTransitionComplete = null;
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
			_onTransitionComplete += pOnComplete;
			return;
		}

		StopSequences();
		_onTransitionComplete = pOnComplete;
		_transitionTime = Time.realtimeSinceStartup;
		state = State.SHOWING;
		gameObject.SetActive(true);

		if (_sequenceIn != null)
		{
			_sequenceIn.Play();
		}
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
			_onTransitionComplete += pOnComplete;
			return;
		}

		StopSequences();
		_onTransitionComplete = pOnComplete;
		_transitionTime = Time.realtimeSinceStartup;
		state = State.HIDING;

		if (_sequenceOut != null)
		{
			_sequenceOut.Play();
		}
	}

	void Update()
	{
		if (state == State.SHOWING && IsFinished(_sequenceIn))
		{
			state = State.SHOW;
			InvokeTransitionComplete();
		}
		else if (state == State.HIDING && IsFinished(_sequenceOut))
		{
			state = State.HIDDEN;
			gameObject.SetActive(false);
			InvokeTransitionComplete();
		}
	}

	/// <summary>
	/// A transition takes at least until the next frame, and lasts while its sequence plays.
	/// </summary>
	bool IsFinished(TransitionSequence pSequence)
	{
		if (Time.realtimeSinceStartup <= _transitionTime)
		{
			return false;
		}
		return pSequence == null || !pSequence.isPlaying;
	}

	void StopSequences()
	{
		if (_sequenceIn != null)
		{
			_sequenceIn.Stop();
		}
		if (_sequenceOut != null)
		{
			_sequenceOut.Stop();
		}
	}

	void InvokeTransitionComplete()
	{
		Action callback = _onTransitionComplete;
		_onTransitionComplete = null;
		if (callback != null)
		{
			callback();
		}
	}
}
