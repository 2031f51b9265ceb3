/*
 * Shows the end screen with a star total over the missions in the attribute database, along with
 * the full or teaser text chosen by the build setting; Continue goes to the map sync state.
 */
using UnityEngine;
using Hello.ChainReaction;
using System.Collections.Generic;
using Hello.Dependency;

public class StateWinScreen : UDBaseState
{
	public StateWinScreen ()
	{
	}
	
	#region implemented abstract members of UDBaseState
	public override void Begin ()
	{
		ViewWinScreen viewWin = session.viewManager.GetView<ViewWinScreen>();
		ViewWinScreenGUI viewGUI = session.viewManager.GetView<ViewWinScreenGUI>();
		viewGUI.textFull.gameObject.SetActive(TeaserSettings.teaser == TeaserSettings.Teaser.FULL_VERSION);
		viewGUI.textTeaser.gameObject.SetActive(TeaserSettings.teaser == TeaserSettings.Teaser.TEASER_VERSION);
		int starsMax = 0;
		int starsTaken = 0;
		foreach(var item in AttributeDatabase.instance.attributes)
		{
			Mission mission = item as Mission;
			if(mission != null && mission.levelIndex >= 0)
			{
				// A mission counts when its levelIndex is non-negative and, in the teaser build,
				// below 10. Each counted mission adds 3 to the maximum and one taken star without
				// checking completion, plus one per best: 10 missions with 4 extra-mile and 2
				// no-damage bests give 16 of 30.
				if(TeaserSettings.teaser == TeaserSettings.Teaser.FULL_VERSION || mission.levelIndex < TeaserSettings.TEASER_LEVELS)
				{
					starsMax += 3;
					starsTaken++;
					if(mission.extraMileBest)
					{
						starsTaken++;
					}
					if(mission.noCargoDamageBest)
					{
						starsTaken++;
					}
				}
			}
		}
		viewGUI.starsMax.text = starsMax.ToString();
		viewGUI.starsTaken.text = starsTaken.ToString();
		viewGUI.buttonContinue.onClicked = () => {
			session.GotoState(new StateMapSync());
		};
		session.viewManager.SetShowingViews(new View[] {viewWin, viewGUI});
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] { new GUIDependency(session) };
	}
	#endregion
}
