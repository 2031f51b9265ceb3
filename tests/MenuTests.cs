/*
 * Drives the whole booted game through GameHost and CommandRunner. Boot writes a save into
 * PlayerPrefs, sets up the host and runs three seconds of frames to reach the menu. Play then
 * feeds text commands (click, key, drag, wait) and fails on any reply containing "error:". The
 * tests inspect the session's current state, its showing views, button sprite names and star
 * depths. FRONT marks a star placed in front, and BACK a star pushed behind and not shown. Dispose
 * resets the static language and teaser settings that the tests change.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The screens before gameplay (menu, map, level preview, dialogue, confirm box, attract and
/// autoloader), played on the booted game through the player's commands.
/// </summary>
public class MenuTests : TestWorld
{
	/// <summary>
	/// Local z of a shown star.
	/// </summary>
	const float FRONT = -100f;
	/// <summary>
	/// Local z of a hidden star.
	/// </summary>
	const float BACK = 100f;

	static UDAppSession session
	{
		get { return GameHost.session; }
	}

	static T View<T>() where T : View
	{
		return session.viewManager.GetView<T>();
	}

	static Mission Mission(int pIndex)
	{
		// Mission attributes are keyed Mission_00, Mission_01 and so on. Index 0 is the map's
		// Level_00, which the preview labels as level 1.
		return AttributeDatabase.instance.GetAttribute<Mission>(string.Format("Mission_{0:d2}", pIndex));
	}

	/// <summary>
	/// Boots into the menu with a save in pLanguage.
	/// </summary>
	static void Boot(string pLanguage = "ENGLISH")
	{
		// The save holds only the language, so each boot starts with no finished missions.
		PlayerPrefs.SetString(UDAppSession.SAVE_KEY, "{\"language\":\"" + pLanguage + "\"}");
		PlayerPrefs.Save();
		GameHost.Setup();
		// Three seconds of frames take the boot all the way to the menu.
		StandIn.Run(3f);
	}

	/// <summary>
	/// Finishes the first pFinished missions and opens the map from the menu.
	/// </summary>
	static void OpenMap(int pFinished = 0)
	{
		for (int i = 0; i < pFinished; i++)
		{
			// Acquiring a mission's attribute marks it as finished for the map.
			session.playerInfo.AquireAttribute(Mission(i));
		}
		// Four seconds cover the map syncing and the level buttons popping in: the first map test
		// shows browsing after 1 + 3 s.
		Play("click ButtonStart", "wait 4");
	}

	static void Play(params string[] pCommands)
	{
		foreach (string command in pCommands)
		{
			Assert.DoesNotContain("error:", CommandRunner.Execute(command));
		}
	}

	/// <summary>
	/// Runs frames until the current state is a T, for at most pSeconds.
	/// </summary>
	static bool Reaches<T>(float pSeconds)
	{
		// Stops as soon as the state is reached. Otherwise it gives up after pSeconds worth of
		// frames and reports false.
		for (float time = 0f; time < pSeconds && !(session.currentState is T); time += StandIn.frameTime)
		{
			StandIn.Frame();
		}
		return session.currentState is T;
	}

	static string SpriteOf(Component pButton)
	{
		return pButton.GetComponent<tk2dSprite>().spriteName;
	}

	static float[] Depths(params Component[] pStars)
	{
		return pStars.Select(p => p.transform.localPosition.z).ToArray();
	}

	static float[] StarDepths(UDButtonLevel pLevel)
	{
		return Depths(pLevel.transform.Find("Stars/StarA"), pLevel.transform.Find("Stars/StarB"), pLevel.transform.Find("Stars/StarC"));
	}

	public override void Dispose()
	{
		// These statics outlive the test, so they go back to their defaults.
		Globalizer.selectedLanguage = Globalizer.Language.NONE;
		TeaserSettings.teaser = TeaserSettings.Teaser.FULL_VERSION;
		base.Dispose();
	}

	#region Menu
	[Fact]
	public void MenuPlayTearsTheDemoDownAndOpensTheMapOnceTheLevelsPoppedIn()
	{
		Boot();
		Play("click ButtonStart", "wait 1");

		// One second after Start, the map is syncing, the demo's game root is gone, and the map is
		// the only view showing.
		Assert.IsType<StateMapSync>(session.currentState);
		Assert.Null(session.gameRoot);
		Assert.Null(Object.FindObjectOfType(typeof(GameRoot)));
		Assert.Equal(new View[] { View<ViewMap>() }, session.viewManager.GetShowingViews());

		Play("wait 3");
		Assert.IsType<StateMapBrowse>(session.currentState);
		// Three seconds later the map is browsable, and every level button has popped in to full
		// scale.
		Assert.All(View<ViewMap>().levelButtons, p => Assert.Equal(Vector3.one, p.transform.localScale));
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void MenuLanguageAsksThenSavesAndRebootsInTheNextLanguage()
	{
		Boot();
		// The tag names the language the button switches to.
		Assert.Equal("日本語", View<ViewMenu>().buttonLanguage.GetComponentInChildren<tk2dTextMesh>().text);
		Play("click ButtonLanguage");
		Assert.Equal("Switch the language? The game will restart.", View<ViewConfirmBox>().labelQuestion.text);
		Play("click ButtonCancel");
		Assert.IsType<StateMenu>(session.currentState);

		// OK saves the other language and reboots; four seconds bring the menu back.
		Play("click ButtonLanguage", "click ButtonOK", "wait 4");

		Assert.IsType<StateMenu>(session.currentState);
		Assert.Equal(Globalizer.Language.JAPANESE, session.playerInfo.language);
		Assert.Contains("JAPANESE", PlayerPrefs.GetString(UDAppSession.SAVE_KEY));
		// Now the button offers English, and the confirm question below comes in Japanese.
		Assert.Equal("English", View<ViewMenu>().buttonLanguage.GetComponentInChildren<tk2dTextMesh>().text);
		Play("click ButtonLanguage");
		Assert.Equal("言語を切り替えますか？ゲームが再起動します。", View<ViewConfirmBox>().labelQuestion.text);
	}

	[Fact]
	public void MenuEscapeAsksToQuitAndOkQuits()
	{
		Boot();
		Play("key Escape");
		Assert.IsType<StateConfirm>(session.currentState);
		Assert.Equal("Do you really want to quit?", View<ViewConfirmBox>().labelQuestion.text);

		Play("click ButtonOK");
		// The quit is recorded in StandIn rather than ending the process.
		Assert.True(StandIn.quitRequested);
	}
	#endregion

	#region Map
	[Fact]
	public void MapShowsTheProgressAndOpensPreviewsOrTheLockedConfirm()
	{
		Boot();
		// Mission 0 earns the extra-mile star and mission 1 the no-cargo-damage star; OpenMap(2)
		// finishes both.
		Mission(0).extraMileBest = true;
		Mission(1).noCargoDamageBest = true;
		OpenMap(2);
		UDButtonLevel[] levels = View<ViewMap>().levelButtons;

		// Finished levels are grey, the first unfinished one red, and those beyond it locked.
		Assert.Equal(new string[] { "level_button_grey", "level_button_grey", "level_button_red", "level_button_locked" }, levels.Take(4).Select(SpriteOf));
		Assert.Equal("3", levels[2].transform.Find("LevelNumber").GetComponent<tk2dTextMesh>().text);
		// StarA, StarB and StarC stand for level complete, extra mile and no cargo damage. Level 0
		// has the first two, level 1 the first and third, and unfinished level 2 none.
		Assert.Equal(new float[] { FRONT, FRONT, BACK }, StarDepths(levels[0]));
		Assert.Equal(new float[] { FRONT, BACK, FRONT }, StarDepths(levels[1]));
		Assert.Equal(new float[] { BACK, BACK, BACK }, StarDepths(levels[2]));

		// Level 3 lies past the red one, so clicking it opens the locked confirm; OK returns to
		// browsing.
		Play("click Level_03");
		Assert.IsType<StateConfirm>(session.currentState);
		Assert.Equal("This level is locked. Finish the previous level first.", View<ViewConfirmBox>().labelQuestion.text);
		Play("click ButtonOK");
		Assert.IsType<StateMapBrowse>(session.currentState);

		Play("click Level_00");
		Assert.IsType<StateLevelPreview>(session.currentState);
		// Escape leaves the preview. The red, unfinished level 2 can still be previewed.
		Play("key Escape", "click Level_02");
		Assert.IsType<StateLevelPreview>(session.currentState);

		// Back on the map returns to the menu; Escape on the map does the same.
		Play("key Escape", "click ButtonBack", "wait 2");
		Assert.IsType<StateMenu>(session.currentState);
		Play("click ButtonStart", "wait 4", "key Escape", "wait 2");
		Assert.IsType<StateMenu>(session.currentState);
	}

	[Fact]
	public void LevelsUnlockInOrderAndTheTeaserLocksFromTheEleventhOn()
	{
		Boot();
		// Eleven finished missions make levels 0–10 grey, 11 red and 12 locked.
		OpenMap(11);
		UDButtonLevel[] levels = View<ViewMap>().levelButtons;
		Assert.Equal(new string[] { "level_button_grey", "level_button_red", "level_button_locked" }, levels.Skip(10).Take(3).Select(SpriteOf));

		TeaserSettings.teaser = TeaserSettings.Teaser.TEASER_VERSION;
		// Re-entering the browse state reapplies the button looks under the teaser.
		session.GotoState(new StateMapBrowse());

		// A finished level past the teaser's ten stays locked, and shows no stars.
		Assert.Equal(new string[] { "level_button_grey", "level_button_locked", "level_button_locked" }, levels.Skip(9).Take(3).Select(SpriteOf));
		Assert.Equal(new float[] { BACK, BACK, BACK }, StarDepths(levels[10]));
		// The finished but teaser-locked level opens the locked confirm.
		Play("click Level_10");
		Assert.IsType<StateConfirm>(session.currentState);
	}

	[Fact]
	public void DraggingTheMapStaysInItsBoundsWithARubberBandAtTheEdges()
	{
		Boot();
		OpenMap();
		Transform map = View<ViewMap>().map.transform;
		// The strip (4000 wide) scrolls from its left end at the screen's left edge (x 0) to its
		// right end at the screen's right edge (x 1280 - 4000).
		const float MIN = -2720f;

		// Moves left by no more than the drag and never past the left bound. The vertical part of
		// the drag is ignored.
		Play("drag Map -600 300", "wait 2");
		Assert.InRange(map.localPosition.x, MIN, -600f);
		Assert.Equal(0f, map.localPosition.y);

		// Dragging past the left end overshoots by at most 200 units, then springs back to 0
		// within 3 s.
		Play("drag Map 5000 0");
		Assert.InRange(map.localPosition.x, 1f, 200f);
		Play("wait 3");
		Assert.InRange(map.localPosition.x, 0f, 2f);

		// The right end does the same, overshooting past MIN and springing back to it.
		Play("drag Map -9000 0");
		Assert.InRange(map.localPosition.x, MIN - 200f, MIN - 1f);
		Play("wait 3");
		Assert.InRange(map.localPosition.x, MIN - 2f, MIN);
	}
	#endregion

	#region Preview and dialogue
	[Fact]
	public void PreviewNamesTheLevelShowsItsBestStarsAndModeAndOpensTheDialogue()
	{
		// Mission 0 earns only the no-cargo-damage star, in a Japanese session.
		Boot("JAPANESE");
		Mission(0).noCargoDamageBest = true;
		OpenMap(1);
		ViewPreviewLevel preview = View<ViewPreviewLevel>();

		Play("click Level_00");
		Assert.Equal("レベル 1", preview.levelLable.text);
		Assert.Equal(new float[] { FRONT, BACK, FRONT }, Depths(preview.starLevelCompleteYellow, preview.starExtraMileYellow, preview.starNoCargoDamangeYellow));
		// Level 0 shows the truck icon, and level 1 the runner icon.
		Assert.True(preview.truckIcon.renderer.enabled);
		Assert.False(preview.runnerIcon.renderer.enabled);

		Play("click ButtonClose", "click Level_01");
		Assert.Equal("レベル 2", preview.levelLable.text);
		Assert.Equal(new float[] { BACK, BACK, BACK }, Depths(preview.starLevelCompleteYellow, preview.starExtraMileYellow, preview.starNoCargoDamangeYellow));
		Assert.True(preview.runnerIcon.renderer.enabled);
		Assert.False(preview.truckIcon.renderer.enabled);
		Play("key Escape");
		Assert.IsType<StateMapBrowse>(session.currentState);

		// Play leads to the dialogue, whose top actor shows the first node of the mission's
		// Japanese dialogue.
		Play("click Level_01", "click ButtonPlay", "wait 0.5");
		Assert.IsType<StateDialogue>(session.currentState);
		Assert.Equal(Mission(1).dialogue.GetDialoge(Globalizer.Language.JAPANESE)[0].text, View<ViewDialogue>().up.GetComponentInChildren<tk2dTextMesh>().text);
	}

	[Fact]
	public void DialogueStepsThroughItsNodesSideBySideAndThenSetsUpTheGame()
	{
		Boot();
		OpenMap();
		ViewDialogue dialogue = View<ViewDialogue>();
		var nodes = Mission(0).dialogue.GetDialoge(Globalizer.Language.ENGLISH);
		// said gives null for a hidden actor; face reads the actor's character sprite.
		Func<DialogueActor, string> said = p => p.gameObject.activeSelf ? p.GetComponentInChildren<tk2dTextMesh>().text : null;
		Func<DialogueActor, string> face = p => p.transform.Find("Character").GetComponent<tk2dSprite>().spriteName;

		Play("click Level_00", "click ButtonPlay", "wait 0.5");
		// The first node is spoken on top, and the bottom actor is hidden.
		Assert.Equal(nodes[0].text, said(dialogue.up));
		Assert.Equal("face_ume", face(dialogue.up));
		Assert.Null(said(dialogue.down));
		Assert.True(dialogue.speakingUp.gameObject.activeSelf);

		// Next keeps the earlier node on top, shows the next one below, and moves the speaking
		// marker down.
		Play("click ButtonNext", "wait 0.5");
		Assert.Equal(nodes[0].text, said(dialogue.up));
		Assert.Equal(nodes[1].text, said(dialogue.down));
		Assert.Equal("face_momo", face(dialogue.down));
		Assert.True(dialogue.speakingDown.gameObject.activeSelf);
		Assert.False(dialogue.speakingUp.gameObject.activeSelf);

		// Prev hides the lower actor again, and the marker returns to the top.
		Play("click ButtonPrev", "wait 0.5");
		Assert.Null(said(dialogue.down));
		Assert.True(dialogue.speakingUp.gameObject.activeSelf);
		// Escape steps back too, and before the first node it leaves for the map.
		Play("key Escape");
		Assert.IsType<StateMapBrowse>(session.currentState);

		// Three Next clicks bring node 3 to the bottom, and one more leaves the dialogue for game
		// setup.
		Play("click Level_00", "click ButtonPlay", "click ButtonNext", "click ButtonNext", "click ButtonNext");
		Assert.Equal(nodes[3].text, said(dialogue.down));
		Play("click ButtonNext");
		Assert.True(Reaches<StateGameSetup>(5f));
		// The game is set up for the mission that was chosen.
		Assert.Equal(Mission(0), session.gameSession.mission);
	}

	[Fact]
	public void DialogueSkipGoesStraightToTheGame()
	{
		Boot();
		OpenMap();
		Play("click Level_00", "click ButtonPlay", "click ButtonSkip");
		Assert.True(Reaches<StateGameSetup>(5f));
	}
	#endregion

	#region Confirm box, attract and autoloader
	[Fact]
	public void ConfirmRunsItsCallbacksCentresALoneOkAndEscapePrefersCancel()
	{
		Boot();
		ViewConfirmBox confirm = View<ViewConfirmBox>();
		int ok = 0, cancel = 0;

		// With only onOK, the OK button is centred at x 0 and Cancel is hidden; Escape runs OK.
		session.GotoState(new StateConfirm() { onOK = () => ok++, question = "Only OK" });
		Assert.Equal(0f, confirm.okRoot.localPosition.x);
		Assert.False(confirm.buttonCancel.gameObject.activeSelf);
		Play("key Escape");
		Assert.Equal(1, ok);

		// With both callbacks, OK sits at its base x, and Escape runs only cancel.
		session.GotoState(new StateConfirm() { onOK = () => ok++, onCancel = () => cancel++, question = "Both" });
		Assert.Equal(confirm.okRootBasePosX, confirm.okRoot.localPosition.x);
		Assert.NotEqual(0f, confirm.okRootBasePosX);
		Play("key Escape");
		Assert.Equal(new int[] { 1, 1 }, new int[] { ok, cancel });
		// Each click runs its own callback once.
		Play("click ButtonOK", "click ButtonCancel");
		Assert.Equal(new int[] { 2, 2 }, new int[] { ok, cancel });
	}

	[Fact]
	public void AttractHidesEveryViewAndEscapeReturnsToTheMenu()
	{
		Boot();
		// Attract mode hides every view within half a second.
		session.GotoState(new StateAttract());
		Play("wait 0.5");
		Assert.Empty(session.viewManager.GetShowingViews());

		Play("key Escape", "wait 0.5");
		Assert.IsType<StateMenu>(session.currentState);
		Assert.Equal(new View[] { View<ViewMenu>() }, session.viewManager.GetShowingViews());
	}

	[Fact]
	public void SceneGuiPlayedOnItsOwnBootsIntoTheIntro()
	{
		// No boot scene runs: the editor plays SceneGUI, whose StateAutoloader starts the game.
		GameHost.Setup(GuiScene.NAME);
		// The GUI scene's setup sets the intro as the autostart state, and the autoloader object
		// is already gone.
		Assert.IsType<StateIntro>(UDRunner.autostartState);
		Assert.Null(GameObject.Find("StateAutoloader"));

		StandIn.Frame();
		// After one frame the boot scene is loaded, and the game goes on to reach the menu.
		Assert.Equal(BootScene.NAME, StandIn.loadedScene);
		Assert.True(Reaches<StateMenu>(5f));
		Assert.Null(GameObject.Find("StateAutoloader"));
	}
	#endregion
}
