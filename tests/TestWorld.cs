using System;
using System.Collections.Generic;
using System.IO;
using Hello.Validation;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine stand-in (no objects, no scenes, time at zero) and a save file of its own.
/// </summary>
public abstract class TestWorld : IDisposable
{
	protected readonly List<string> logged = new List<string>();
	readonly StringWriter _console = new StringWriter();
	readonly TextWriter _oldConsole = Console.Out;

	protected TestWorld()
	{
		StandIn.Reset();
		StandIn.prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
		Console.SetOut(_console);
	}

	/// <summary>Everything the game logged so far.</summary>
	protected string output { get { return _console.ToString(); } }

	protected static T NewAttribute<T>(string pName) where T : ScriptableObject
	{
		var attribute = ScriptableObject.CreateInstance<T>();
		attribute.name = pName;
		return attribute;
	}

	protected static AttributeDatabase RegisterDatabase(params GameAttribute[] pAttributes)
	{
		var database = NewAttribute<AttributeDatabase>("AttributeDatabase");
		database.attributes = new List<GameAttribute>(pAttributes);
		StandIn.RegisterResource("AttributeDatabase", database);
		return database;
	}

	public virtual void Dispose()
	{
		Console.SetOut(_oldConsole);
		StandIn.Reset();
		if (File.Exists(StandIn.prefsFile))
			File.Delete(StandIn.prefsFile);
	}
}
