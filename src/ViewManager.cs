using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the GUI scene. It owns the views below it, hides them all when it loads, and shows
/// or hides them on the states' behalf.
/// </summary>
public class ViewManager : MonoBehaviour
{
	private List<View> _views = new List<View>();

	/// <summary>
	/// Takes in every view below this object (inactive ones too); each is validated and hidden.
	/// </summary>
	void Awake()
	{
		_views.AddRange(GetComponentsInChildren<View>(true));
		foreach (View view in _views)
		{
			// Its elements must be looked up before a state uses them, even if the view has
			// never been active for its own Awake to run.
			view.EnsureValidated();
			view.Hide();
		}
	}

	/// <summary>
	/// The first view of type T, or null (logged) when there is none.
	/// </summary>
	public T GetView<T>() where T : View
	{
		T result = _views.Find(p => p is T) as T;
		if (result == null)
		{
			Debug.LogError("ViewManager has no view " + typeof(T).Name);
		}
		return result;
	}

	/// <summary>
	/// Shows exactly the given views: those not showing transition in, every other showing view
	/// transitions out. No arguments hides every view.
	/// </summary>
	public void SetShowingViews(params View[] pViews)
	{
		foreach (View view in _views)
		{
			if (Array.IndexOf(pViews, view) < 0 && (view.state == View.State.SHOW || view.state == View.State.SHOWING))
			{
				view.TransitionOut();
			}
		}

		foreach (View view in pViews)
		{
			if (view.state == View.State.HIDING || view.state == View.State.TRANSITIONING_OUT)
			{
				view.TransitionIn();
			}
		}
	}

	public void TransitionIn(View pView)
	{
		pView.TransitionIn();
	}

	/// <summary>
	/// Shows pView; pOnComplete runs once it is in.
	/// </summary>
	public void TransitionIn(View pView, Action pOnComplete)
	{
		pView.TransitionIn(pOnComplete);
	}

	public void TransitionOut(View pView)
	{
		pView.TransitionOut();
	}

	/// <summary>
	/// True while any view is transitioning in or out.
	/// </summary>
	public bool IsTransitioning()
	{
		return _views.Exists(p => p.state == View.State.SHOWING || p.state == View.State.TRANSITIONING_OUT);
	}

	/// <summary>
	/// The views that are not hidden, for a host that shows the screen.
	/// </summary>
	public View[] GetShowingViews()
	{
		return _views.FindAll(p => p.state != View.State.HIDING).ToArray();
	}
}
