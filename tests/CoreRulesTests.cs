/*
 * Checks the core library rules without booting the game: the PlayerInfo save and load round trip
 * through JSONNode text, JSONNode parsing, path lookups made during validation, a view's
 * sequence-timed transitions, the ChainReaction and EasyAnimate schedulers, pool reuse, and state
 * switching through a loading state. ChainReaction and EasyAnimate are given a clock function that
 * reads a local variable, so each test moves time by assigning it and then calling Update. The
 * view test instead advances the StandIn clock with StandIn.Run.
 */
using System;
using System.Collections.Generic;
using Hello.ChainReaction;
using Hello.Dependency;
using Hello.Validation;
using RalneTor;
using SelleNo;
using UnityEngine;
using Xunit;

public class CoreRulesTests : TestWorld
{
	[Fact]
	public void PlayerInfoSaveThenLoadRestoresProgressAndSkipsUnknownNames()
	{
		var first = NewAttribute<Mission>("Mission_00");
		var second = NewAttribute<Mission>("Mission_01");
		// Load resolves saved names against the registered missions, so the loaded list holds
		// these same instances.
		RegisterDatabase(first, second);
		first.extraMileBest = true;
		second.noCargoDamageBest = true;

		var saved = new PlayerInfo { language = Globalizer.Language.JAPANESE };
		saved.AquireAttribute(first);
		saved.AquireAttribute(second);
		// Save writes into the empty object it is given, and ToString yields the text that the
		// next step edits.
		string text = saved.Save(JSONNode.CreateFromString("{}")).ToString();

		// A stale name in the save and flags cleared since: the load brings back only what is known.
		text = text.Replace("\"Mission_01\"", "\"Mission_99\"");
		// The flags are cleared so that after the load, any flag that is set must have come from
		// the saved text.
		first.extraMileBest = false;
		second.noCargoDamageBest = false;

		var loaded = new PlayerInfo();
		loaded.Load(JSONNode.CreateFromString(text));

		// Only the first mission survives, because "Mission_99" matches no registered attribute
		// and is skipped instead of failing the load. That is also why the second mission's flag
		// stays false.
		Assert.Equal(new List<GameAttribute> { first }, loaded.attributes);
		Assert.True(first.extraMileBest);
		Assert.False(second.noCargoDamageBest);
		Assert.Equal(Globalizer.Language.JAPANESE, loaded.language);
	}

	[Fact]
	public void PlayerInfoLoadOfAnUnknownLanguageFallsBackToTheDefault()
	{
		RegisterDatabase();
		var loaded = new PlayerInfo();
		// "KLINGON" is no Language member, so the default language is used, and a missing
		// attributes key leaves an empty list.
		loaded.Load(JSONNode.CreateFromString("{\"language\":\"KLINGON\"}"));
		Assert.Equal(Globalizer.defaultLanguage, loaded.language);
		Assert.Empty(loaded.attributes);
	}

	[Fact]
	public void JSONNodeParsesWhatItWrites()
	{
		// The input covers a number, a string, a bool and null in one array, an escaped quote, a
		// unicode escape and an empty array.
		var node = JSONNode.CreateFromString("{\"a\":[1,\"two\",true,null],\"b\":{\"c\":\"x\\\"y\\u00e9\"},\"e\":[]}");
		// Assigning through keys that do not exist builds the path, so the written text carries
		// both new entries.
		node["new"]["deep"].asText = "made";
		node["list"][0].asBool = true;

		var again = JSONNode.CreateFromString(node.ToString());

		// Writing the reparsed node gives the same text, so the output is stable across a round
		// trip.
		Assert.Equal(node.ToString(), again.ToString());
		Assert.Equal(4, again["a"].length);
		Assert.Equal("two", again["a"][1].asText);
		Assert.True(again["a"][2].asBool);
		Assert.Equal(NodeType.NULL, again["a"][3].nodeType);
		Assert.Equal("x\"y\u00e9", again["b"]["c"].textVal);
		Assert.Equal("made", again["new"]["deep"].asText);
		Assert.True(again["list"][0].asBool);
		Assert.False(again.PropertyExists("missing"));
		// A missing property reads as empty text rather than throwing, while textVal of a number
		// is null.
		Assert.Equal(string.Empty, again["missing"].asText);
		Assert.Null(again["a"][0].textVal);
	}

