/*
 * Shows the level map in a pass that takes no input: clicks and the back button are cleared,
 * buttons get the same finished, available or locked states as in browsing, and the map pans to an
 * available level. When the button intro animation started here finishes, control moves to
 * StateMapBrowse, which wires the clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using Hello;
using Hello.Dependency;

public class StateMapSync : UDBaseState
{
	#region implemented abstract members of UDBaseState
	public StateMapSync ()
	{
	}
	
	public override void Begin ()
	{
		ViewMap viewMap;
		UDDragItem map;
		viewManager.SetShowingViews(new View[] { viewMap = viewManager.GetView<ViewMap>() });
		
		map = viewMap.map;
		
		UDButtonLevel currentLevel = null;
		UDButtonLevel previousButton = null;
		viewMap.backButton.onClicked = null;
		viewMap.AnimateInAllButtons(GotoBrowse);
		viewMap.levelButtons.ForEach((pElement, pIndex) => {
			
			pElement.mission.levelIndex = pIndex;
			
			pElement.onClicked = null;
			
			bool owned = session.playerInfo.OwnsAttribute(pElement.mission);
			bool prevOwned = (previousButton == null || session.playerInfo.OwnsAttribute(previousButton.mission));
			bool perfect = session.playerInfo.OwnsAttribute(pElement.mission);
			pElement.Setup(pIndex+1, owned, owned && pElement.mission.extraMileBest, owned && pElement.mission.noCargoDamageBest);
			
			if ( perfect && !pElement.permaLocked )
			{
				pElement.state = UDButtonLevel.State.FINISHED;
			}
			
			else if ( prevOwned && !pElement.permaLocked )
			{
				// Reassigned on each available button, so it ends as the last one in button order.
				currentLevel = pElement;
				pElement.state = UDButtonLevel.State.AVALIBLE;
			}
			
			else
			{
				pElement.Setup(pIndex+1, false, false, false);
				pElement.state = UDButtonLevel.State.LOCKED;
			}
			
			previousButton = pElement;
		});
		
		//Find the first unlocked level:
		if ( currentLevel == null )
		{
			
		}
		else
		{
			Vector3 buttonPosition = currentLevel.transform.position;
			Vector3 cameraPosition = viewMap.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
			// Pans by the offset from the button to the viewport centre in world space, with z
			// dropped: a button at (3,1) and a centre at (0,0) move the map by (-3,-1). Nothing
			// moves when no button is available.
			Vector3 moveToOrigin = cameraPosition - buttonPosition;
			moveToOrigin.z = 0;
			map.Move(moveToOrigin);
		}
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
	}
	
	private void GotoBrowse()
	{
		session.GotoState(new StateMapBrowse());
	}
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] { new GamePoolsDependency(), new GUIDependency(session) };
	}
	#endregion
}
