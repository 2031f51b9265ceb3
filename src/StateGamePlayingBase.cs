/*
 * Shared playing state for both game modes. Begin shows only the HUD, keeps the scanner view, and
 * wires the sound, pause and boost buttons. Each Update pauses on Escape, matches the scanner view
 * to whether any scanners exist, and switches to StateGameLose or StateGameWin from the session's
 * result. Any OnApplicationPause call moves to StatePause, whatever pauseStatus is.
 */
using Hello;
using Hello.Dependency;
using SelleNo;
using System.Collections.Generic;

using UnityEngine;

public abstract class StateGamePlayingBase : UDBaseState {
	
	protected ViewHUD hud;
	protected ViewHUDScanner hudScanner;
	
	protected StateGamePlayingBase() : base()
	{
		
	}
	
	protected void ToggleSound()
	{
		// Toggles global audio pausing through AudioListener.pause.
		AudioListener.pause = !AudioListener.pause;
	}
	
	
	public override void OnApplicationPause (bool pauseStatus)
	{
		PauseGame();
	}
	
	protected void PauseGame()
	{
		session.GotoState(new StatePause());
	}
	
	protected void LoseGame()
	{
	}
	
	protected void WinGame()
	{
		session.GotoState(new StateGameWin());
	}
	
	public override void Begin()
	{
		viewManager.SetShowingViews(new View[]{ hud = viewManager.GetView<ViewHUD>()});
		hudScanner = viewManager.GetView<ViewHUDScanner>();
		
		hud.buttonSound.onClicked = ToggleSound;
		hud.buttonPause.onClicked = PauseGame;
		
		hud.buttonBoost.onClicked = Boost;
	}
	
	public override void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PauseGame();
		}
		
		// A shown or showing scanner view hides once no scanners remain. A hidden or hiding one
		// comes back as soon as any exist, so a view mid-transition can reverse.
		if (hudScanner.state == View.State.SHOWING || hudScanner.state == View.State.SHOW)
		{
			if (session.gameRoot.currentScanners.Count == 0)
			{
				hudScanner.TransitionOut();
			}
		}
		else if (hudScanner.state == View.State.HIDING || hudScanner.state == View.State.TRANSITIONING_OUT)
		{
			if (session.gameRoot.currentScanners.Count > 0)
			{
				hudScanner.TransitionIn();
			}
		}
		
		GameSession.GameResult result = session.gameSession.result;
		
		// State changes come from the session's result; an IN_PROGRESS result keeps play going.
		if (result == GameSession.GameResult.LOST)
		{
			session.GotoState(new StateGameLose());
		}
		else if (result == GameSession.GameResult.WON)
		{
			session.GotoState(new StateGameWin());
		}

	}
	
	public override void End ()
	{
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {		
			new GUIDependency(session),
			new ChunkThemeDependency(session, session.gameSession.mission),
			new ChunkDifficultyDependency(session),
			new GameRootDependency(session),
			new GamePoolsDependency(),
		};
	}
	
	public void Boost()
	{
		// Boost is ignored once the game has a result, or while the player is already boosting.
		if (session.gameSession.result != GameSession.GameResult.IN_PROGRESS || session.gameRoot.currentPlayer.isBoosting)
		{
			return;
		}
		
		// The HUD receives the meter value after paying BOOST_COST and the current value, before
		// the game root boosts.
		hud.Boost(session.gameSession.sweetoMeter - GameSession.BOOST_COST, session.gameSession.sweetoMeter);
		
		session.gameRoot.Boost();
		
		hud.boostGageMeter.StartBoostGageMeter(hud);
	}
}
