using Hello.Validation;
using UnityEngine;

/// <summary>
/// Base of the assets that check themselves when Validate is called (the editor, or the player
/// after building its assets, does so).
/// </summary>
public abstract class ValidatableScriptableObject : ScriptableObject, IValidatable
{
	/// <summary>
	/// The handler of the latest validation; until the first one (and in a copy), problems are
	/// logged.
	/// </summary>
	[System.NonSerialized] protected ValidationResultHandler _resultHandler = ValidatableMonoBehaviour.LogProblem;

	#region IValidatable implementation
	/// <summary>
	/// Keeps the handler and runs OnValidateObject with it. A null handler means the default one.
	/// </summary>
	public void Validate(ValidationResultHandler pResultHandler)
	{
		_resultHandler = pResultHandler ?? ValidatableMonoBehaviour.LogProblem;
		OnValidateObject(_resultHandler);
	}
	#endregion

	public abstract void OnValidateObject(ValidationResultHandler pResultHandler);

	/// <summary>
	/// The asset Resources holds under pName, or null when there is none of type T.
	/// </summary>
	protected T GetAsset<T>(string pName) where T : Object
	{
		return Resources.Load(pName) as T;
	}

	/// <summary>
	/// Reports pMessage when pObject is null (or a destroyed engine object).
	/// </summary>
	protected void AssertNotNull(object pObject, string pMessage)
	{
		Object engineObject = pObject as Object;
		bool isNull = pObject == null || (!ReferenceEquals(engineObject, null) && engineObject == null);

		if (isNull)
		{
			ValidationResultHandler handler = _resultHandler ?? ValidatableMonoBehaviour.LogProblem;
			handler(new ValidationResult { success = false, message = pMessage, source = this });
		}
	}
}
