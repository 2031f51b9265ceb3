using System;
using System.Reflection;
using SelleNo;
using SelleNo.Actions;
using SelleNo.Core;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the component tests: a test fails when a message or coroutine of the game threw meanwhile.
/// </summary>
public abstract class ComponentWorld : TestWorld
{
	public override void Dispose()
	{
		string log = output;
		int thrown = StandIn.exceptionCount;
		Globalizer.selectedLanguage = Globalizer.Language.NONE;
		base.Dispose();
		Assert.True(thrown == 0, log);
	}
}

/// <summary>
/// Builders for the component tests. A component is added to an inactive object, its fields are set, and
/// the object is activated, so Awake sees the fields as a scene sets them.
/// </summary>
static class Kit
{
	public static GameObject Make(string pName, Vector3 pPosition = default(Vector3), Transform pParent = null)
	{
		var go = new GameObject(pName);
		go.transform.parent = pParent;
		go.transform.localPosition = pPosition;
		return go;
	}

	public static GameObject Make(string pName, Transform pParent)
	{
		return Make(pName, Vector3.zero, pParent);
	}

	public static T Add<T>(GameObject pObject, Action<T> pSetup = null) where T : Component
	{
		bool active = pObject.activeSelf;
		pObject.SetActive(false);
		var component = pObject.AddComponent<T>();
		if (pSetup != null)
		{
			pSetup(component);
		}
		pObject.SetActive(active);
		return component;
	}

	/// <summary>Sets a serialized private field, as a scene does.</summary>
	public static void Set(object pTarget, string pField, object pValue)
	{
		pTarget.GetType().GetField(pField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(pTarget, pValue);
	}

	/// <summary>
	/// Adds to pObject (inactive, so a player added next wakes with it) a CalmefenSequence holding one ValueAction
	/// from 0 to 10 over pSeconds.
	/// </summary>
	public static ValueAction AddSequence(GameObject pObject, float pSeconds)
	{
		var action = pObject.AddComponent<ValueAction>();
		action.to = 10f;
		var sequence = pObject.AddComponent<CalmefenSequence>();
		sequence.actionContainers.Add(new CalmefenActionContainer { action = action, begin = 0f, end = pSeconds });
		return action;
	}

	/// <summary>A warmed-up effect pool named pName of such sequences, with a player on each.</summary>
	public static CalmefenSequenceEffectPool EffectPool(string pName, float pSeconds)
	{
		var pool = ScriptableObject.CreateInstance<CalmefenSequenceEffectPool>();
		pool.name = pName;
		pool.poolPrefabs = new[] { StandIn.BuildAsset(() =>
		{
			var go = new GameObject(pName);
			AddSequence(go, pSeconds);
			go.AddComponent<CalmefenSequencePlayer>();
			return go;
		}) };
		pool.startCount = 1;
		pool.Warmup();
		return pool;
	}
}

/// <summary>A sequence action that eases value from its from to its to.</summary>
public class ValueAction : SimpleCurvedAction<float>
{
	public float value;

	protected override float CurrentValue() { return value; }
	protected override void ApplyValues(float pFrom, float pTo, float pTime) { value = pFrom + (pTo - pFrom) * pTime; }
	public override float GetContentDuration() { return 1f; }
}
