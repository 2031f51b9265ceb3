// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// ScriptableObject (data objects that live outside scenes) and TextAsset.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A data object outside any scene: never destroyed by a scene load.
	/// </summary>
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
			_asset = StandIn.buildingAsset;
			StandIn.scriptableObjects.Add(this);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>
		/// A new instance of pType; its Awake and OnEnable run unless it is made inside StandIn.BuildAsset.
		/// </summary>
		public static ScriptableObject CreateInstance(Type pType)
		{
			var instance = (ScriptableObject)Activator.CreateInstance(pType, true);
			if (!instance._asset)
			{
				Messages.Send(instance, "Awake");
				Messages.Send(instance, "OnEnable");
			}
			return instance;
		}
	}

	/// <summary>
	/// A text file loaded as an asset (Resources.Load gives one for Resources/&lt;path&gt;.json).
	/// </summary>
	public class TextAsset : Object
	{
		string _text;

		public TextAsset(string pText)
		{
			_text = pText ?? string.Empty;
		}

		public string text
		{
			get { return _text; }
		}
	}
}
