using UnityEngine;

/// <summary>
/// The engine host's part for a run of the game (the player and the tests use it): registers every
/// scene the code loads and the assets it reads, validates the assets as the editor would, and
/// loads SceneBoot, which starts the game (or another scene first).
/// </summary>
public static class GameHost
{
	/// <summary>
	/// A fresh engine with the game's scenes and assets, after the frame that loads pFirstScene
	/// (SceneBoot, or another scene played first as the editor would). The PlayerPrefs file (the
	/// save) is kept.
	/// </summary>
	public static void Setup(string pFirstScene = BootScene.NAME)
	{
		StandIn.Reset();
		CommandRunner.quit = false;
		Assets.Register();
		StandIn.RegisterScene(BootScene.NAME, BootScene.Make);
		StandIn.RegisterScene(GuiScene.NAME, GuiScene.Make);
		StandIn.RegisterScene(GameScene.NAME, GameScene.Make);
		foreach (string theme in Assets.themes)
		{
			string name = theme;
			StandIn.RegisterScene(name, () => ThemeScenes.Make(name));
		}
		for (int i = 0; i < Assets.difficulties.Length; i++)
		{
			string name = Assets.difficulties[i];
			int level = i;
			StandIn.RegisterScene(name, () => DifficultyScenes.Make(name, level));
		}
		Assets.Validate();

		Application.LoadLevel(pFirstScene);
		StandIn.Frame();
	}

	/// <summary>
	/// The running session (the boot scene's UDRunner holds it), or null.
	/// </summary>
	public static UDAppSession session
	{
		get
		{
			UDRunner runner = Object.FindObjectOfType(typeof(UDRunner)) as UDRunner;
			return runner == null ? null : runner.session;
		}
	}
}
