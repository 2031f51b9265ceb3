/*
 * Moves a sequence toward targetPosition, a normalized 0–1 point. Each frame it feeds the gap
 * between target and position into a VectorPID and advances by the scaled output instead of by a
 * fixed speed.
 */
using UnityEngine;
using SelleNo.Core;
using Hello;

namespace SelleNo
{
	[RequireComponent( typeof( CalmefenSequence ) )]
	public class CalmefenSequencePIDPlayer : MonoBehaviour
	{
		public CalmefenSequence sequence;
		public float force = 1.0f;

		public float targetPosition;
		public float position;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		
		public VectorPID pid;
		
		private float lastUpdate;
		private float fromTime;
		private float toTime;

 		private System.Func<float> Now = new TickTime().Now;
		
		private void Awake()
		{
			sequence = GetComponent<CalmefenSequence>();
			sequence.OnInitialize();
			
			lastUpdate = Now();

			ResetPID();
		}
		
		private void OnEnable()
		{
			lastUpdate = Now();
		}
		
		private void Update()
		{
			float now = Now();
			float deltaTime = now - lastUpdate;

			
			float positionError = targetPosition - position;
			
			float positionChange = pid.Update( positionError, deltaTime );
			
			float distance = positionChange * force;
			
			fromTime = toTime;
			// The output times force is a rate in content seconds, and dividing by length turns it
			// into a fraction: with length 4, a rate of 2 over 0.5 s adds 0.25.
			toTime += ( deltaTime * distance / sequence.length );
			
			position = toTime;
			
			float time = sequence.curve.Evaluate( fromTime );
			float nextTime = sequence.curve.Evaluate( toTime );
			// Both times pass through the sequence curve and are clamped, so children never get
			// times outside 0–1.
			sequence.OnAction( Mathf.Clamp01( time ), Mathf.Clamp01( nextTime ) );

			lastUpdate = now;
		}

		public void ResetPID()
		{
			// Builds a fresh controller with the same three factors.
			pid = new VectorPID( pid.pFactor, pid.iFactor, pid.dFactor );
		}
		
		public void Sample( float from, float to )
		{
			ResetPID();
			
			targetPosition = to;
			sequence.Sample( from, to );
		}
	}
}
