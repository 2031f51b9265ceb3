using System;
using System.Collections.Generic;
using Hello.Validation;
using UnityEngine;

/// <summary>
/// Base of the components that look up their elements and attributes in OnValidateComponent and
/// report what is missing. A component validates itself in Awake unless it was validated before.
/// </summary>
public abstract class ValidatableMonoBehaviour : MonoBehaviour, IValidatable
{
	const string ANYWHERE = "*/";

	/// <summary>
	/// The handler of the latest validation; lookups made outside a validation are logged.
	/// Neither field is copied by Instantiate, so a copy validates itself in its own Awake.
	/// </summary>
	[NonSerialized] private ValidationResultHandler _resultHandler;
	[NonSerialized] private bool _isValidated;

	/// <summary>
	/// The default handler: logs every problem as a warning naming its source; successes are
	/// not logged.
	/// </summary>
	public static void LogProblem(ValidationResult pResult)
	{
		if (pResult == null || pResult.success)
		{
			return;
		}

		if (pResult.source == null)
		{
			Debug.LogWarning("Validation: " + pResult.message);
		}
		else
		{
			Debug.LogWarning(string.Format("Validation of {0} ({1}): {2}", pResult.source.name, pResult.source.GetType().Name, pResult.message));
		}
	}

	void Awake()
	{
		EnsureValidated();
	}

	/// <summary>
	/// Validates with the default handler when this component has not been validated yet, so a
	/// caller can use its elements before its Awake has run (for example while it is inactive).
	/// </summary>
	public void EnsureValidated()
	{
		if (!_isValidated)
		{
			Validate(LogProblem);
		}
	}

	#region IValidatable implementation
	/// <summary>
	/// Keeps the handler for the lookups and runs OnValidateComponent with it. A null handler
	/// means the default one.
	/// </summary>
	public void Validate(ValidationResultHandler pResultHandler)
	{
		_resultHandler = pResultHandler ?? LogProblem;
		_isValidated = true;
		OnValidateComponent(_resultHandler);
	}
	#endregion

