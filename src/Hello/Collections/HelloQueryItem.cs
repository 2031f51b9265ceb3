/*
 * Pooled, single-use wrapper over a List<T>. Each query copies selected or transformed items into
 * a fresh instance from QueryItemPool, returns the current instance to the pool, and hands back
 * the new one, so calls chain. Terminal reads and writes also return the current instance to the
 * pool. After any call, the old reference must not be used: the next Fetch of that type reuses it,
 * and Fetch clears its items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Hello.Collections
{
	public class HelloQueryItem<T>
	{
		/// <summary>
		/// True while the instance sits in the pool. QueryItemPool reads it to refuse a second
		/// return.
		/// </summary>
		internal bool isPooled = true;

		private List<T> _items = new List<T>();

		#region Query

		public T this[int pIndex]
		{
			get
			{
				return _items[pIndex];
			}
			set
			{
				_items[pIndex] = value;
			}
		}

		public HelloQueryItem<T> FindAll(Predicate<T> pPredicate)
		{
			var newQueryItem = Fetch<T>();
			for (int i = 0; i < _items.Count; i++)
			{
				if (pPredicate(_items[i]))
				{
					newQueryItem._items.Add(_items[i]);
				}
			}
			Dispose();
			return newQueryItem;
		}

		public HelloQueryItem<T> GetRange(int pIndex, int pCount)
		{
			var newQueryItem = Fetch<T>();
			// Bounds are checked only by the list indexer. For example, pIndex 2 and pCount 3 copy
			// items 2, 3 and 4.
			for (int i = 0; i < pCount; i++)
			{
				newQueryItem._items.Add(_items[i + pIndex]);
			}
			Dispose();
			return newQueryItem;
		}

		public HelloQueryItem<T2> ConvertAll<T2>(Func<T, T2> pConverter)
		{
			var newQueryItem = Fetch<T2>();
			for (int i = 0; i < _items.Count; i++)
			{
				newQueryItem._items.Add(pConverter(_items[i]));
			}
			Dispose();
			return newQueryItem;
		}
		
		public HelloQueryItem<T> Map(Func<T, T> pFunc)
		{
			var newQueryItem = Fetch<T>();
			for (int i = 0; i < _items.Count; i++)
			{
				newQueryItem._items.Add(pFunc(_items[i]));
			}
			Dispose();
			return newQueryItem;
		}

		public T GetFirst()
		{
			var result = _items[0];
			Dispose();
			return result;
		}

		public T GetLast()
		{
			var result = _items[_items.Count - 1];
			Dispose();
			return result;
		}

		public T GetRandom()
		{
			var rnd = UnityEngine.Random.Range(0, _items.Count);
			var result = _items[rnd];

			Dispose();
			return result;
		}

		/// <summary>
		/// Draws pCount distinct positions from a pooled copy without replacement, leaving the
		/// source order intact. pCount must not exceed Count.
		/// </summary>
		public HelloQueryItem<T> GetRandom(int pCount)
		{
			var newQueryItem = Fetch<T>();
			var copy = Fetch<T>(_items);
			for (int i = 0; i < pCount; i++)
			{
				var rnd = UnityEngine.Random.Range(0, copy._items.Count);
				newQueryItem._items.Add(copy._items[rnd]);
				copy._items.RemoveAt(rnd);
			}

			copy.Dispose();
			Dispose();
			return newQueryItem;
		}

		#endregion

		#region Write

		/// <summary>
		/// Copies at most pResult.Length items and returns how many were written. Later array slots
		/// are left untouched.
		/// </summary>
		public int Write(T[] pResult)
		{
			int i = 0;
			for (; i < pResult.Length && i < _items.Count; i++)
			{
				pResult[i] = _items[i];
			}
			Dispose();
			return i;
		}

		/// <summary>
		/// Replaces pResult's contents. WriteAdditive appends instead.
		/// </summary>
		public void Write(IList<T> pResult)
		{
			pResult.Clear();
			for (int i = 0; i < _items.Count; i++)
			{
				pResult.Add(_items[i]);
			}
			Dispose();
		}

		public void WriteAdditive(List<T> pResult)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				pResult.Add(_items[i]);
			}
			Dispose();
		}

		#endregion

		/// <summary>
		/// Generic in Q independently of T, so a chain of any type can be started through any
		/// HelloQueryItem&lt;X&gt;.
		/// </summary>
		public static HelloQueryItem<Q> Fetch<Q>(IList<Q> pData)
		{
			var q = Fetch<Q>();
			q._items.AddRange(pData);

			return q;
		}

		/// <summary>
		/// Returned instances keep their old items, so the list is emptied on every fetch.
		/// </summary>
		public static HelloQueryItem<Q> Fetch<Q>()
		{
			var q = QueryItemPool<Q>.Fetch();
			q._items.Clear();

			return q;
		}

		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		public void Dispose()
		{
			QueryItemPool<T>.Return(this);
		}
	}
}
