/*
 * Runs queued events one at a time. Add makes this object each event's clock and appends the
 * event. Each unpaused Update ticks the current event, and once that event reports complete, ends
 * it and begins the next. Update can be called every frame or driven as a coroutine through
 * GetEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hello.ChainReaction
{
	public class ChainReaction : ITimeProvider
	{
		/// <summary>
		/// Clock behind Now(). It defaults to unscaled real time, so delays ignore Time.timeScale.
		/// </summary>
		public Func<float> timeProvider = () =>
		{
			return Time.realtimeSinceStartup;
		};

		private bool _isPaused;
		public bool isPaused
		{
			get
			{
				return _isPaused;
			}
		}

		ChainReactionEventList _list = new ChainReactionEventList();

		public void Clear()
		{
			_list.Clear();
		}

		public void Add( IChainReactionEvent pEvent )
		{
			pEvent.timeProvider = this;
			_list.Add( pEvent );
		}

		public void AddDelay( float pTime = 0.1f )
		{
			Add(new ChainReactionDelayEvent(pTime));
		}

		public void AddAction( Action pAction )
		{
			Add(new ChainReactionEvent() { OnBegin = () => { pAction.Invoke(); }});
		}

		public void AddCalmefenSequencePlayer( SelleNo.CalmefenSequencePlayer pPlayer )
		{
			Add( new ChainReactionEvent() { OnBegin = pPlayer.Play, OnCheckComplete = () => { return !pPlayer.isPlaying; } } );
		}

		public void WaitUntil( Func<bool> pCheckComplete )
		{
			Add( new ChainReactionEvent() { OnCheckComplete = pCheckComplete });
		}

		/// <summary>
		/// The returned callback sets a captured flag, and the queued wait completes on the first
		/// check after it is set. Invoking the callback before the wait is reached still counts.
		/// </summary>
		public Action WaitUntilActionIsInvoked()
		{
			bool isInvoked = false;
			Action action = () => { isInvoked = true; };
			Add(new ChainReactionEvent() { OnCheckComplete = () => isInvoked } );
			
			return action;
		}

		public void Enumerate( IEnumerator pEnumerator )
		{
			Add(new EnumeratorChainReactionEvent(pEnumerator));
		}

		public void AddLog( string pMessage )
		{
			Add( new ChainReactionEvent() { OnBegin = () => { Debug.Log(pMessage); } } );
		}

		public void Pause()
		{
			_isPaused = true;
		}

		public void Resume()
		{
			_isPaused = false;
		}

		/// <summary>
		/// Calls Update once per iteration and yields null between calls. It stops as soon as no
		/// events remain waiting in the list.
		/// </summary>
		public IEnumerator GetEnumerator ()
		{
			while ( _list.Count > 0 )
			{
				Update();
				yield return null;
			}
		}

		/// <summary>
		/// With no current event, this call only starts the next one. The first queued event
		/// therefore begins on one Update, and its own Update and CheckComplete run from the next
		/// call.
		/// </summary>
		public void Update()
		{
			if ( !_isPaused )
			{
				if ( _list.current != null )
				{
					_list.current.Update();
					if ( _list.current.CheckComplete() )
					{
						Next();
					}
				}
				else
				{
					Next();
				}	
			}
		}

		private void Next()
		{
			if ( _list.current != null )
			{
				_list.current.End();
			}

			_list.Next();
			if (_list.current != null)
			{
				_list.current.Begin();
			}
			else
			{
				Clear();
			}
		}

		/// <summary>
		/// Ends the current event without waiting for CheckComplete and begins the next, even while
		/// paused.
		/// </summary>
		public void SkipCurrent()
		{
			Next();
		}

		public float Now()
		{
			return timeProvider();
		}

		public int Length
		{
			get
			{
				return _list.Count;
			}
		}
	}
}
