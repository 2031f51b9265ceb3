using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of the prefabs that Resources holds under a key. Get reuses an instance given back
/// through HelloPooledPrefab.ReturnToPool, or makes a new one; idle instances wait, inactive, under
/// a "[HelloPool]" root object. Destroyed instances are forgotten.
/// </summary>
public static class HelloPool
{
	const string ROOT_NAME = "[HelloPool]";

	static Dictionary<string, Stack<HelloPooledPrefab>> _idle = new Dictionary<string, Stack<HelloPooledPrefab>>();
	static Transform _root;

	public static bool CanSpawn(string pKey)
	{
		return GetPrefab(pKey) != null;
	}

	/// <summary>
	/// An active instance of the prefab under pKey, carrying a HelloPooledPrefab that knows the key;
	/// null when there is no such prefab.
	/// </summary>
	public static GameObject Get(string pKey)
	{
		HelloPooledPrefab pooled = TakeIdle(pKey);

		if (pooled == null)
		{
			GameObject prefab = GetPrefab(pKey);
			if (prefab == null)
			{
				Debug.LogWarning("HelloPool has no prefab for: " + pKey);
				return null;
			}

			GameObject instance = Object.Instantiate(prefab) as GameObject;
			instance.name = pKey;
			instance.transform.parent = root;
			pooled = instance.GetOrAddComponent<HelloPooledPrefab>();
			pooled.key = pKey;
		}

		pooled.isInPool = false;
		pooled.gameObject.SetActive(true);
		return pooled.gameObject;
	}

	/// <summary>
	/// Called by HelloPooledPrefab.ReturnToPool.
	/// </summary>
	internal static void Return(HelloPooledPrefab pPooled)
	{
		if (pPooled.isInPool)
		{
			return;
		}

		pPooled.isInPool = true;
		pPooled.gameObject.SetActive(false);
		// Back under the root, so it is not destroyed along with the object it was lent to.
		pPooled.transform.parent = root;

		Stack<HelloPooledPrefab> idle;
		if (!_idle.TryGetValue(pPooled.key, out idle))
		{
			idle = new Stack<HelloPooledPrefab>();
			_idle[pPooled.key] = idle;
		}
		idle.Push(pPooled);
	}

	static HelloPooledPrefab TakeIdle(string pKey)
	{
		Stack<HelloPooledPrefab> idle;
		if (_idle.TryGetValue(pKey, out idle))
		{
			while (idle.Count > 0)
			{
				HelloPooledPrefab pooled = idle.Pop();
				// Destroyed instances compare equal to null and are dropped here.
				if (pooled != null)
				{
					return pooled;
				}
			}
		}
		return null;
	}

	static GameObject GetPrefab(string pKey)
	{
		if (string.IsNullOrEmpty(pKey))
		{
			return null;
		}
		return Resources.Load(pKey) as GameObject;
	}

	static Transform root
	{
		get
		{
			if (_root == null)
			{
				GameObject rootObject = GameObject.Find(ROOT_NAME);
				if (rootObject == null)
				{
					rootObject = new GameObject(ROOT_NAME);
				}
				_root = rootObject.transform;
			}
			return _root;
		}
	}
}
