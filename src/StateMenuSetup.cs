/*
 * Prepares the demo game behind the menu and hands straight to StateMenu. A new GameSession for
 * DemoMission goes into the session, and the game root enters demo mode with the terrain theme
 * before the state switches.
 */
using System.Collections.Generic;
using Hello.Dependency;

public class StateMenuSetup : UDBaseState
{
	#region implemented abstract members of UDBaseState
	public StateMenuSetup ()
	{
	}
	
	public override void Begin ()
	{
		session.gameSession = new GameSession()
		{
			mission = AttributeDatabase.instance.GetAttribute<Mission>("DemoMission")
		};
		session.gameRoot.SetupDemoMode(session.gameSession, session.chunkTerrainTheme);
		
		session.GotoState(new StateMenu());
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		// Same list as StateMenu.
		return new IDependency[] { new GUIDependency(session), new GamePoolsDependency(),
			new ChunkThemeDependency(session, AttributeDatabase.instance.GetAttribute<Mission>("DemoMission")),
			new GameRootDependency(session) };
	}
	#endregion
}
