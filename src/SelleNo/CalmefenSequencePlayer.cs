/*
 * Plays a sequence in real time at a signed speed. Play starts at 0, or at 1 when speed is
 * negative. Each Update advances a normalized time and passes the curve-mapped step to the
 * sequence, and playback ends once the previous time has passed the end in the direction of
 * travel. Pause, Stop, Finish and Toggle change that state, and Sample scrubs only while not
 * playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelleNo.Core;
using Hello;

namespace SelleNo
{
	[RequireComponent( typeof( CalmefenSequence ) )]
	public class CalmefenSequencePlayer : MonoBehaviour
	{
		public CalmefenSequence sequence;
		public float speed = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		private System.Func<float> Now = new TickTime().Now;
		private bool isPaused;
		private float lastUpdate;
		private float fromTime;
		private float toTime;
		private Action onComplete;
		
		private void Awake()
		{
			sequence = GetComponent<CalmefenSequence>();
			isPlaying = false;
			sequence.OnInitialize();
			lastUpdate = Now();
		}
		
		private void OnEnable()
		{
			lastUpdate = Now();
		}
		
		private void Update()
		{
			float deltaTime = Now() - lastUpdate;
			
			if ( isPlaying && !isPaused )
			{
				fromTime = toTime;
				// Normalized advance: with length 4, speed 1 and 0.5 s elapsed, this adds 0.125; a
				// negative speed runs backward.
				toTime += ( deltaTime * speed / sequence.length );
				
				bool isTimeForward = toTime >= fromTime;
				
				// Tests fromTime rather than toTime, so the step that crosses past 1 or 0 still
				// plays and the end is caught on the next frame.
				if ( ( isTimeForward && fromTime > 1f ) || ( !isTimeForward && fromTime < 0f ) )
				{
					sequence.OnActionLeave();
					isPlaying = false;
					
					if ( loop )
					{
						// isPlaying was just cleared, so Play restarts from the start with the
						// same callback.
						Play( onComplete );
					}
					else if ( onComplete != null )
					{
						onComplete();
					}
				}
				else
				{
					float time = sequence.curve.Evaluate( fromTime );
					float nextTime = sequence.curve.Evaluate( toTime );
					sequence.OnAction( time, nextTime );
				}
			}
			
			// Read every frame, even while paused or stopped, so resuming does not jump by the
			// idle time.
			lastUpdate = Now();
		}
		
		public void Toggle()
		{
			// Reversing while playing sends time back from where it is; when idle, playback starts
			// from the end that matches the new direction.
			speed = -speed;
			if ( !isPlaying )
			{
				Play();
			}
		}
		
		public void Play( Action onComplete )
		{
			// A call while paused only resumes playback; a call while already playing is ignored.
			if ( isPaused )
			{
				isPaused = false;
				return;
			}
			if ( isPlaying )
			{
				return;
			}

			bool isForward = speed >= 0f;
			float startTime = isForward ? 0 : 1f;
			
			fromTime = startTime;
			toTime = startTime;
			fromTime = toTime;
			
			sequence.OnActionEnter();
			
			isPlaying = true;
			
			this.onComplete = onComplete;
		}
		
		public void Play()
		{
			Play( null );
		}
		
		public void SetPlaying( bool b )
		{
			// With b true, a paused sequence resumes and a running one is left as it is; with b
			// false, a running sequence pauses.
			if ( isPlaying != b || isPaused == b )
			{
				if ( !b )
				{
					Pause();
				}
				else
				{
					PlayPause();
				}
			}
		}
		
		public void Pause()
		{
			if ( !isPlaying )
			{
				Debug.LogWarning( "Ignored pause call on sequence that is not playing." );
				return;
			}
			sequence.OnActionPause();
			isPaused = true;
		}
		
		public void PlayPause()
		{
			if ( isPaused || !isPlaying )
			{
				Play();
			}
			else
			{
				Pause();
			}
		}
		
		public void Stop()
		{
			if ( !isPlaying )
			{
				return;
			}
			
			isPlaying = false;
			isPaused = false;
			onComplete = null;
			
			sequence.Stop();
		}
		
		public void Finish()
		{
			if ( !isPlaying )
			{
				return;
			}
			
			// Cleared first because Sample refuses to run while playing.
			isPlaying = false;
			isPaused = false;
			
			if ( onComplete != null )
			{
				onComplete();
			}
			
			bool isPositiveDirection = speed >= 0f;
			
			if ( isPositiveDirection )
			{
				// Jumps from the current time to the end in the direction of travel, so every
				// remaining action reaches its final state.
				Sample( fromTime, 1f );
			}
			else
			{
				Sample( fromTime, 0f );
			}
			sequence.Stop();
		}
		
		public void Sample( float sampleFrom, float sampleTo )
		{
			if ( isPlaying )
			{
				Debug.LogWarning( "Ingored sample call on playing sequence." );
				return;
			}
			
			sequence.Sample( sampleFrom, sampleTo );
		}
		
		public void SampleStart()
		{
			Sample( 1f, 0f );
		}
		
		public void SampleEnd()
		{
			Sample( 0, 1f );
		}
		
		public IEnumerator WaitForEndOfSequence()
		{
			while ( isPlaying )
			{
				yield return null;
			}
		}
	}
}
