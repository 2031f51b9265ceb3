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
	[NonSerialized] private bool _isSubscribed;
	[NonSerialized] private bool _isPressed;
	[NonSerialized] private bool _isClickPending;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		_uiItem = GetComponent<tk2dUIItem>();
		ValidateNotNull(_uiItem, typeof(tk2dUIItem), string.Empty);
	}

	void OnEnable()
	{
		Subscribe();
	}

	/// <summary>
	/// A button disabled while held is let go without a click.
	/// </summary>
	void OnDisable()
	{
		Unsubscribe();

		_isClickPending = false;
		if (_isPressed)
		{
			_isPressed = false;
			OnUp();
		}
	}

	void OnDestroy()
	{
		Unsubscribe();
	}

	void Subscribe()
	{
		if (_isSubscribed)
		{
			return;
		}

		if (_uiItem == null)
		{
			_uiItem = GetComponent<tk2dUIItem>();
		}
		if (_uiItem == null)
		{
			return;
		}

		_uiItem.OnDown += HandleDown;
		_uiItem.OnUp += HandleUp;
		_uiItem.OnClick += HandleClick;
		_isSubscribed = true;
	}

	void Unsubscribe()
	{
		if (!_isSubscribed)
		{
			return;
		}

		_isSubscribed = false;
		// The item may be gone already when the object is destroyed.
		if (!ReferenceEquals(_uiItem, null))
		{
			_uiItem.OnDown -= HandleDown;
			_uiItem.OnUp -= HandleUp;
			_uiItem.OnClick -= HandleClick;
		}
	}

	bool acceptsInput
	{
		get { return enabled && gameObject.activeInHierarchy; }
	}

	void HandleDown()
	{
		if (!acceptsInput || _isPressed)
		{
			return;
		}

		_isPressed = true;
		_isClickPending = false;
		OnDown();
	}

	void HandleUp()
	{
		if (!_isPressed)
		{
			return;
		}

		_isPressed = false;
		_isClickPending = acceptsInput;
		OnUp();
	}

	void HandleClick()
	{
		if (!_isClickPending)
		{
			return;
		}

		_isClickPending = false;
		if (acceptsInput)
		{
			OnClicked();
		}
	}

	/// <summary>
	/// True from a press until its release.
	/// </summary>
	public bool isPressed
	{
		get { return _isPressed; }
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
