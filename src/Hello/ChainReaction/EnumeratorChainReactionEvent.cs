/*
 * Advances the wrapped enumerator one step per CheckComplete call and completes when MoveNext
 * returns false. Yielded values are never read, and End drops the reference.
 */
using System.Collections;

namespace Hello.ChainReaction
{
	public class EnumeratorChainReactionEvent : IChainReactionEvent
	{
		public ITimeProvider timeProvider {get;set;}

		public void Begin()
		{
		}

		public void Update()
		{
		}

		public void End()
		{
			_enumerator = null;
		}

		public bool CheckComplete()
		{
			return _enumerator.MoveNext() == false;
		}

		IEnumerator _enumerator;

		public EnumeratorChainReactionEvent(IEnumerator pEnumerator)
		{
			_enumerator = pEnumerator;
		}
	}
}
