/*
 * Completes once the owner's clock has advanced by the given duration since Begin. Update and End
 * do nothing.
 */
namespace Hello.ChainReaction
{
	public class ChainReactionDelayEvent : IChainReactionEvent
	{
		public ITimeProvider timeProvider {get;set;}

		private float _duration;
		private float _startTime;

		public ChainReactionDelayEvent(float pDuration)
		{
			_duration = pDuration;
		}
		
		public void Begin()
		{
			_startTime = timeProvider.Now();
		}

		public void End()
		{
			
		}

		public bool CheckComplete()
		{
			var elapsed = timeProvider.Now() - _startTime;
			return elapsed >= _duration;
		}

		public void Update()
		{
		}
	}
}
