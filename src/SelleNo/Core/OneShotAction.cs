/*
 * An action that fires its parameterless OnAction once, when entered, and ignores time. Its other
 * hooks do nothing and its content duration is 1.
 */
using UnityEngine;

namespace SelleNo.Core
{
	public abstract class OneShotAction : CalmefenAction
	{
		protected OneShotAction()
		{
		}

		public override void OnInitialize()
		{
			
		}
		
		public override void OnAction( float fromTime, float toTime )
		{
		}
		
		public override void OnActionPause()
		{
		}
		
		public override void OnActionLeave()
		{
		}
		
		public override void OnActionEnter()
		{
			OnAction();
		}

		protected abstract void OnAction();
		
		public override float GetContentDuration()
		{
			return 1f;
		}
	}
}
