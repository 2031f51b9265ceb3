/*
 * Previews one mission before play. Begin labels ViewPreviewLevel with the base name and a 1-based
 * level number, shows earned stars and the game mode icon, and wires Play and Back. Play creates a
 * new GameSession for this mission and starts its dialogue in the selected language. Back and
 * Escape return to the map, and End transitions the view out.
 */
using Hello;
using Hello.Dependency;
using System.Collections.Generic;
using UnityEngine;

public class StateLevelPreview : UDBaseState
{
	/// <summary>
	/// Local z depths that put a yellow star in front when earned or behind when not; SetStar
	/// changes only z.
	/// </summary>
	const float STAR_FRONT = -100;
	const float STAR_BACK = 100;

	Mission mission;
	
	public StateLevelPreview(Mission pMission)
	{
		mission = pMission;
	}
	
	void SetStar(Transform pTransform, float pZPos)
	{
		var pos = pTransform.localPosition;
		pos.z = pZPos;
		pTransform.localPosition = pos;
	}
	
	public override void Begin()
	{
		ViewPreviewLevel levelPreview = viewManager.GetView<ViewPreviewLevel>();
		
		// Only the first preview copies the label text into levelCoreName, so later previews
		// rebuild from the base name instead of appending a second number; levelIndex 2 shows
		// number 3.
		if (levelPreview.levelCoreName == string.Empty)
		{
			levelPreview.levelCoreName = levelPreview.levelLable.text;
		}
		
		levelPreview.levelLable.text = levelPreview.levelCoreName + " " + (mission.levelIndex + 1);
		
		viewManager.TransitionIn(levelPreview);
		levelPreview.buttonPlay.onClicked = GotoDialogue;
		levelPreview.buttonBack.onClicked = GotoMapBrowse;
		
		// Show the complete stars if the level has been completed
		if (session.playerInfo.OwnsAttribute(mission))
		{
			SetStar(levelPreview.starLevelCompleteYellow.transform, STAR_FRONT);
			// The extra-mile and no-cargo-damage stars come forward only when the level is owned
			// and that best flag is set.
			if (mission.extraMileBest)
			{
				SetStar(levelPreview.starExtraMileYellow.transform, STAR_FRONT);
			}
			else 
			{
				SetStar(levelPreview.starExtraMileYellow.transform, STAR_BACK);
			}
			if (mission.noCargoDamageBest)
			{
				SetStar(levelPreview.starNoCargoDamangeYellow.transform, STAR_FRONT);
			}
			else 
			{
				SetStar(levelPreview.starNoCargoDamangeYellow.transform, STAR_BACK);
			}
		}
		else
		{
			SetStar(levelPreview.starLevelCompleteYellow.transform, STAR_BACK);
			SetStar(levelPreview.starExtraMileYellow.transform, STAR_BACK);
			SetStar(levelPreview.starNoCargoDamangeYellow.transform, STAR_BACK);		
		}
		
		// make the game mode icons invisible, by default
		levelPreview.truckIcon.renderer.enabled = false;
		levelPreview.runnerIcon.renderer.enabled = false;
		
		// Any other game mode leaves both icons hidden.
		if (mission.gameMode == Mission.GameModes.truck)
		{
			levelPreview.truckIcon.renderer.enabled = true;
		}
		else if (mission.gameMode == Mission.GameModes.runner)
		{
			levelPreview.runnerIcon.renderer.enabled = true;
		}
		
	}

	void SetupGameSession()
	{	
		// Replaces session.gameSession with a new one holding only this mission.
		session.gameSession = new GameSession()
		{ 
			mission = mission,
		};
	}
	
	void GotoDialogue()
	{
		SetupGameSession();
		session.GotoState(new StateDialogueBegin(mission.dialogue.GetDialoge(Globalizer.selectedLanguage)));
	}
	
	void GotoMapBrowse()
	{
		session.GotoState(new StateMapBrowse());
	}
	
	public override void End ()
	{
		viewManager.TransitionOut(viewManager.GetView<ViewPreviewLevel>());
	}
	
	public override void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GotoMapBrowse();
		}
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
			new GamePoolsDependency(),
			new GUIDependency(session),
		};
	}

}
