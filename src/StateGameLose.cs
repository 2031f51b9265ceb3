/*
 * Loss state that requests StateResult and then calls Die on the game root. The game root is
 * listed among its dependencies for that call.
 */
using Hello;
using Hello.Dependency;
using System.Collections.Generic;

using UnityEngine;

public class StateGameLose : UDBaseState {
	
	public override void Begin ()
	{
		session.GotoState(new StateResult());
		
		session.gameRoot.Die();
		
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
