/*
 * Draws items at random without replacement, moving each drawn item to a discard list. An empty
 * deck swaps roles with the discards. Draw returns default(T) only when both lists are empty.
 */
using System.Collections.Generic;

namespace Hello.Collections
{
	public class ListDeck<T>
	{
		List<T> _deck;
		List<T> _disposed = new List<T>();

		public ListDeck( List<T> pList )
		{
			_deck = pList;
		}

		public ListDeck()
		{
			_deck = new List<T>();
		}

		public void AddToDeck( T pItem )
		{
			_deck.Add(pItem);
		}

		public void AddToDisposedDeck( T pItem )
		{
			_disposed.Add(pItem);
		}

		public T Draw()
		{
			if ( _deck.Count == 0)
			{
				var temp = _deck;
				_deck = _disposed;
				_disposed = temp;
			}

			if (_deck.Count == 0)
			{
				return default(T);
			}

			var index = UnityEngine.Random.Range(0, _deck.Count);
			var drawn = _deck[index];

			_deck.RemoveAt(index);
			_disposed.Add(drawn);

			return drawn;
		}
	}
}
