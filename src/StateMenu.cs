/*
 * Runs the main menu over the demo game that its dependencies load. Play switches to menu music,
 * tears the game down and enters the map sync state. The language button and Escape each open a
 * confirm state, whose cancel builds a new StateMenu because the confirm state replaced this one.
 */
using System.Collections.Generic;
using Hello.Dependency;
using UnityEngine;

public class StateMenu : UDBaseState
{
	#region implemented abstract members of UDBaseState
	public StateMenu ()
	{
	}
	
	public override void Begin ()
	{
		ViewMenu viewMenu;
		viewManager.SetShowingViews(new View[] { viewMenu = viewManager.GetView<ViewMenu>() });
		
		viewMenu.buttonPlay.onClicked = GotoMap;
		viewMenu.buttonLanguage.onClicked = AskToggleLanguage;
		viewMenu.buttonLanguage.SetSprite(session.playerInfo.language);
	}
	
	private void GotoMap()
	{
		MusicHandler.instance.PlayMenuMusic();
		session.TransitionToState(new StateGameTeardown(() => {
			session.GotoState(new StateMapSync());
		}));
	}
	
	private void TryQuitApplication()
	{
		session.GotoState(new StateConfirm()
		{
			onOK = QuitHelper.Quit,
			onCancel = () => {
				session.GotoState(new StateMenu());
			},
			question = GlobalizationStringDatabase.instance.GetString("confirm_box.confirm_quit", Globalizer.Language.NONE)
		});
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			TryQuitApplication();
		}
	}
	
	private void AskToggleLanguage()
	{
		session.GotoState(new StateConfirm()
		{
			onOK = ToggleLanguage,
			onCancel = () => {
				session.GotoState(new StateMenu());
			},
			question = GlobalizationStringDatabase.instance.GetString("confirm_box.change_language", Globalizer.Language.NONE)
		});
	}
	
	private void ToggleLanguage()
	{
		// Takes the entry after the one equal to the current language in usedLanguages.
		session.playerInfo.language = Globalizer.usedLanguages.GetNext((p) => p == session.playerInfo.language, true);
		// Saved before rebooting so the choice is stored when the game restarts.
		session.Save();
		session.RebootGame();
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] { new GUIDependency(session), new GamePoolsDependency(),
			new ChunkThemeDependency(session, AttributeDatabase.instance.GetAttribute<Mission>("DemoMission")),
			new GameRootDependency(session) };
	}
	#endregion
}
