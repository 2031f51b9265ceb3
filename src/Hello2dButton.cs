using System;
using Hello.Validation;
using UnityEngine;

/// <summary>
/// A button driven by the tk2dUIItem on its object: a press calls OnDown, the release OnUp and
/// then OnClicked, which invokes onClicked. A disabled or inactive button ignores input.
/// </summary>
[RequireComponent(typeof(tk2dUIItem))]
public class Hello2dButton : ValidatableMonoBehaviour
{
	/// <summary>
	/// Invoked on every click; may be null. Like the rest of the input state it is not copied by
	/// Instantiate.
	/// </summary>
	[NonSerialized] public Action onClicked;

	[NonSerialized] private tk2dUIItem _uiItem;
	[NonSerialized] private bool _isPressed;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		_uiItem = GetComponent<tk2dUIItem>();
		ValidateNotNull(_uiItem, typeof(tk2dUIItem), string.Empty);
	}

	/// <summary>
	/// Input reaches the button only while it is enabled and active.
	/// </summary>
	void OnEnable()
	{
		_uiItem = GetComponent<tk2dUIItem>();
		_uiItem.OnDown += HandleDown;
		_uiItem.OnUp += HandleUp;
	}

	/// <summary>
	/// A button disabled while held is let go without a click.
	/// </summary>
	void OnDisable()
	{
		_uiItem.OnDown -= HandleDown;
		_uiItem.OnUp -= HandleUp;

		if (_isPressed)
		{
			_isPressed = false;
			OnUp();
		}
	}

	void HandleDown()
	{
		_isPressed = true;
		OnDown();
	}

	void HandleUp()
	{
		_isPressed = false;
		OnUp();
		OnClicked();
	}

	protected virtual void OnDown()
	{
	}

	protected virtual void OnUp()
	{
	}

	/// <summary>
	/// Invokes onClicked when it is set.
	/// </summary>
	protected virtual void OnClicked()
	{
		if (onClicked != null)
		{
			onClicked();
		}
	}
}
