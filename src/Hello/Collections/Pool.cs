/*
 * Registry of pools keyed by item type, then by string key. Each (type, key) pair gets its own
 * PoolCollection<T>, created on first lookup. AddPrefab configures a collection and warms it by
 * creating pPreInstantiateCount items and returning them all, which runs the setup and cleanup
 * callbacks on each item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hello.Collections
{
	public class Pool
	{
		Dictionary< Type, Dictionary<string, object>> _collection = new Dictionary<Type, Dictionary<string, object>>();

		public void AddPrefab<T>(T pPrefab, string pKey, Action<T> pSetupFunction, Action<T> pCleanupFunction, Func<T,T> pCreateFunction, int pPreInstantiateCount)
		{
			var poolCollection = GetPoolCollection<T>(pKey);
			poolCollection.Prefab = pPrefab;
			poolCollection.CleanupFunction = pCleanupFunction;
			poolCollection.SetupFunction = pSetupFunction;
			poolCollection.CreateFunction = pCreateFunction;

			// All items are taken before any is returned. Returning each one inside the loop would
			// hand the same item back every time and create only one.
			var items = new List<T>();
			for ( int i = 0 ; i < pPreInstantiateCount ; i++)
			{
				items.Add(GetOrCreate<T>(pKey));
			}

			foreach (var item in items)
			{
				Return<T>(item, pKey);
			}
		}

		public void Return<T>(T pEntity, string pKey)
		{
			if ( pEntity == null)
			{
				return;
			}

			var poolCollection = GetPoolCollection<T>(pKey);
			poolCollection.Return(pEntity);
		}

		public T GetOrCreate<T>(string pKey)
		{
			var poolCollection = GetPoolCollection<T>(pKey);
			return poolCollection.GetOrCreate();
		}

		/// <summary>
		/// Creates missing entries, so even a lookup for an unknown key registers an empty
		/// collection. HasPoolCollection checks without creating.
		/// </summary>
		public PoolCollection<T> GetPoolCollection<T>(string pKey)
		{
			Dictionary<string, object> container = null; 
			if ( !_collection.TryGetValue( typeof(T), out container) )
			{
				container = new Dictionary<string, object>();
				_collection.Add(typeof(T), container);
			}
			
			if ( !container.ContainsKey(pKey) )
			{
				var poolCollection = new PoolCollection<T>();
				container[pKey] = poolCollection;
			}

			return (PoolCollection<T>)container[pKey];
		}

		public bool HasPoolCollection<T>( string pKey )
		{
			Dictionary<string, object> container = null; 
			if ( !_collection.TryGetValue( typeof(T), out container) )
			{
				return false;
			}

			if ( !container.ContainsKey(pKey) )
			{
				return false;
			}
			return true;
		}
	}
}
