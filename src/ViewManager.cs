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

	void Awake()
	{
		CollectViews();
	}

	/// <summary>
	/// Takes in every view below this object (inactive ones too) that is not known yet; each is
	/// validated and hidden at once.
	/// </summary>
	void CollectViews()
	{
		View[] found = GetComponentsInChildren<View>(true);
		for (int i = 0; i < found.Length; i++)
		{
			if (!_views.Contains(found[i]))
			{
				_views.Add(found[i]);
				// Its elements must be looked up before a state uses them, even if the view has
				// never been active for its own Awake to run.
				found[i].EnsureValidated();
				found[i].Hide();
			}
		}
	}

	/// <summary>
	/// A view that is not below this manager is adopted as it is.
	/// </summary>
	void Register(View pView)
	{
		if (!_views.Contains(pView))
		{
			_views.Add(pView);
			pView.EnsureValidated();
		}
	}

	/// <summary>
	/// The first view of type T, or null (logged) when there is none.
	/// </summary>
	public T GetView<T>() where T : View
	{
		_views.RemoveAll(p => p == null);

		T result = FindView<T>();
		if (result == null)
		{
			// Views added below the manager after it loaded are picked up here.
			CollectViews();
			result = FindView<T>();
		}

		if (result == null)
		{
			Debug.LogError("ViewManager has no view " + typeof(T).Name);
		}
		return result;
	}

	T FindView<T>() where T : View
	{
		for (int i = 0; i < _views.Count; i++)
		{
			T view = _views[i] as T;
			if (view != null)
			{
				return view;
			}
		}
		return null;
	}

	/// <summary>
	/// Shows exactly the given views: those not showing transition in, every other showing view
	/// transitions out. No arguments hides every view.
	/// </summary>
	public void SetShowingViews(params View[] pViews)
	{
		List<View> wanted = new List<View>();
		if (pViews != null)
		{
			for (int i = 0; i < pViews.Length; i++)
			{
				if (pViews[i] != null && !wanted.Contains(pViews[i]))
				{
					wanted.Add(pViews[i]);
					Register(pViews[i]);
				}
			}
		}

		_views.RemoveAll(p => p == null);

		// A copy, since a callback may change the list.
		View[] views = _views.ToArray();
		foreach (View view in views)
		{
			if (!wanted.Contains(view) && (view.state == View.State.SHOW || view.state == View.State.SHOWING))
			{
				view.TransitionOut();
			}
		}

		foreach (View view in wanted)
		{
			if (view.state == View.State.HIDING || view.state == View.State.TRANSITIONING_OUT)
			{
				view.TransitionIn();
			}
		}
	}

	public void TransitionIn(View pView)
	{
		TransitionIn(pView, null);
	}

	/// <summary>
	/// Shows pView; pOnComplete runs once it is in.
	/// </summary>
	public void TransitionIn(View pView, Action pOnComplete)
	{
		if (pView == null)
		{
			Debug.LogError("ViewManager.TransitionIn without a view");
			return;
		}

		Register(pView);
		pView.TransitionIn(pOnComplete);
	}

	public void TransitionOut(View pView)
	{
		TransitionOut(pView, null);
	}

	/// <summary>
	/// Hides pView; pOnComplete runs once it is hidden.
	/// </summary>
	public void TransitionOut(View pView, Action pOnComplete)
	{
		if (pView == null)
		{
			Debug.LogError("ViewManager.TransitionOut without a view");
			return;
		}

		Register(pView);
		pView.TransitionOut(pOnComplete);
	}

	/// <summary>
	/// True while any view is transitioning in or out.
	/// </summary>
	public bool IsTransitioning()
	{
		for (int i = 0; i < _views.Count; i++)
		{
			View view = _views[i];
			if (view != null && (view.state == View.State.SHOWING || view.state == View.State.TRANSITIONING_OUT))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The views that are not hidden, for a host that shows the screen.
	/// </summary>
	public View[] GetShowingViews()
	{
		return _views.FindAll(p => p != null && p.state != View.State.HIDING).ToArray();
	}
}
