// Stand-in for 2D Toolkit's UI manager, written for this project from the way the game's code
// uses it. It is not 2D Toolkit's code: it only tracks the held items and raises OnInputUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single UI manager, made on demand on a GameObject "tk2dUIManager" that survives scene
/// loads. Raises OnInputUpdate every frame (in Update) while any tk2dUIItem is held.
/// </summary>
public class tk2dUIManager : MonoBehaviour
{
	private static tk2dUIManager _instance;

	[field: NonSerialized] public event Action OnInputUpdate;

	[NonSerialized] private List<tk2dUIItem> _pressedItems = new List<tk2dUIItem>();

	/// <summary>
	/// The manager; made when there is none.
	/// </summary>
	public static tk2dUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject managerObject = new GameObject("tk2dUIManager");
				DontDestroyOnLoad(managerObject);
				_instance = managerObject.AddComponent<tk2dUIManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The manager, or null when there is none (or it has been destroyed).
	/// </summary>
	public static tk2dUIManager Instance__NoCreate
	{
		get { return _instance; }
	}

	internal void AddPressedItem(tk2dUIItem pItem)
	{
		_pressedItems.Add(pItem);
	}

	internal void RemovePressedItem(tk2dUIItem pItem)
	{
		_pressedItems.Remove(pItem);
	}

	void Update()
	{
		_pressedItems.RemoveAll(p => p == null);
		if (_pressedItems.Count > 0 && OnInputUpdate != null)
		{
			OnInputUpdate();
		}
	}

	/// <summary>
	/// The camera that shows pControl: the first Camera on it or its parents, else Camera.main.
	/// </summary>
	public Camera GetUICameraForControl(GameObject pControl)
	{
		for (Transform t = pControl == null ? null : pControl.transform; t != null; t = t.parent)
		{
			Camera found = t.GetComponent<Camera>();
			if (found != null)
			{
				return found;
			}
		}
		return Camera.main;
	}
}
