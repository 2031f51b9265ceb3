/*
 * Interpolates between two values over a duration through the supplied Lerp delegate. It passes
 * each Update's result to onChange and completes once the duration has passed since Begin.
 */
using System;

using UnityEngine;

namespace Hello.ChainReaction
{
	internal class ChainReactionLerpEvent<T> : IChainReactionEvent
	{
		public ITimeProvider timeProvider { get; set;}
		public delegate T LerpProvider(T pFrom, T pTo, float pQuota);
		public Action<T> onChange;

		private LerpProvider Lerp;
		private T _valueFrom;
		private T _valueTo;
		private float _duration;
		private float _startTime;

		public ChainReaction chainReaction { get; set; }

		public ChainReactionLerpEvent(T pValueFrom, T pValueTo, float pDuration, LerpProvider pLerp, Action<T> pOnChange)
		{
			_valueFrom = pValueFrom;
			_valueTo = pValueTo;
			_duration = pDuration;
			Lerp = pLerp;
			this.onChange = pOnChange;
		}

		public void Begin()
		{
			_startTime = timeProvider.Now();
		}

		public void Update()
		{
			// Progress is the time since Begin divided by the duration, clamped to 0..1. For
			// example, 0.5 s into a 2 s run gives Lerp(from, to, 0.25).
			var quota = Mathf.Clamp01((timeProvider.Now() - _startTime)/_duration);
			var value = Lerp(_valueFrom, _valueTo, quota);
			if ( onChange != null )
			{
				onChange(value);
			}
		}

		public void End()
		{
		}

		public bool CheckComplete()
		{
			return (timeProvider.Now() - _startTime) >= _duration;
		}
	}
}
