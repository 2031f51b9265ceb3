/*
 * Attract state that calls SetShowingViews with no views on Begin and moves to StateMenu when
 * Escape is pressed; it needs only the GUI dependency.
 */
using Hello;
using Hello.Dependency;
using System.Collections.Generic;
using UnityEngine;

public class StateAttract : UDBaseState {
	
	public override void Begin ()
	{
		viewManager.SetShowingViews();
	}
	
	public override void End ()
	{
	}
	
	void GotoMenu()
	{
		session.GotoState(new StateMenu());
	}
	
	public override void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GotoMenu();
		}
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[]{
			new GUIDependency(session),
		};
	}
	
}
