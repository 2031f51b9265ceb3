using SelleNo;
using UnityEngine;

/// <summary>
/// SceneGUI: the ViewManager and every view below it, hidden, each with the elements its
/// OnValidateView looks up (buttons are UDButtons on tk2dUIItems, texts tk2dTextMeshes, sprites
/// tk2dSprites from the atlas), and a free StateAutoloader.
/// </summary>
public static class GuiScene
{
	public const string NAME = "SceneGUI";
	const int LEVELS = 20;
	const float LEVEL_SPACING = 200f;

	public static void Make()
	{
		Transform root = Build.Add<ViewManager>("GUI", null).transform;

		ViewLoad load = View<ViewLoad>(root);
		Text("LabelTitle", load, "", "load.title");
		Text("LabelLoadInfo", load, "");

		View<ViewTransition>(root);

		ViewMenu menu = View<ViewMenu>(root);
		Button("ButtonStart", menu.transform, new Vector3(0f, -100f, 0f));
		UDButtonLanguage language = Build.Add<UDButtonLanguage>("ButtonLanguage", menu.transform, new Vector3(500f, -300f, 0f));
		Build.Set(language, "english", "English");
		Build.Set(language, "japanese", "日本語");
		Text("LanguageTag", language, "");

		MakeMap(root);

		ViewPreviewLevel preview = View<ViewPreviewLevel>(root);
		Button("ButtonPlay", preview.transform, new Vector3(0f, -200f, 0f));
		Button("ButtonClose", preview.transform, new Vector3(400f, 250f, 0f));
		Text("TextMeshLevelEn", preview, "", "level.name");
		foreach (string star in new string[] { "StarLevelCompleteYellow", "StarExtraMileYellow", "StarNoCargoDamangeYellow" })
		{
			Sprite(star, preview.transform, "star_yellow");
		}
		// The mode icons are shown by switching their renderers.
		Build.Renderer(Sprite("IconTruck", preview.transform, "icon_truck").gameObject, Build.Material("IconTruck"));
		Build.Renderer(Sprite("IconRunner", preview.transform, "icon_runner").gameObject, Build.Material("IconRunner"));

		ViewDialogue dialogue = View<ViewDialogue>(root);
		Actor("ActorUp", dialogue.transform, 200f);
		Actor("ActorDown", dialogue.transform, -200f);
		Button("ButtonNext", dialogue.transform, new Vector3(550f, -320f, 0f));
		Button("ButtonPrev", dialogue.transform, new Vector3(-550f, -320f, 0f));
		Button("ButtonSkip", dialogue.transform, new Vector3(550f, 320f, 0f));

		ViewConfirmBox confirm = View<ViewConfirmBox>(root);
		Text("LabelQuestion", confirm, "");
		Button("ButtonOK", Build.Obj("OKRoot", confirm.transform, new Vector3(-150f, -100f, 0f)).transform, Vector3.zero);
		Button("ButtonCancel", confirm.transform, new Vector3(150f, -100f, 0f));

		MakeHud(root);
		View<ViewHUDScanner>(root);

		ViewPause pause = View<ViewPause>(root);
		Button("ButtonResume", pause.transform, new Vector3(0f, 100f, 0f));
		Button("ButtonRestart", pause.transform, Vector3.zero);
		Button("ButtonEndGame", pause.transform, new Vector3(0f, -100f, 0f));

		ViewResultWin win = View<ViewResultWin>(root);
		Button("ButtonRetry", win.transform, new Vector3(-150f, -250f, 0f));
		Button("ButtonNextLevel", win.transform, new Vector3(150f, -250f, 0f));
		Text("TextMeshLevelEn", win, "", "level.name");
		for (int i = 1; i <= 6; i++)
		{
			Text("Number" + i, win, "0");
		}
		Transform sequences = Build.Obj("_Sequences", win.transform).transform;
		foreach (string star in new string[] { "StarLevelComplete", "StarExtraMile", "StarNoCargoDamage" })
		{
			// Each star pops in with its sequence.
			Transform sprite = Sprite(star + "Yellow", win.transform, "star_yellow").transform;
			Build.ScaleSequence(star + "Sequence", sequences, 0.4f, sprite, Vector3.one * 0.01f, Vector3.one);
		}

		ViewResultLose lose = View<ViewResultLose>(root);
		Button("ButtonRetry", lose.transform, new Vector3(-150f, -250f, 0f));
		Button("ButtonMap", lose.transform, new Vector3(150f, -250f, 0f));

		View<ViewWinScreen>(root);
		ViewWinScreenGUI winScreen = View<ViewWinScreenGUI>(root);
		Button("ButtonNextLevel", winScreen.transform, new Vector3(0f, -250f, 0f));
		Text("StarsMax", winScreen, "0");
		Text("StarsTaken", winScreen, "0");
		Text("TextFull", winScreen, "", "win_screen.full");
		Text("TextTeaser", winScreen, "", "win_screen.teaser");

		// Starts the game from SceneBoot when this scene is played on its own; its Awake runs last.
		StateAutoloader autoloader = Build.Hidden<StateAutoloader>("StateAutoloader", null);
		autoloader.autoState = StateAutoloader.ApplicationStateEnum.INTRO_STATE;
		autoloader.gameObject.SetActive(true);
	}

