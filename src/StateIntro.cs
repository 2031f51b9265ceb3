/*
 * Intro state that shows no views and moves to StateMenuSetup on its first Update. Its
 * dependencies load the GUI, the pools, the game root and the chunk theme of the DemoMission
 * attribute.
 */
using Hello;
using Hello.Dependency;
using SelleNo;
using System.Collections.Generic;
using UnityEngine;

public class StateIntro : UDBaseState {
	
	public override void Begin ()
	{
		viewManager.SetShowingViews();
	}
	
	public override void End ()
	{
		
	}
	
	public override void Update ()
	{
		session.GotoState(new StateMenuSetup());
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
			new GUIDependency(session),
			new GamePoolsDependency(),
			new ChunkThemeDependency(session, AttributeDatabase.instance.GetAttribute<Mission>("DemoMission")),
			new GameRootDependency(session),
		};
	}
	
}
