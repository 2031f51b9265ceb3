// Stand-in for 2D Toolkit's UI item, written for this project from the way the game's code uses
// it. It is not 2D Toolkit's code. There is no pointer or hit testing: the host presses, moves and
// releases a touch on an item with SimulatePress, SimulateMove and SimulateRelease.
using System;
using UnityEngine;

/// <summary>
/// Something that can be touched. A press raises OnDown; the release raises OnUp. While it is held the tk2dUIManager raises OnInputUpdate every frame.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	// Handlers and the touch belong to this item: Instantiate does not copy them.
	[field: NonSerialized] public event Action OnDown;
	[field: NonSerialized] public event Action OnUp;

	[NonSerialized] private tk2dUITouch _touch;
	[NonSerialized] private bool _isPressed;

	/// <summary>
	/// The touch that holds the item, or held it last.
	/// </summary>
	public tk2dUITouch Touch
	{
		get { return _touch; }
	}

	#region Host input
	/// <summary>
	/// A touch goes down on the item at screen position pPosition. Returns false, and nothing
	/// happens, when the item is already held, disabled or inactive.
	/// </summary>
	public bool SimulatePress(Vector2 pPosition)
	{
		if (_isPressed || !enabled || !gameObject.activeInHierarchy)
		{
			return false;
		}

		_touch = new tk2dUITouch(pPosition);
		_isPressed = true;
		tk2dUIManager.Instance.AddPressedItem(this);

		if (OnDown != null)
		{
			OnDown();
		}
		return true;
	}

	/// <summary>
	/// The holding touch moves to pPosition; ignored when the item is not held.
	/// </summary>
	public void SimulateMove(Vector2 pPosition)
	{
		if (!_isPressed)
		{
			return;
		}

		_touch.position = pPosition;
	}

	/// <summary>
	/// The holding touch is lifted: OnUp. Ignored when the item is not held.
	/// </summary>
	public void SimulateRelease()
	{
		if (!_isPressed)
		{
			return;
		}

		_isPressed = false;
		RemoveFromManager();

		if (OnUp != null)
		{
			OnUp();
		}
	}
	#endregion

	/// <summary>
	/// An item that is disabled or deactivated while held loses its touch without any event.
	/// </summary>
	void OnDisable()
	{
		if (_isPressed)
		{
			_isPressed = false;
			RemoveFromManager();
		}
	}

	void RemoveFromManager()
	{
		// Does not create a manager while objects are torn down.
		tk2dUIManager manager = tk2dUIManager.Instance__NoCreate;
		if (manager != null)
		{
			manager.RemovePressedItem(this);
		}
	}
}