	/// <summary>
	/// The level map: a camera of its own (1 unit a pixel), the back button, and a draggable strip
	/// with the twenty level buttons Level_00..Level_19, each with its number, three stars and the
	/// sequence that pops it in.
	/// </summary>
	static void MakeMap(Transform pRoot)
	{
		ViewMap map = View<ViewMap>(pRoot);
		Camera camera = Build.Add<Camera>(map.gameObject);
		camera.orthographic = true;
		camera.orthographicSize = Camera.ScreenHeight / 2f;
		Button("ButtonBack", map.transform, new Vector3(-560f, 300f, 10f));

		float width = LEVELS * LEVEL_SPACING;
		// UDDragItem measures its bounds from its parent, so the strip hangs from the screen's left edge.
		Transform anchor = Build.Obj("AnchorMiddleLeft", map.transform, Vector3.left * Camera.ScreenWidth / 2f).transform;
		GameObject strip = Build.Obj("Map", anchor, new Vector3(0f, 0f, 10f));
		UDDragItem drag = Build.Add<UDDragItem>(strip);
		Build.Set(drag, "view", camera);
		BoxCollider area = strip.GetComponent<BoxCollider>();
		area.size = new Vector3(width, Camera.ScreenHeight, 1f);
		area.center = new Vector3(width / 2f, 0f, 0f);

		for (int i = 0; i < LEVELS; i++)
		{
			// The path winds up and down along the strip.
			Vector3 position = new Vector3(LEVEL_SPACING * (i + 0.5f), (i % 2 == 0 ? -1f : 1f) * 80f, 0f);
			UDButtonLevel level = Build.Add<UDButtonLevel>(string.Format("Level_{0:d2}", i), strip.transform, position);
			SetSprite(Build.Add<tk2dSprite>(level.gameObject), "level_button_locked");
			Text("LevelNumber", level, (i + 1).ToString());
			Transform stars = Build.Obj("Stars", level.transform, Vector3.up * 60f).transform;
			foreach (string star in new string[] { "StarA", "StarB", "StarC" })
			{
				Sprite(star, stars, "star_yellow");
			}
			Transform sequences = Build.Obj("_Sequences", level.transform).transform;
			Build.ScaleSequence("SequenceIn", sequences, 0.25f, level.transform, new Vector3(0.001f, 0.001f, 1f), Vector3.one);
		}
	}

