/*
 * Keeps one visual per data element. SetData pools surplus active visuals with onExit, takes
 * pooled or newly allocated ones for any shortfall with onEnter, then calls onUpdate with each
 * data item, its visual and its index. All four callbacks must be assigned, and AssertState only
 * logs an error when one is missing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Hello.Collections
{
	public class ManagedPool<DataType, VisualType>
	{
		#region Events
		public Func<VisualType> allocateItem;
		public Action<VisualType> onEnter;
		public Action<VisualType> onExit;
		public Action<DataType, VisualType, int> onUpdate;
		#endregion

		List<VisualType> _pooledItems = new List<VisualType>();
		List<VisualType> _activeItems = new List<VisualType>();

		void AssertState()
		{
			if ( allocateItem == null || onEnter == null || onExit == null || onUpdate == null )
			{
				Debug.LogError("ALL CALLBACKS MUST BE CONNECTED");
			}
		}

		public void ExpandPool(int pCount)
		{
			AssertState();
			for (int i = 0; i < pCount; i++)
			{
				PoolItem(allocateItem());
			}
		}

		void PoolItem(VisualType pObject)
		{
			if ( _activeItems.Contains(pObject) )
			{
				_activeItems.Remove(pObject);
				onExit(pObject);
			}

			_pooledItems.Add(pObject);
		}

		void FetchItem()
		{
			int index = _pooledItems.Count - 1;
			if (index < 0)
			{
				ExpandPool(1);
				index = _pooledItems.Count - 1;
			}

			var result = _pooledItems[index];
			_pooledItems.RemoveAt(index);
			_activeItems.Add(result);
			onEnter(result);
		}

		public void SetData( DataType[] pData )
		{
			AssertState();

			// Trims from the end of the active list, so visuals at lower indices keep their data
			// slot. For example, with 5 active visuals and 3 data items, indices 4 and 3 are
			// pooled.
			while (_activeItems.Count > pData.Length )
			{
				var item = _activeItems[_activeItems.Count-1];
				PoolItem(item);
			}

			while ( _activeItems.Count < pData.Length )
			{
				FetchItem();
			}

			for (int i = 0; i < pData.Length; i++)
			{
				onUpdate(pData[i], _activeItems[i], i);
			}
		}
	}
}
