/*
 * Shows the level map and walks its buttons in order, giving each button its level index and a
 * state from the player's ownership. A button is finished when owned, available when the one
 * before it is owned, and locked otherwise. Finished and available buttons open the level preview;
 * locked ones open a notice whose OK returns to a fresh map browse. The back button and Escape go
 * to menu setup.
 */
using UnityEngine;
using System.Collections.Generic;
using Hello.Dependency;
using Hello;
using System.Collections;

public class StateMapBrowse : UDBaseState
{
	#region implemented abstract members of UDBaseState
	public StateMapBrowse ()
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
		viewMap.backButton.onClicked = GoToMenu;
		viewMap.levelButtons.ForEach((pElement, pIndex) => {
			
			pElement.mission.levelIndex = pIndex;
			
			GameAttribute attrib = null;
			
			// The first button has no predecessor and counts as preceded by an owned one, so level
			// 1 is available unless perma-locked; with levels 1 and 2 owned, 3 is available and 4
			// locked.
			bool prevOwned = (previousButton == null || session.playerInfo.OwnsAttribute(previousButton.mission));
			bool owned = session.playerInfo.OwnsAttribute(pElement.mission);
			pElement.Setup(pIndex+1, owned, owned && pElement.mission.extraMileBest, owned && pElement.mission.noCargoDamageBest);
			
			if ( owned && !pElement.permaLocked )
			{
				pElement.state = UDButtonLevel.State.FINISHED;
				pElement.onClicked = () => {
					GotoLevelPreview(attrib, pElement.mission, pIndex);
				};
			}
			
			else if ( prevOwned && !pElement.permaLocked )
			{
				currentLevel = pElement;
				pElement.state = UDButtonLevel.State.AVALIBLE;
				pElement.onClicked = () => {
					GotoLevelPreview(attrib, pElement.mission, pIndex);
				};
			}
			
			else
			{
				// Perma-locked buttons land here even if owned, and Setup runs again to clear
				// their star flags.
				pElement.Setup(pIndex+1, false, false, false);
				pElement.state = UDButtonLevel.State.LOCKED;
				pElement.onClicked = () => {
					session.GotoState(new StateConfirm()
					{
						onOK = () => {
							session.GotoState(new StateMapBrowse());
						},
						question = GlobalizationStringDatabase.instance.GetString("confirm_box.level_locked", Globalizer.Language.NONE)
					});
				};
			}
			
			previousButton = pElement;
		});
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			GoToMenu();
	}
	
	private void GotoLevelPreview(GameAttribute pAttribute, Mission pMission, int pIndex)
	{
		session.GotoState(new StateLevelPreview(pMission));
	}
	
	private void GoToMenu()
	{
		session.GotoState(new StateMenuSetup());
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] { new GamePoolsDependency(), new GUIDependency(session) };
	}
	#endregion
}