	/// <summary>
	/// The driving HUD: the coin counter (three layers of the taken digits and the total's digits),
	/// pause, sound, steering and boost buttons, the needle meter with its boost strip, the boost
	/// gauge, and the sequences GameRoot and the states play.
	/// </summary>
	static void MakeHud(Transform pRoot)
	{
		ViewHUD hud = View<ViewHUD>(pRoot);
		Transform counter = Build.Obj("CoinCounter", hud.transform, new Vector3(-500f, 300f, 0f)).transform;
		foreach (string label in new string[] { "0a", "0b", "0c", "1a", "1b", "1c", "2a", "2b", "2c", "3", "4", "5" })
		{
			Text("LabelCoinCount" + label, counter, "0");
		}
		Button("ButtonPause", hud.transform, new Vector3(580f, 300f, 0f));
		Button("ButtonSound", hud.transform, new Vector3(480f, 300f, 0f));
		Button("ButtonSteerLeft", hud.transform, new Vector3(-540f, -280f, 0f));
		Button("ButtonSteerRight", hud.transform, new Vector3(-380f, -280f, 0f));
		UDButton boost = Button("ButtonBoost", hud.transform, new Vector3(500f, -280f, 0f));
		Build.Add<Animator>(boost.gameObject);
		Build.Renderer(Build.Add<BoostGageMeter>("BoostButtonGage", boost.transform).gameObject, Build.Material("BoostGage"));

		Transform meter = Build.Obj("SeqNodeDamRumble", hud.transform, new Vector3(0f, -300f, 0f)).transform;
		Transform needle = Build.Obj("Needle", meter).transform;
		Build.Renderer(Build.Add<UVScrollArea>("BoostStrip", meter).gameObject, Build.Material("BoostStrip"));

		Transform sequences = Build.Obj("_Sequences", hud.transform).transform;
		Build.ScaleSequence("SequenceCoinCount", sequences, 0.3f, counter, Vector3.one * 1.3f, Vector3.one);
		Build.ScaleSequence("SequenceDamageRumble", sequences, 0.3f, meter, Vector3.one * 1.1f, Vector3.one);
		Build.ScaleSequence("SequenceDamageShake", sequences, 0.3f, hud.transform, Vector3.one * 1.05f, Vector3.one);
		Build.ScaleSequence("SequenceLowHealth", sequences, 0.5f, needle, Vector3.one * 1.3f, Vector3.one);
		Build.ScaleSequence("SequenceBoostStart", sequences, 0.3f, meter, Vector3.one * 1.2f, Vector3.one);
		Build.ScaleSequence("SequenceBoostEnd", sequences, 0.3f, meter, Vector3.one * 0.9f, Vector3.one);
	}

	/// <summary>
	/// A hidden speaker panel at height pY: its text, face, speech bubble and speaking marker.
	/// </summary>
	static void Actor(string pName, Transform pParent, float pY)
	{
		DialogueActor actor = Build.Add<DialogueActor>(pName, pParent, Vector3.up * pY);
		Sprite("Character", actor.transform, "face_momo");
		Transform bubble = Build.Obj("Speechbubble", actor.transform, Vector3.right * 200f).transform;
		Text("Text", bubble, "");
		Sprite("Speaking", actor.transform, pY > 0f ? "speaking_up" : "speaking_down");
		actor.gameObject.SetActive(false);
	}

	static T View<T>(Transform pRoot) where T : View
	{
		return Build.Hidden<T>(typeof(T).Name, pRoot);
	}

	static UDButton Button(string pName, Transform pParent, Vector3 pPosition)
	{
		return Build.Add<UDButton>(pName, pParent, pPosition);
	}

	static tk2dTextMesh Text(string pName, Component pParent, string pText, string pKey = null)
	{
		return Text(pName, pParent.transform, pText, pKey);
	}

	/// <summary>
	/// A label; with pKey its text comes from the string table in the selected language, filled
	/// in already in the scene (as the editor's validation saves it), before its view first shows.
	/// </summary>
	static tk2dTextMesh Text(string pName, Transform pParent, string pText, string pKey = null)
	{
		tk2dTextMesh text = Build.Add<tk2dTextMesh>(pName, pParent);
		text.text = pText;
		if (pKey != null)
		{
			Globalizedtk2dTextMesh globalized = Build.Add<Globalizedtk2dTextMesh>(text.gameObject);
			globalized.key = pKey;
			globalized.EnsureValidated();
		}
		return text;
	}

	static tk2dSprite Sprite(string pName, Transform pParent, string pSprite)
	{
		return SetSprite(Build.Add<tk2dSprite>(pName, pParent), pSprite);
	}

	static tk2dSprite SetSprite(tk2dSprite pSprite, string pName)
	{
		pSprite.Collection = Assets.atlas;
		pSprite.SetSprite(pName);
		return pSprite;
	}
}