	/// <summary>
	/// Looks up the elements and reports problems; the base has nothing to check.
	/// </summary>
	protected virtual void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
	}

	#region Reporting
	/// <summary>
	/// Sends a problem about this component to the kept handler.
	/// </summary>
	protected void Report(string pMessage)
	{
		ValidationResultHandler handler = _resultHandler ?? LogProblem;
		handler(new ValidationResult { success = false, message = pMessage, source = this });
	}

	/// <summary>
	/// Null, or a destroyed engine object.
	/// </summary>
	static bool IsNull(object pObject)
	{
		if (pObject == null)
		{
			return true;
		}

		UnityEngine.Object engineObject = pObject as UnityEngine.Object;
		return !ReferenceEquals(engineObject, null) && engineObject == null;
	}

	/// <summary>
	/// Reports pMessage when pObject is null. Returns whether it was not null.
	/// </summary>
	protected bool ValidateNotNull(object pObject, string pMessage)
	{
		if (IsNull(pObject))
		{
			Report(pMessage);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reports a missing pType at pPath when pObject is null. Returns whether it was not null.
	/// </summary>
	protected bool ValidateNotNull(object pObject, Type pType, string pPath)
	{
		string typeName = pType == null ? "object" : pType.Name;
		if (string.IsNullOrEmpty(pPath))
		{
			return ValidateNotNull(pObject, string.Format("{0} missing on {1}", typeName, name));
		}
		return ValidateNotNull(pObject, string.Format("{0} missing at '{1}'", typeName, pPath));
	}

	/// <summary>
	/// Reports when the animator has no state pStateName on layer pLayer.
	/// </summary>
	protected void AssertAnimatorStateExists(Animator pAnimator, string pStateName, int pLayer)
	{
		if (!ValidateNotNull(pAnimator, typeof(Animator), string.Empty))
		{
			return;
		}

		if (!pAnimator.HasState(pLayer, Animator.StringToHash(pStateName)))
		{
			Report(string.Format("animator state '{0}' does not exist on layer {1}", pStateName, pLayer));
		}
	}
	#endregion

	#region Lookups
	/// <summary>
	/// The component T at pPath below this object, or null (reported). A leading "/" is dropped;
	/// "*/A/B" finds A anywhere below (inactive objects too) and then B under it; "*/" alone is
	/// this object or any descendant carrying T; anything else goes through transform.Find.
	/// </summary>
	protected T GetElement<T>(string pPath) where T : Component
	{
		string path = pPath ?? string.Empty;
		if (path.StartsWith("/"))
		{
			path = path.Substring(1);
		}

		if (path == ANYWHERE)
		{
			T own = ComponentOn<T>(transform);
			if (own != null)
			{
				return own;
			}

			T[] below = GetComponentsInChildren<T>(true);
			if (below.Length > 0)
			{
				return below[0];
			}

			Report(string.Format("no {0} on this object or below ('{1}')", typeof(T).Name, pPath));
			return null;
		}

		if (path.StartsWith(ANYWHERE))
		{
			List<Transform> matches = FindAnywhereBelow(transform, path.Substring(ANYWHERE.Length));
			for (int i = 0; i < matches.Count; i++)
			{
				T found = ComponentOn<T>(matches[i]);
				if (found != null)
				{
					return found;
				}
			}

			if (matches.Count == 0)
			{
				Report(string.Format("element '{0}' ({1}) not found", pPath, typeof(T).Name));
			}
			else
			{
				Report(string.Format("element '{0}' has no {1}", pPath, typeof(T).Name));
			}
			return null;
		}

		Transform target = path.Length == 0 ? transform : transform.Find(path);
		if (target == null)
		{
			Report(string.Format("element '{0}' ({1}) not found", pPath, typeof(T).Name));
			return null;
		}

		T result = ComponentOn<T>(target);
		if (result == null)
		{
			Report(string.Format("element '{0}' has no {1}", pPath, typeof(T).Name));
		}
		return result;
	}

	/// <summary>
	/// GetElement with the path made by string.Format(pFormat, pArgs).
	/// </summary>
	protected T GetElement<T>(string pFormat, params object[] pArgs) where T : Component
	{
		return GetElement<T>(string.Format(pFormat, pArgs));
	}

	/// <summary>
	/// The attribute of type T named pName in the AttributeDatabase, or null (reported).
	/// </summary>
	protected T GetAttribute<T>(string pName) where T : GameAttribute
	{
		AttributeDatabase database = AttributeDatabase.instance;
		if (database == null || database.attributes == null)
		{
			Report(string.Format("no AttributeDatabase to get {0} '{1}' from", typeof(T).Name, pName));
			return null;
		}

		T result = database.GetAttribute<T>(pName);
		if (result == null)
		{
			Report(string.Format("attribute '{0}' ({1}) not found", pName, typeof(T).Name));
		}
		return result;
	}

	/// <summary>
	/// T on pTransform; a Transform is its own component.
	/// </summary>
	static T ComponentOn<T>(Transform pTransform) where T : Component
	{
		T self = pTransform as T;
		if (self != null)
		{
			return self;
		}
		return pTransform.GetComponent<T>();
	}

	/// <summary>
	/// Every transform below pRoot (breadth first, inactive ones too) whose path ends in pPath:
	/// the first part of pPath is matched by name anywhere, the rest is found under it.
	/// </summary>
	static List<Transform> FindAnywhereBelow(Transform pRoot, string pPath)
	{
		List<Transform> result = new List<Transform>();
		string path = pPath.Trim('/');
		if (path.Length == 0)
		{
			return result;
		}

		int slash = path.IndexOf('/');
		string first = slash < 0 ? path : path.Substring(0, slash);
		string rest = slash < 0 ? string.Empty : path.Substring(slash + 1);

		Queue<Transform> open = new Queue<Transform>();
		foreach (Transform child in pRoot)
		{
			open.Enqueue(child);
		}

		while (open.Count > 0)
		{
			Transform current = open.Dequeue();
			if (current.name == first)
			{
				Transform match = rest.Length == 0 ? current : current.Find(rest);
				if (match != null)
				{
					result.Add(match);
				}
			}

			foreach (Transform child in current)
			{
				open.Enqueue(child);
			}
		}

		return result;
	}
	#endregion
}
