/*
 * One pool. GetOrCreate reuses the most recently returned item, or builds one from Prefab through
 * CreateFunction, then runs SetupFunction on any non-null result. Return stores the item and runs
 * CleanupFunction. With no stock and no CreateFunction, GetOrCreate logs an error and returns
 * default(T).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hello.Collections
{
	public class PoolCollection<T>
	{
		public T Prefab;
		public List<T> Available = new List<T>();
		public Action<T> CleanupFunction;
		public Action<T> SetupFunction;
		public Func<T, T> CreateFunction;
					
		public T GetOrCreate()
		{
			T newObject = default(T);
			if ( Available.Count > 0 )
			{
				newObject = Available[Available.Count - 1];
				Available.RemoveAt(Available.Count - 1);
			}
			else
			{
				if (CreateFunction == null)
				{
					Debug.LogError("No CreateFunction");
				}
				else
				{
					newObject = CreateFunction(Prefab);
				}
			}

			if (newObject != null && SetupFunction != null )
			{
				SetupFunction(newObject);
			}
			return newObject;
		}

		public void Return( T pObject )
		{
			Available.Add(pObject);
			if (CleanupFunction != null)
			{
				CleanupFunction(pObject);
			}
		}
	}
}