	/// <summary>Looks up the paths it is given when it validates.</summary>
	class ElementProbe : ValidatableMonoBehaviour
	{
		/// <summary>
		/// This is static because validation runs while AddComponent adds the probe, so the paths
		/// must be set beforehand.
		/// </summary>
		public static string[] paths;
		public readonly List<Component> found = new List<Component>();

		protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
		{
			foreach (var path in paths)
				found.Add(GetElement<Transform>(path));
		}
	}

	[Fact]
	public void GetElementFindsEachPathFormAndReportsAMiss()
	{
		var root = new GameObject("Root");
		var a = new GameObject("A");
		a.transform.parent = root.transform;
		var b = new GameObject("B");
		b.transform.parent = a.transform;
		var deep = new GameObject("Deep");
		deep.transform.parent = b.transform;
		deep.SetActive(false);

		ElementProbe.paths = new[] { "*/Deep", "*/", "/A", "A/B", "*/B/Deep", "Nowhere" };
		var probe = root.AddComponent<ElementProbe>();

		Assert.Equal(new Component[] { deep.transform, root.transform, a.transform, b.transform, deep.transform, null }, probe.found);
		Assert.Contains("Nowhere", output);
		// The miss is logged with its path as the only warning.
		Assert.Single(output.Split('\n'), line => line.Contains("[warning]"));
	}

	[Fact]
	public void AViewTransitionLastsWhileItsSequencePlaysAndThenCallsBack()
	{
		var root = new GameObject("ViewLoad");
		root.SetActive(false);
		Transform sequences = Build.Obj("_Sequences", root.transform).transform;
		Build.ScaleSequence("SequenceIn", sequences, 0.5f, root.transform, Vector3.zero, Vector3.one);
		Build.ScaleSequence("SequenceOut", sequences, 0.5f, root.transform, Vector3.one, Vector3.zero);
		Build.Add<tk2dTextMesh>("LabelTitle", root.transform);
		Build.Add<tk2dTextMesh>("LabelLoadInfo", root.transform);
		var view = root.AddComponent<ViewLoad>();
		int calls = 0;

		view.TransitionIn(() => calls++);
		// Both sequences last 0.5 s, so at 0.3 s the view is still SHOWING. At 0.7 s it is SHOW
		// and the callback has run once.
		StandIn.Run(0.3f);
		Assert.Equal(View.State.SHOWING, view.state);
		StandIn.Run(0.4f);
		Assert.Equal(View.State.SHOW, view.state);
		Assert.Equal(1, calls);

		view.TransitionOut(() => calls++);
		StandIn.Run(0.3f);
		Assert.True(root.activeSelf);
		StandIn.Run(0.4f);
		Assert.False(root.activeSelf);
		// After hiding completes, the object is inactive and the state still reads HIDING.
		Assert.Equal(View.State.HIDING, view.state);
		Assert.Equal(2, calls);
	}

	[Fact]
	public void ChainReactionRunsEventsInOrderWithDelaysAndWaits()
	{
		float now = 0;
		var order = new List<string>();
		var chain = new ChainReaction { timeProvider = () => now };
		chain.AddAction(() => order.Add("first"));
		chain.AddDelay(1f);
		chain.AddAction(() => order.Add("after delay"));
		// The returned delegate unblocks the chain. Until it is called, later entries wait however
		// often Update runs.
		Action release = chain.WaitUntilActionIsInvoked();
		chain.AddAction(() => order.Add("after wait"));

		// Five updates at time 0 run only the first action: the one-second delay holds no matter
		// how many updates come.
		for (int i = 0; i < 5; i++)
			chain.Update();
		Assert.Equal(new[] { "first" }, order);

		now = 1f;
		for (int i = 0; i < 5; i++)
			chain.Update();
		Assert.Equal(new[] { "first", "after delay" }, order);

		release();
		for (int i = 0; i < 5; i++)
			chain.Update();
		Assert.Equal(new[] { "first", "after delay", "after wait" }, order);
		// Every entry is consumed once it has run.
		Assert.Equal(0, chain.Length);
	}

