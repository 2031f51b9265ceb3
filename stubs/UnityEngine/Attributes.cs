// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// the attributes and small enums the game's scripts use.
using System;

namespace UnityEngine
{
	/// <summary>Serializes a non-public field (Instantiate copies every field anyway).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>Editor only: hides a field in the inspector.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>Editor only: the component's place in the Add Component menu.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string pMenuName)
		{
		}
	}

	/// <summary>AddComponent adds these component types first when the object lacks them.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type[] types;

		public RequireComponent(Type pType)
		{
			types = new[] { pType };
		}
	}

	/// <summary>Editor only: scripts run in edit mode (no edit mode here).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Editor only: a context menu item calling the method.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string pItemName)
		{
		}
	}

	/// <summary>Base of the attributes that change how a field is shown in the inspector.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		protected PropertyAttribute()
		{
		}
	}

	/// <summary>Editor only: shows a float field as a slider between min and max.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float pMin, float pMax)
		{
		}
	}

	/// <summary>Whether SendMessage logs an error when no component has the method.</summary>
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	/// <summary>The frame that Rotate and Translate work in.</summary>
	public enum Space
	{
		World,
		Self,
	}
}
