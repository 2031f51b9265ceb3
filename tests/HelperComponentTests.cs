/*
 * Tests the small helper components scenes attach, each inside a ComponentWorld. Each test builds
 * objects with Kit, sets component fields through Kit.Add's setup callback or Kit.Set, then drives
 * time with StandIn.Frame or StandIn.Run. It then checks transforms, materials, shader globals,
 * text, sequence values or the captured log in output. Several tests also check the validation
 * messages logged when a required child, collider, animation or language key is missing.
 */
using System.Collections.Generic;
using SelleNo;
using UnityEngine;
using Xunit;

/// <summary>
/// The small components scenes attach: camera and transform helpers, display helpers, text and language,
/// triggers and events.
/// </summary>
public class HelperComponentTests : ComponentWorld
{
	[Fact]
	public void BillboardTurnsTowardTheMainCamera()
	{
		var eye = Kit.Make("Eye", new Vector3(0, 0, -10));
		// The tag and the Camera make this Camera.main, the camera the billboard turns toward.
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		var board = Kit.Make("Board", new Vector3(10, 0, 0));
		board.AddComponent<CameraFacingBillboard>();

		StandIn.Frame();
		// After one frame, the board's forward points at the eye to within 2 degrees.
		Assert.Equal(0f, Vector3.Angle(eye.transform.position - board.transform.position, board.transform.forward), 2);
	}

	[Fact]
	public void IgnoreParentTransformValuesPinsTheChosenWorldAxes()
	{
		var parent = Kit.Make("Parent");
		var child = Kit.Make("Shadow", new Vector3(0, 3, 0), parent.transform);
		child.transform.localScale = new Vector3(2, 2, 2);
		// Kit.Set writes each field by its name.
		Kit.Add<IgnoreParentTransformValues>(child, p =>
		{
			Kit.Set(p, "ignorePosY", true);
			Kit.Set(p, "ignoreRotY", true);
			Kit.Set(p, "ignoreScaleX", true);
		});
		StandIn.Frame();
		// The parent is still at identity, so the pinned values equal the starting ones and the
		// world scale stays at 2.
		Assert.Equal(new Vector3(2, 2, 2), child.transform.lossyScale);

		parent.transform.position = new Vector3(4, 5, 6);
		parent.transform.rotation = Quaternion.Euler(0, 90, 0);
		child.transform.localScale = new Vector3(5, 1, 1);
		StandIn.Run(0.1f);
		// X and Z follow the parent's move to (4, _, 6), but world Y stays at the first frame's 3
		// rather than 5 + 3 = 8.
		Assert.Equal(new Vector3(4, 3, 6), child.transform.position);
		// World yaw stays at 0 even though the parent turned 90°.
		Assert.Equal(0f, Mathf.DeltaAngle(0, child.transform.eulerAngles.y), 2);
		// World X scale stays pinned at 2, while Y and Z follow the new local scale of 1.
		Assert.Equal(new Vector3(2, 1, 1), child.transform.lossyScale);
	}

