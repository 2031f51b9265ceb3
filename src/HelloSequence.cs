using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the sequences. Play runs PreSequence, then SequenceRoutine as a coroutine, then
/// PostSequence; isPlaying is true from Play until PostSequence has run.
/// </summary>
public abstract class HelloSequence : MonoBehaviour
{
	/// <summary>
	/// Length of one play in seconds, set by the subclass in Initialize.
	/// </summary>
	protected float length;

	public bool isPlaying { get; private set; }

	bool _isInitialized;
	// Raised by every Play, Rewind and stop, so a routine that is no longer current ends quietly.
	int _playId;

	void Awake()
	{
		EnsureInitialized();
	}

	/// <summary>
	/// A running play is stopped and this one starts over. On an inactive object, where no
	/// coroutine can run, the sequence jumps straight to its end.
	/// </summary>
	public void Play()
	{
		EnsureInitialized();
		int id = ++_playId;
		isPlaying = true;

		PreSequence();

		if (!gameObject.activeInHierarchy)
		{
			SampleEnd();
			Finish(id);
			return;
		}

		StartCoroutine(PlayRoutine(id));
	}

	/// <summary>
	/// Stops a running play without PostSequence and samples the start.
	/// </summary>
	public virtual void Rewind()
	{
		_playId++;
		isPlaying = false;
		SampleStart();
	}

	/// <summary>
	/// Coroutines stop with the object, so a play cut short by deactivation is finished at once.
	/// </summary>
	void OnDisable()
	{
		if (isPlaying)
		{
			SampleEnd();
			Finish(_playId);
		}
	}

	protected virtual void Initialize()
	{
	}

	protected virtual void PreSequence()
	{
	}

	protected virtual IEnumerator SequenceRoutine()
	{
		yield break;
	}

	protected virtual void PostSequence()
	{
	}

	protected virtual void SampleStart()
	{
	}

	protected virtual void SampleEnd()
	{
	}

	IEnumerator PlayRoutine(int pId)
	{
		IEnumerator routine = SequenceRoutine();

		while (pId == _playId && routine.MoveNext())
		{
			yield return routine.Current;
		}

		Finish(pId);
	}

	void Finish(int pId)
	{
		if (pId != _playId || !isPlaying)
		{
			return;
		}

		int finishedId = ++_playId;
		PostSequence();
		// PostSequence may already have started the next play.
		if (finishedId == _playId)
		{
			isPlaying = false;
		}
	}

	void EnsureInitialized()
	{
		if (!_isInitialized)
		{
			_isInitialized = true;
			Initialize();
		}
	}
}
