/*
 * Static stock of HelloQueryItem<T> instances, one per T and shared by all its callers. Fetch
 * takes the last instance, growing the stock with a warning when empty. Return refuses, with an
 * error log, an item already marked pooled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Hello.Collections
{
	public static class QueryItemPool<T>
	{
		static List<HelloQueryItem<T>> _pool = new List<HelloQueryItem<T>>();

		public static void Init(int pPoolSize)
		{
			for (int i = 0; i < pPoolSize; i++)
			{
				_pool.Add(new HelloQueryItem<T>());
			}
		}

		public static HelloQueryItem<T> Fetch()
		{
			if (_pool.Count <= 0)
			{
				Debug.LogWarning("Increasing pool size for " + typeof(T).Name);
				// _pool.Count is zero here, so this adds three instances.
				Init(_pool.Count + 3);
			}
			var result = _pool[_pool.Count - 1];
			_pool.RemoveAt(_pool.Count - 1);
			result.isPooled = false;
			return result;
		}

		public static void Return( HelloQueryItem<T> pItem)
		{
			if ( pItem.isPooled )
			{
				Debug.LogError(" can't return item to pool. is already there");
				return;
			}
			pItem.isPooled = true;
			_pool.Add(pItem);
		}
	}
}
