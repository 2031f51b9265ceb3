/*
 * Win state that marks the mission cleared before leaving: it calls SetStarBest, gives the player
 * the mission as an attribute and saves the session. It then requests StateResult and calls Die on
 * the game root.
 */
using System.Collections.Generic;

using Hello.Dependency;

public class StateGameWin : UDBaseState {
	

	public override void Begin ()
	{
		SetMissionCleared(session.gameSession.mission);
		session.GotoState(new StateResult());
		session.gameRoot.Die();
	}
	
	void SetMissionCleared(Mission mission)
	{
		mission.SetStarBest();
		session.playerInfo.AquireAttribute(mission);
		session.Save();
	}

	public override void End ()
	{
		
	}
	
	public override void Update ()
	{
		
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
			new GamePoolsDependency(),
			new GUIDependency(session),
			new GameRootDependency(session),
		};
	}
}
