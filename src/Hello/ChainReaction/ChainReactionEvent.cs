using System;

namespace Hello.ChainReaction
{
	/// <summary>
	/// A step made of delegates: OnBegin runs when the step begins, and the step completes once
	/// OnCheckComplete returns true, or on its first check when OnCheckComplete is not set.
	/// </summary>
	public class ChainReactionEvent : IChainReactionEvent
	{
		public ITimeProvider timeProvider {get;set;}

		public Action OnBegin;
		public Func<bool> OnCheckComplete;

		public void Begin()
		{
			if ( OnBegin != null )
			{
				OnBegin();
			}
		}

		public void Update()
		{
		}

		public void End()
		{
		}

		public bool CheckComplete()
		{
			if ( OnCheckComplete == null )
			{
				return true;
			}
			return OnCheckComplete();
		}
	}
}
