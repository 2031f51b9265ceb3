using System;
using Hello.Validation;
using SelleNo;
using UnityEngine;

/// <summary>
/// A screen of the GUI, below the ViewManager. Hidden views are inactive. TransitionIn and
/// TransitionOut play the view's "_Sequences/SequenceIn" and "_Sequences/SequenceOut" when it has
/// them, and otherwise finish on the next frame.
/// </summary>
public abstract class View : ValidatableMonoBehaviour
{
	public enum State
	{
		HIDING,
		SHOWING,
		SHOW,
		TRANSITIONING_OUT,
	}

	/// <summary>
	/// HIDING while hidden, SHOWING while transitioning in, SHOW when in, TRANSITIONING_OUT while
	/// transitioning out.
	/// </summary>
	public State state { get; protected set; }

	private Transition _transition = new Transition();

	protected sealed override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		_transition.Find(transform);

		OnValidateView(pResultHandler);
	}

	protected abstract void OnValidateView(ValidationResultHandler pResultHandler);

	/// <summary>
	/// Called when the view is activated by a transition in.
	/// </summary>
	protected abstract void OnViewEnabled();

	/// <summary>
	/// Called when the view has been deactivated at the end of a transition out.
	/// </summary>
	protected abstract void OnViewDisabled();

	/// <summary>
	/// Called every frame while the view is showing (SHOWING or SHOW).
	/// </summary>
	protected virtual void UpdateView()
	{
	}

	#region Transitions
	public void TransitionIn()
	{
		TransitionIn(null);
	}

	/// <summary>
	/// Shows the view; pOnComplete runs once it is in (at once when it already is). A transition
	/// out in progress is turned around and its callback dropped.
	/// </summary>
	public void TransitionIn(Action pOnComplete)
	{
		if (state == State.SHOW)
		{
			if (pOnComplete != null)
			{
				pOnComplete();
			}
			return;
		}

		if (state == State.SHOWING)
		{
			_transition.Join(pOnComplete);
			return;
		}

		bool wasHidden = state == State.HIDING;

		EnsureValidated();
		state = State.SHOWING;

		gameObject.SetActive(true);
		if (wasHidden)
		{
			OnViewEnabled();
		}

		_transition.Begin(true, pOnComplete);
	}

	public void TransitionOut()
	{
		TransitionOut(null);
	}

	/// <summary>
	/// Hides the view; pOnComplete runs once it is deactivated (at once when it is hidden). A
	/// transition in progress is turned around and its callback dropped.
	/// </summary>
	public void TransitionOut(Action pOnComplete)
	{
		if (state == State.HIDING)
		{
			if (pOnComplete != null)
			{
				pOnComplete();
			}
			return;
		}

		if (state == State.TRANSITIONING_OUT)
		{
			_transition.Join(pOnComplete);
			return;
		}

		state = State.TRANSITIONING_OUT;
		_transition.Begin(false, pOnComplete);
	}

	/// <summary>
	/// Hides the view at once, without a transition; pending callbacks are dropped.
	/// </summary>
	public void Hide()
	{
		bool wasEnabled = state != State.HIDING;

		_transition.Cancel();
		state = State.HIDING;
		gameObject.SetActive(false);

		if (wasEnabled)
		{
			OnViewDisabled();
		}
	}

	void Update()
	{
		if (state == State.SHOWING && _transition.IsFinished(true))
		{
			state = State.SHOW;
			_transition.Complete();
		}
		else if (state == State.TRANSITIONING_OUT && _transition.IsFinished(false))
		{
			state = State.HIDING;
			gameObject.SetActive(false);
			OnViewDisabled();
			_transition.Complete();
		}

		if (state == State.SHOWING || state == State.SHOW)
		{
			UpdateView();
		}
	}
	#endregion
}

/// <summary>
/// The transitions of a View or ShowHidePanel: its optional "_Sequences/SequenceIn" and
/// "_Sequences/SequenceOut", the callback of the transition under way and when that began.
/// </summary>
internal class Transition
{
	const string SEQUENCE_IN = "_Sequences/SequenceIn";
	const string SEQUENCE_OUT = "_Sequences/SequenceOut";

	private CalmefenSequencePlayer _sequenceIn;
	private CalmefenSequencePlayer _sequenceOut;
	private Action _onComplete;
	private float _startTime;

	/// <summary>
	/// Looks up the sequences below pRoot; they are optional, so a miss is not reported.
	/// </summary>
	public void Find(Transform pRoot)
	{
		_sequenceIn = FindSequence(pRoot, SEQUENCE_IN);
		_sequenceOut = FindSequence(pRoot, SEQUENCE_OUT);
	}

	static CalmefenSequencePlayer FindSequence(Transform pRoot, string pPath)
	{
		Transform target = pRoot.Find(pPath);
		return target == null ? null : target.GetComponent<CalmefenSequencePlayer>();
	}

	/// <summary>
	/// Starts a transition in or out, replacing the one under way; pOnComplete (may be null) runs
	/// when it finishes.
	/// </summary>
	public void Begin(bool pIn, Action pOnComplete)
	{
		Cancel();
		_onComplete = pOnComplete;
		_startTime = Time.realtimeSinceStartup;

		CalmefenSequencePlayer sequence = pIn ? _sequenceIn : _sequenceOut;
		if (sequence != null)
		{
			sequence.Play();
		}
	}

	/// <summary>
	/// pOnComplete runs too when the transition under way finishes.
	/// </summary>
	public void Join(Action pOnComplete)
	{
		_onComplete += pOnComplete;
	}

	/// <summary>
	/// Stops the sequences and drops the callback.
	/// </summary>
	public void Cancel()
	{
		if (_sequenceIn != null)
		{
			_sequenceIn.Stop();
		}
		if (_sequenceOut != null)
		{
			_sequenceOut.Stop();
		}
		_onComplete = null;
	}

	/// <summary>
	/// A transition takes at least until the next frame, and lasts while its sequence plays.
	/// </summary>
	public bool IsFinished(bool pIn)
	{
		CalmefenSequencePlayer sequence = pIn ? _sequenceIn : _sequenceOut;
		return Time.realtimeSinceStartup > _startTime && (sequence == null || !sequence.isPlaying || !sequence.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Runs the callback once.
	/// </summary>
	public void Complete()
	{
		Action callback = _onComplete;
		_onComplete = null;
		if (callback != null)
		{
			callback();
		}
	}
}