	[Fact]
	public void AutoRotateSpinsAboutWorldAxesInDegreesPerSecond()
	{
		var coin = Kit.Make("Coin");
		coin.transform.rotation = Quaternion.Euler(90, 0, 0);
		// The rate is in degrees per second about the world axes.
		Kit.Add<MC_AutoRotate>(coin, p => p.rotation = new Vector3(0, 90, 0));

		StandIn.Run(1f);
		// After 1 s, a 90° turn about world Y is applied on top of the starting 90° tilt about X.
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 90, 0) * Quaternion.Euler(90, 0, 0), coin.transform.rotation), 1);
	}

	[Fact]
	public void ObliqueFrustumShiftsTheViewOffCentre()
	{
		var camera = Kit.Make("Eye").AddComponent<Camera>();
		Kit.Add<ObliqueFrustum>(camera.gameObject, p => { Kit.Set(p, "horizOffset", 0.5f); Kit.Set(p, "verticalOffset", -0.2f); });

		StandIn.Frame();
		Vector3 ahead = camera.WorldToViewportPoint(new Vector3(0, 0, 20));
		// Without the offsets, a point straight ahead would sit at 0.5, 0.5. Each axis moves by
		// minus half its offset: 0.5 - 0.5 × 0.5 = 0.25 and 0.5 + 0.2 × 0.5 = 0.6.
		Assert.Equal(0.25f, ahead.x, 3);
		Assert.Equal(0.6f, ahead.y, 3);
	}

	[Fact]
	public void CycleGameObjectsShowsOneChildAtATimeInTurn()
	{
		var root = Kit.Make("Blink");
		var children = new List<GameObject> { Kit.Make("A", root.transform), Kit.Make("B", root.transform), Kit.Make("C", root.transform) };
		Kit.Add<CycleGameObjects>(root);
		System.Func<bool[]> shown = () => children.ConvertAll(p => p.activeSelf).ToArray();

		// Only the first child shows at first. By 0.33 s the second one shows, and by 0.99 s the
		// turn has wrapped past C back to A.
		Assert.Equal(new[] { true, false, false }, shown());
		StandIn.Run(0.33f);
		Assert.Equal(new[] { false, true, false }, shown());
		StandIn.Run(0.66f);
		Assert.Equal(new[] { true, false, false }, shown());

		// A root with no children logs a message as soon as the component is added.
		Kit.Add<CycleGameObjects>(Kit.Make("Empty"));
		Assert.Contains("Cycle Game Object needs children", output);
	}

	[Fact]
	public void ScrollingUVsScrollsItsOwnMaterialAndKeepsCountingWhileHidden()
	{
		var material = new Material(Shader.Find("Water"));
		// Both slots hold the same material. ScrollingUVs scrolls its own copy in slot 1, while
		// the shared material keeps a zero offset.
		var renderer = Kit.Add<MeshRenderer>(Kit.Make("Water"), p => p.sharedMaterials = new[] { material, material });
		Kit.Add<ScrollingUVs>(renderer.gameObject, p => { p.materialIndex = 1; p.uvAnimationRate = new Vector2(0.5f, -1f); });
		System.Func<Vector2> offset = () => renderer.sharedMaterials[1].GetTextureOffset("_MainTex");

		StandIn.Run(1f);
		// After 1 s, the offset equals the rate times 1 s: (0.5, -1).
		Assert.Equal(0f, Vector2.Distance(new Vector2(0.5f, -1f), offset()), 3);
		Assert.Equal(Vector2.zero, material.GetTextureOffset("_MainTex"));

		// While the renderer is disabled, the offset isn't written and stays at 0.5. Time still
		// counts, so the first visible frame jumps to the rate times all elapsed time: 0.5 × (2 +
		// one frame).
		renderer.enabled = false;
		StandIn.Run(1f);
		Assert.Equal(0.5f, offset().x, 3);
		renderer.enabled = true;
		StandIn.Frame();
		Assert.Equal(0.5f * (2f + StandIn.frameTime), offset().x, 3);
	}

	[Fact]
	public void UVScrollAreaMapsItsRangeOntoTheTextureAndHidesWhenEmpty()
	{
		var material = new Material(Shader.Find("Strip")) { mainTexture = new Texture2D(256, 4) };
		var renderer = Kit.Add<MeshRenderer>(Kit.Make("Strip"), p => p.sharedMaterial = material);
		var area = Kit.Add<UVScrollArea>(renderer.gameObject, p => { p.start = 0.25f; p.end = 0.75f; });

		StandIn.Frame();
		// Trims one texel's worth of margin (1/256) at each end of the 256-wide texture, then
		// stretches the 0.5-wide range (0.75 - 0.25) across it: (1 - 2/256) / 0.5 ≈ 1.984.
		float tiling = (1f - 2f / 256f) / 0.5f;
		Assert.Equal(tiling, material.mainTextureScale.x, 4);
		// The offset moves the range's start of 0.25 to the left edge, then one texel further.
		Assert.Equal(-0.25f * tiling - 1f / 256f, material.mainTextureOffset.x, 4);

		// An empty range hides the renderer, and a non-empty one shows it again.
		area.end = area.start;
		StandIn.Frame();
		Assert.False(renderer.enabled);
		area.end = 1f;
		StandIn.Frame();
		Assert.True(renderer.enabled);
	}

	[Fact]
	public void BoostGageMeterEmptiesOverTheBoostAndThenPlaysTheHudsEndSequence()
	{
		var hud = Kit.Make("HUD");
		// The HUD stays inactive while its children are built. It is then activated, so ViewHUD
		// starts with _Sequences/SequenceBoostEnd and ButtonBoost already in place.
		hud.SetActive(false);
		var end = Kit.Make("SequenceBoostEnd", Kit.Make("_Sequences", hud.transform).transform);
		var endAction = Kit.AddSequence(end, 0.5f);
		end.AddComponent<CalmefenSequencePlayer>();
		Kit.Make("ButtonBoost", hud.transform).AddComponent<UDButton>();
		var view = hud.AddComponent<ViewHUD>();
		hud.SetActive(true);
		var material = new Material(Shader.Find("Gage"));
		var meter = Kit.Add<BoostGageMeter>(Kit.Make("Gage"), p => p.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material);
		// With game time stopped, the meter still moves below, so it runs on real time.
		Time.timeScale = 0f;

		meter.StartBoostGageMeter(view);
		Assert.True(view.isShowingBoostGage);
		StandIn.Run(1.25f);
		// At 1.25 s the texture offset is halfway along its path from 0 to -1.
		Assert.Equal(-0.5f, material.GetTextureOffset("_MainTex").x, 1);
		StandIn.Run(2f);
		// By 3.25 s the meter has run out, the HUD has stopped showing the gage, and the
		// half-second end sequence has reached its final value of 10.
		Assert.Equal(-1f, meter.progress);
		Assert.False(view.isShowingBoostGage);
		Assert.Equal(10f, endAction.value, 3);

		meter.ResetBoostGage();
		// ResetBoostGage puts the offset back at 0.
		Assert.Equal(0f, material.GetTextureOffset("_MainTex").x);
	}

	[Fact]
	public void HurleySettingsSetsTheCurveShaderGlobals()
	{
		Kit.Add<HurleySettings>(Kit.Make("Hurley"), p => { p.leftRight = 1; p.upDown = 2; p.offset = 3; p.frequency = 4; p.zFactor = 5; });
		StandIn.Frame();
		// Each field is written to the shader global of the matching name.
		Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f }, System.Array.ConvertAll(new[] { "_HurleyLeftRight", "_HurleyUpDown", "_HurleyCurveOffset", "_HurleyCurveFrequency", "_HurleyZFactor" }, Shader.GetGlobalFloat));
	}

	[Fact]
	public void GlobalizedGameObjectStaysActiveOnlyInItsLanguage()
	{
		// The language is chosen before the objects get their first frame, and each object
		// compares it with its own.
		Globalizer.selectedLanguage = Globalizer.Language.JAPANESE;
		var english = Kit.Add<GlobalizedGameObject>(Kit.Make("English"), p => p.language = Globalizer.Language.ENGLISH);
		var japanese = Kit.Add<GlobalizedGameObject>(Kit.Make("Japanese"), p => p.language = Globalizer.Language.JAPANESE);

		StandIn.Frame();
		Assert.False(english.gameObject.activeSelf);
		Assert.True(japanese.gameObject.activeSelf);
	}

	static GlobalizationStringDatabase.StringCollection Strings(Globalizer.Language pLanguage, string pKey, string pValue)
	{
		var collection = new GlobalizationStringDatabase.StringCollection { language = pLanguage };
		collection.strings.Add(new GlobalizationStringDatabase.StringCollection.KeyValuePair { key = pKey, value = pValue });
		return collection;
	}

	[Fact]
	public void GlobalizedTextMeshShowsTheSelectedLanguageAndReportsMissingKeys()
	{
		var database = NewAttribute<GlobalizationStringDatabase>("GlobalizationStringDatabase");
		database.languages = new List<GlobalizationStringDatabase.StringCollection>
		{
			Strings(Globalizer.Language.ENGLISH, "start", "Start"), Strings(Globalizer.Language.JAPANESE, "start", "スタート"),
		};
		// Registering the database makes it the one the text components look up.
		RegisterDatabase(database);
		Globalizer.selectedLanguage = Globalizer.Language.JAPANESE;

		var label = Kit.Add<Globalizedtk2dTextMesh>(Kit.Make("Label"), p => p.key = "start");
		// The text is already set when the component is added, before any frame runs.
		Assert.Equal("スタート", label.GetComponent<tk2dTextMesh>().text);
		Assert.DoesNotContain("[warning]", output);

		Kit.Add<Globalizedtk2dTextMesh>(Kit.Make("Quit"), p => p.key = "quit");
		// A missing key logs a warning that names both the key and the language.
		Assert.Contains("key quit does not exist in language JAPANESE", output);
	}

	[Fact]
	public void SequenceTriggerPlaysItsSequenceWhenSomethingEnters()
	{
		var zone = Kit.Make("Zone", new Vector3(0, 0, 5));
		// The zone stays inactive while its sequence and trigger are assembled.
		zone.SetActive(false);
		var sequence = Kit.Make("Sequence", zone.transform);
		var action = Kit.AddSequence(sequence, 1f);
		sequence.AddComponent<CalmefenSequencePlayer>();
		// Adding SequenceTrigger also gives the object a BoxCollider. Marking that collider as a
		// trigger avoids the warning checked at the end.
		zone.AddComponent<SequenceTrigger>().GetComponent<BoxCollider>().isTrigger = true;
		zone.SetActive(true);
		var car = Kit.Make("Car");
		car.AddComponent<BoxCollider>();
		// At 10 units a second, the car's unit box reaches the zone's box at about 0.4 s. So
		// nothing has played at 0.3 s, and by 0.9 s the one-second sequence is partway through.
		car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);

		StandIn.Run(0.3f);
		Assert.Equal(0f, action.value);
		StandIn.Run(0.6f);
		Assert.InRange(action.value, 1f, 9f);
		Assert.DoesNotContain("[warning]", output);

		Kit.Add<SequenceTrigger>(Kit.Make("Solid"));
		// A collider that isn't a trigger logs this message when the component is added.
		Assert.Contains("Collider needs to be trigger", output);
	}

	[Fact]
	public void PlaySoundEventPlaysAFootstepAtTheFeet()
	{
		// Each effect plays a 0.2 s sequence. The pool is registered so PlaySoundEvent can find
		// it.
		var pool = Kit.EffectPool("StepEffectPool", 0.2f);
		RegisterDatabase(pool);
		var walker = Kit.Make("Walker", new Vector3(3, 0, 7));
		walker.AddComponent<PlaySoundEvent>();

		// An animation event calls it by name.
		walker.SendMessage("PlayFootstep");
		// One effect is taken from the pool and placed at the walker's position. After 0.5 s,
		// longer than its 0.2 s run, it has been returned.
		Assert.Equal(1, pool.inUse);
		Assert.Contains(Object.FindObjectsOfType(typeof(CalmefenSequencePlayer)), p => ((Component)p).transform.position == new Vector3(3, 0, 7));
		StandIn.Run(0.5f);
		Assert.Equal(0, pool.inUse);
	}

	[Fact]
	public void UDElementAppearReportsAMissingAnimation()
	{
		// The Animation is added in the setup, so validation finds it and logs no warning.
		Kit.Add<UDElementAppear>(Kit.Make("Animated"), p => p.gameObject.AddComponent<Animation>());
		Assert.DoesNotContain("[warning]", output);
		Kit.Make("Still").AddComponent<UDElementAppear>();
		Assert.Contains("[warning] Validation of Still (UDElementAppear): Animation missing on Still", output);
	}
}
