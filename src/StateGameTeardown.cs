/*
 * Tears down the game root on Begin, clears session.gameRoot and then runs the optional completion
 * callback. End sets Time.timeScale back to 1, so time runs at normal speed after this state
 * whatever play left it at.
 */
using System.Collections.Generic;
using Hello;
using Hello.Dependency;
using UnityEngine;

public class StateGameTeardown : UDBaseState {
	
	System.Action onComplete;
	
	public StateGameTeardown(System.Action pOnTeardownComplete):base()
	{
		onComplete = pOnTeardownComplete;
	}
	
	public override void Begin ()
	{
		viewManager.SetShowingViews();
		
		session.gameRoot.Teardown();
		session.gameRoot = null;
		
		if (onComplete != null)
		{
			onComplete();
		}
		
	}

	
	public override void End ()
	{
		Time.timeScale = 1f;
	}
	
	public override void Update ()
	{
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
		 	new GamePoolsDependency(),
			new GameRootDependency(session),
			new GUIDependency(session),
		};
	}
	
}
