/*
 * Base of every timeline action: a lookup name, a curve that remaps its relative time, and the
 * lifecycle hooks that a container or sequence calls.
 */
using UnityEngine;

namespace SelleNo.Core
{
	public abstract class CalmefenAction : MonoBehaviour
	{
		public string action = string.Empty;
		public AnimationCurve curve;

		protected CalmefenAction()
		{
		}
		public void InitializeCurve()
		{
			// A missing or keyless curve becomes the identity ramp from 0 to 1.
			if ( curve == null || curve.length == 0 )
			{
				curve = AnimationCurve.Linear(0, 0, 1f, 1f);
			}
		}
		
		public abstract void OnInitialize();
		public abstract void OnActionEnter();
		public abstract void OnAction( float fromTime, float toTime );
		public abstract void OnActionPause();
		public abstract void OnActionLeave();
		public abstract float GetContentDuration();
	}
}
