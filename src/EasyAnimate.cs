using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keyed channels eased on a time source. Setting a key replaces its channel; Update applies every
/// channel and drops the ones that have reached their end, after calling their onCompleted once.
/// </summary>
public class EasyAnimate
{
	/// <summary>
	/// One channel. The value is eased from startValue to endValue over duration seconds from
	/// StartTime and passed to setter, when both interpolator and setter are set. A duration of zero
	/// or less ends on the first Update.
	/// </summary>
	public class State<T> : IChannel
	{
		public float StartTime;
		public float duration;
		public T startValue;
		public T endValue;
		public Func<T, T, float, T> interpolator;
		public Action<T> setter;
		public Action onCompleted;

		bool IChannel.Apply(float pNow)
		{
			// Fraction of the duration elapsed, clamped to 0..1; for example 0.25 s into 0.5 s gives 0.5.
			float t = duration > 0f ? Mathf.Clamp01((pNow - StartTime) / duration) : 1f;

			if (interpolator != null && setter != null)
			{
				setter(interpolator(startValue, endValue, t));
			}

			return t >= 1f;
		}

		void IChannel.Complete()
		{
			if (onCompleted != null)
			{
				onCompleted();
			}
		}
	}

	interface IChannel
	{
		bool Apply(float pNow);
		void Complete();
	}

	Func<float> _timeProvider;
	Dictionary<string, IChannel> _channels = new Dictionary<string, IChannel>();
	List<string> _keys = new List<string>();

	/// <summary>
	/// Runs on scaled game time (Time.time).
	/// </summary>
	public EasyAnimate() : this(() => Time.time)
	{
	}

	public EasyAnimate(Func<float> pTimeProvider)
	{
		_timeProvider = pTimeProvider;
	}

	public float Now()
	{
		return _timeProvider();
	}

	public void Set<T>(string pKey, State<T> pState)
	{
		if (!_channels.ContainsKey(pKey))
		{
			_keys.Add(pKey);
		}
		_channels[pKey] = pState;
	}

	public void Clear()
	{
		_channels.Clear();
		_keys.Clear();
	}

	/// <summary>
	/// A finished channel is dropped before its onCompleted runs, so the callback may Set the same
	/// key again or Clear everything.
	/// </summary>
	public void Update()
	{
		if (_keys.Count == 0)
		{
			return;
		}

		float now = Now();
		string[] keys = _keys.ToArray();

		foreach (var key in keys)
		{
			IChannel channel;
			// A callback earlier in this pass may have removed or replaced it.
			if (!_channels.TryGetValue(key, out channel))
			{
				continue;
			}

			if (channel.Apply(now))
			{
				if (_channels[key] == channel)
				{
					_channels.Remove(key);
					_keys.Remove(key);
				}
				channel.Complete();
			}
		}
	}
}
