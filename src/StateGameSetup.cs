/*
 * Sets up the game root with the session's mission data, theme, level design and HUD. It binds the
 * HUD steer buttons to the current player's turn methods. On its first Update it moves to the
 * runner or trucking playing state, chosen by the mission's game mode.
 */
using Hello;
using Hello.Dependency;
using System.Collections.Generic;

using UnityEngine;

public class StateGameSetup : UDBaseState
{
	
	public StateGameSetup() : base()
	{
	}
	
	public override void Begin()
	{
		ViewHUD hud = viewManager.GetView<ViewHUD>();
		
		viewManager.SetShowingViews();
		
		session.gameRoot.Setup(session.gameSession, session.chunkTerrainTheme, session.chunkLevelDesign, hud);
		
		hud.buttonSteerLeft.onHeldDown = session.gameRoot.currentPlayer.TurnLeft;
		hud.buttonSteerRight.onHeldDown = session.gameRoot.currentPlayer.TurnRight;
		
		
	}
	
	public override void End ()
	{
		
	}
	
	public override void Update ()
	{
		// Any mode other than runner leads to StateGameTrucking.
		if (session.gameSession.mission.gameMode == Mission.GameModes.runner)
		{
			session.GotoState(new StateGameRunning());
		}
		else
		{
			session.GotoState(new StateGameTrucking());
		}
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
	
}
