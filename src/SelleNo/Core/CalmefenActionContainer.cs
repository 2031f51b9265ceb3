/*
 * Places one action on a sequence timeline and, on each time step, decides whether the action is
 * entered, driven or left. isInside records whether the previous step ended within the span.
 */
using System;
using UnityEngine;
using SelleNo.Actions;

namespace SelleNo.Core
{
	[Serializable]
	public class CalmefenActionContainer
	{
		public CalmefenAction action;
		public float heightPos;

		public float begin;
		public float end;
		public float duration { get { return end - begin; } }

		private bool isInside = false;
		
		public CalmefenActionContainer()
		{
		}
		
		public void Initialize()
		{
			action.InitializeCurve();
			action.OnInitialize();
		}
		
		public void Reset()
		{
			isInside = false;
		}
		
		public void Update( float fromTime, float toTime )
		{
			bool isTimeForward = toTime >= fromTime;
			bool isTimeToEnter = false;
			bool isTimeToExit = false;
			bool isForceEvent = false;
			
			if ( !isInside )
			{
				// Forward steps enter at begin; backward steps enter at end.
				if ( ( isTimeForward && fromTime <= begin && toTime >= begin ) || ( !isTimeForward && ( fromTime >= end && toTime <= end ) ) )
				{
					isTimeToEnter = true;
					isInside = true;
				}
			}

			if ( isInside )
			{
				if ( ( isTimeForward && fromTime <= end && toTime >= end ) || ( !isTimeForward && ( fromTime >= begin && toTime <= begin ) ) )
				{
					isTimeToExit = true;
					isInside = false;
				}
			}
			
			// Example with begin 2 and end 5: a step from 4 to 6 exits but still drives OnAction
			// with 0.67 to 1 before OnActionLeave, so the action ends on its final value; a step
			// from 1 to 6 enters and exits at once with 0 to 1.
			isForceEvent = isTimeToEnter || isTimeToExit || ( toTime >= begin && toTime <= end );
			
			if ( isTimeToEnter )
			{
				action.OnActionEnter();
			}

			if ( isForceEvent )
			{
				// A zero-length span maps to 0, which avoids dividing by zero.
				float relativeFromTime = duration == 0f ? 0f : Mathf.Clamp01( ( fromTime - begin ) / duration );
				float relativeToTime = duration == 0f ? 0f : Mathf.Clamp01( ( toTime - begin ) / duration );
				
				relativeFromTime = action.curve.Evaluate( relativeFromTime );
				relativeToTime = action.curve.Evaluate( relativeToTime );
				
				action.OnAction( relativeFromTime, relativeToTime );
			}
			
			if ( isTimeToExit )
			{
				action.OnActionLeave();
			}
		}
	}
}
