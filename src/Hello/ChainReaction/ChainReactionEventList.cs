/*
 * Queue built on List: Next moves the head item into current and removes it from the list. When
 * the list is empty, Next sets current to null.
 */
using System.Collections.Generic;

namespace Hello.ChainReaction
{
	internal class ChainReactionEventList : List<IChainReactionEvent>
	{
		private IChainReactionEvent _current;
		public IChainReactionEvent current
		{
			get
			{
				return _current;
			}
		}

		public void Dispose()
		{
			_current = null;
		}

		public void Next()
		{
			if ( Count > 0 )
			{
				_current = this[0];
				RemoveAt(0);
			}
			else
			{
				_current = null;
			}
		}
	}
}