	[Fact]
	public void EasyAnimateEasesAndCompletesOnce()
	{
		float now = 0;
		float value = -1;
		int completed = 0;
		var animate = new EasyAnimate(() => now);
		animate.Set("fade", new EasyAnimate.State<float>
		{
			StartTime = 0, duration = 2, startValue = 10, endValue = 20,
			interpolator = Mathf.Lerp, setter = p => value = p, onCompleted = () => completed++
		});

		now = 0.5f;
		animate.Update();
		// Half a second of two is a quarter: 10 + (20 − 10) × 0.25 = 12.5.
		Assert.Equal(12.5f, value, 3);
		Assert.Equal(0, completed);

		now = 3;
		// The second update past the end shows that onCompleted fires only once.
		animate.Update();
		animate.Update();
		Assert.Equal(20f, value, 3);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void EasyAnimateSetReplacesTheChannelAndClearDropsAll()
	{
		float now = 0;
		float value = 0;
		int completed = 0;
		var animate = new EasyAnimate(() => now);
		Func<float, EasyAnimate.State<float>> make = p => new EasyAnimate.State<float>
		{
			StartTime = 0, duration = 1, startValue = 0, endValue = p,
			interpolator = Mathf.Lerp, setter = v => value = v, onCompleted = () => completed++
		};
		animate.Set("x", make(1));
		// The second Set on "x" replaces the first, so a single completion reports 100.
		animate.Set("x", make(100));
		now = 1;
		animate.Update();
		Assert.Equal(100f, value, 3);
		Assert.Equal(1, completed);

		animate.Set("x", make(5));
		// Clear drops the pending channel without calling its onCompleted, so the value and the
		// count stay as they were.
		animate.Clear();
		animate.Update();
		Assert.Equal(100f, value, 3);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void PoolFetchAndReturnToPoolReuseInstances()
	{
		var prefab = StandIn.BuildAsset(() =>
		{
			var go = new GameObject("Effect");
			go.AddComponent<CalmefenSequencePlayer>();
			return go;
		});
		var pool = NewAttribute<CalmefenSequenceEffectPool>("EffectPool");
		pool.poolPrefabs = new[] { prefab };
		pool.startCount = 1;
		pool.Warmup();

		var first = pool.Fetch();
		Assert.True(first.gameObject.activeSelf);
		Assert.Equal(1, pool.inUse);

		pool.ReturnToPool(first);
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(0, pool.inUse);

		// The returned instance is handed out again, so the pool does not grow.
		Assert.Same(first, pool.Fetch());
		Assert.Equal(1, pool.poolSize);

		// A second fetch while the only instance is in use grows the pool.
		Assert.NotSame(first, pool.Fetch());
		Assert.Equal(2, pool.inUse);
	}

	class CountingDependency : IDependency
	{
		public int loads;
		public bool isLoaded { get; set; }
		public void Load() { loads++; }
		/// <summary>
		/// isLoaded turns true only on an Update after Load, so the loading state has to poll.
		/// </summary>
		public void Update() { isLoaded = loads > 0; }
	}

	class RecordingState : UDBaseState
	{
		public IDependency[] dependencies = new IDependency[0];
		public int begun;
		public override void Begin() { begun++; }
		public override void End() { }
		public override void Update() { }
		public override IList<IDependency> GetDependencies() { return dependencies; }
	}

	[Fact]
	public void GotoStateLoadsMissingDependenciesThroughStateLoadFirst()
	{
		var dependency = new CountingDependency();
		var state = new RecordingState { dependencies = new IDependency[] { dependency } };
		var session = new UDAppSession();

		session.GotoState(state);
		// With a dependency not loaded, the session passes through StateLoad, and Begin of the
		// target waits.
		Assert.IsType<StateLoad>(session.currentState);
		Assert.Equal(0, state.begun);

		// The loop is bounded so that a stuck load fails the assertions instead of hanging the
		// test.
		for (int i = 0; i < 10 && state.begun == 0; i++)
			session.Update();

		Assert.Equal(1, dependency.loads);
		Assert.Equal(1, state.begun);
		Assert.Same(state, session.currentState);
		Assert.Same(session, state.session);
	}
}
