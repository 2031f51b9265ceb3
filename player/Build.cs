using System;
using System.Collections;
using System.Reflection;
using SelleNo;
using SelleNo.Actions;
using SelleNo.Core;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Small helpers for making scene objects and prefabs the way the engine loads them: components
/// get their serialized fields filled (empty arrays, lists and serializable objects, never null),
/// and private serialized fields are set by name, as a scene file would.
/// </summary>
public static class Build
{
	const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>
	/// A new object named pName below pParent (a root when null) at local position pPosition.
	/// </summary>
	public static GameObject Obj(string pName, Transform pParent, Vector3 pPosition = default(Vector3))
	{
		GameObject result = new GameObject(pName);
		if (pParent != null)
		{
			result.transform.parent = pParent;
		}
		result.transform.localPosition = pPosition;
		return result;
	}

	/// <summary>
	/// Adds T (and what it requires) with every component's serialized fields filled.
	/// </summary>
	public static T Add<T>(GameObject pObject) where T : Component
	{
		T result = pObject.AddComponent<T>();
		foreach (Component component in pObject.GetComponents<Component>())
		{
			Defaults(component, 0);
		}
		return result;
	}

	/// <summary>
	/// A new object carrying T.
	/// </summary>
	public static T Add<T>(string pName, Transform pParent, Vector3 pPosition = default(Vector3)) where T : Component
	{
		return Add<T>(Obj(pName, pParent, pPosition));
	}

	/// <summary>
	/// An inactive object carrying T (hidden views and panels).
	/// </summary>
	public static T Hidden<T>(string pName, Transform pParent) where T : Component
	{
		T result = Add<T>(pName, pParent);
		result.gameObject.SetActive(false);
		return result;
	}

	/// <summary>
	/// A ScriptableObject named pName with its serialized fields filled.
	/// </summary>
	public static T Asset<T>(string pName) where T : ScriptableObject
	{
		T result = ScriptableObject.CreateInstance<T>();
		result.name = pName;
		Defaults(result, 0);
		return result;
	}

	/// <summary>
	/// Sets the (possibly private) field pField of pTarget or its base classes.
	/// </summary>
	public static void Set(object pTarget, string pField, object pValue)
	{
		for (Type t = pTarget.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(pField, FIELDS);
			if (field != null)
			{
				field.SetValue(pTarget, pValue);
				return;
			}
		}
		throw new ArgumentException(pTarget.GetType().Name + " has no field " + pField);
	}

	/// <summary>
	/// A material of a shader that declares pProperties, with a blank placeholder texture.
	/// </summary>
	public static Material Material(string pName, params string[] pProperties)
	{
		Material result = new Material(Shader.Create("Placeholder/" + pName, pProperties));
		result.name = pName;
		result.mainTexture = new Texture2D(64, 64);
		return result;
	}

	/// <summary>
	/// A MeshRenderer (with its MeshFilter) drawing pMaterials.
	/// </summary>
	public static MeshRenderer Renderer(GameObject pObject, params Material[] pMaterials)
	{
		Add<MeshFilter>(pObject);
		MeshRenderer result = Add<MeshRenderer>(pObject);
		result.sharedMaterials = pMaterials;
		return result;
	}

	/// <summary>
	/// A box collider of size pSize; a trigger when pTrigger.
	/// </summary>
	public static BoxCollider Box(GameObject pObject, Vector3 pSize, bool pTrigger)
	{
		BoxCollider result = Add<BoxCollider>(pObject);
		result.size = pSize;
		result.isTrigger = pTrigger;
		return result;
	}

	/// <summary>
	/// A sequence player on pObject whose one action pAction runs for pSeconds.
	/// </summary>
	public static CalmefenSequencePlayer Sequence(GameObject pObject, float pSeconds, CalmefenAction pAction)
	{
		CalmefenSequencePlayer player = Add<CalmefenSequencePlayer>(pObject);
		// Serialized in the scene, so the player can be played before its object was ever active.
		player.sequence = player.GetComponent<CalmefenSequence>();
		player.sequence.actionContainers.Add(new CalmefenActionContainer() { action = pAction, begin = 0f, end = pSeconds });
		return player;
	}

	/// <summary>
	/// A sequence pName below pParent that starts the sound and particles of its object.
	/// </summary>
	public static CalmefenSequencePlayer EffectSequence(string pName, Transform pParent, float pSeconds)
	{
		GameObject holder = Obj(pName, pParent);
		return Sequence(holder, pSeconds, Add<PlayEffectAction>(holder));
	}

	/// <summary>
	/// A sequence pName below pParent that scales pTarget from pFrom to pTo.
	/// </summary>
	public static CalmefenSequencePlayer ScaleSequence(string pName, Transform pParent, float pSeconds, Transform pTarget, Vector3 pFrom, Vector3 pTo)
	{
		GameObject holder = Obj(pName, pParent);
		ScaleAction scale = Add<ScaleAction>(holder);
		scale.target = pTarget;
		scale.from = pFrom;
		scale.to = pTo;
		return Sequence(holder, pSeconds, scale);
	}

	/// <summary>
	/// Fills the serialized fields that are null the way the engine's loader does: empty arrays,
	/// lists and strings, and new instances of serializable plain classes (a few levels deep).
	/// </summary>
	static void Defaults(object pTarget, int pDepth)
	{
		if (pTarget == null || pDepth > 3)
		{
			return;
		}
		for (Type t = pTarget.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(FIELDS))
			{
				if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false)
					|| !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || field.GetValue(pTarget) != null)
				{
					continue;
				}
				object value = DefaultOf(field.FieldType);
				if (value != null)
				{
					field.SetValue(pTarget, value);
					if (!(value is IEnumerable))
					{
						Defaults(value, pDepth + 1);
					}
				}
			}
		}
	}

	static object DefaultOf(Type pType)
	{
		if (pType == typeof(string))
		{
			return string.Empty;
		}
		if (pType.IsArray && pType.GetArrayRank() == 1)
		{
			return Array.CreateInstance(pType.GetElementType(), 0);
		}
		if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
		{
			return Activator.CreateInstance(pType);
		}
		if (pType.IsClass && !pType.IsAbstract && !typeof(Object).IsAssignableFrom(pType) && !typeof(Delegate).IsAssignableFrom(pType)
			&& pType.IsDefined(typeof(SerializableAttribute), false) && pType.GetConstructor(Type.EmptyTypes) != null)
		{
			return Activator.CreateInstance(pType);
		}
		return null;
	}
}
