/*
 * Base for actions that blend a value of type T between from and to. Subclasses read the live
 * value with CurrentValue and write each blend with ApplyValues.
 */
using UnityEngine;
using SelleNo.Core;

namespace SelleNo.Actions
{
	public abstract class SimpleCurvedAction<T> : CalmefenAction
	{
		[SerializeField]
		public T from;

		[SerializeField]
		public T to;

		public bool ignoreSourcePosition;

		T sampledFrom;
		T sampledTo;

		protected SimpleCurvedAction()
		{
		}

		public override void OnInitialize()
		{
		}
		
		public override void OnActionEnter()
		{
			// With ignoreSourcePosition set, both ends start as the live value. OnAction then
			// swaps in the configured end being headed toward, so playing forward blends from the
			// captured value to "to", and playing backward blends from the captured value to
			// "from".
			sampledFrom = ignoreSourcePosition ? CurrentValue() : from; 
			sampledTo = ignoreSourcePosition ? CurrentValue() : to;
		}

		protected abstract T CurrentValue();
		protected abstract void ApplyValues( T from, T to, float time );
		
		public override void OnAction( float fromTime, float toTime )
		{
			bool isTimeForward = fromTime <= toTime;
			
			if ( isTimeForward )
			{
				sampledTo = to;
			}
			else
			{
				sampledFrom = from;
			}
			
			// toTime here is the container's curve-mapped relative time, from 0 to 1.
			ApplyValues( sampledFrom, sampledTo, toTime );
		}

		public override void OnActionPause()
		{
		}
		
		public override void OnActionLeave()
		{
		}
	}
}
