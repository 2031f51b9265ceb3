/*
 * Shows the win or lose screen for the session's finished game. A win records the star best,
 * labels the level, picks where Continue leads and queues the earned star animations in a
 * ChainReaction. A loss pauses the game root and wires exit and retry. Either way the chosen view
 * transitions in with the chain's completion action, and Update must keep ticking the chain.
 */
using System.Collections.Generic;
using System;
using Hello.Dependency;
using Hello.ChainReaction;
using UnityEngine;

public class StateResult : UDBaseState
{
	const float STAR_FRONT = -100f;
	const float STAR_BACK = 100f;
	
	public StateResult ()
	{
	}
	
	View selectedView;
	
	ChainReaction chain;
	
	private void SetStar(Transform pTransform, float pZPos)
	{
		Vector3 pos = pTransform.localPosition;
		pos.z = pZPos;
		pTransform.localPosition = pos;
	}
	
	public override void Begin ()
	{
		chain = new ChainReaction();
		Action whenAllDone = chain.WaitUntilActionIsInvoked();
		
		if(session.gameSession.result == GameSession.GameResult.WON)
		{
			session.gameSession.mission.SetStarBest();
			ViewResultWin viewWin = viewManager.GetView<ViewResultWin>();
			
			// The label's first text is cached as the base name, so a later win rebuilds it from
			// the base instead of appending again; levelIndex 2 shows the base name followed by 3.
			if(viewWin.levelCoreName == string.Empty)
			{
				viewWin.levelCoreName = viewWin.levelLable.text;
			}
			viewWin.levelLable.text = viewWin.levelCoreName + " " + (session.gameSession.mission.levelIndex+1);
			
			viewManager.SetShowingViews(new View[] { });
			// Index 9 is the tenth level, the last below TEASER_LEVELS; index 19 is the twentieth.
			if(TeaserSettings.teaser == TeaserSettings.Teaser.TEASER_VERSION && session.gameSession.mission.levelIndex == 9)
			{
				viewWin.buttonContinue.onClicked = GotoTeaserScreen;
			}
			else if(session.gameSession.mission.levelIndex == 19)
			{
				viewWin.buttonContinue.onClicked = GotoFinalDialogue;
			}
			else
			{
				viewWin.buttonContinue.onClicked = GotoSyncMap;
			}
			viewWin.buttonRetry.onClicked = RestartGame;
			
			selectedView = viewWin;
			
			// STAR_FRONT puts a yellow star at z -100 and STAR_BACK at z 100; the level-complete
			// star always goes to the front.
			SetStar(viewWin.starLevelCompleteYellow.transform, STAR_FRONT);
			SetStar(viewWin.starExtraMileYellow.transform, session.gameSession.mission.extraMile ? STAR_FRONT : STAR_BACK);
			SetStar(viewWin.starNoCargoDamageYellow.transform, session.gameSession.mission.noCargoDamage ? STAR_FRONT : STAR_BACK);
			
			// All three sequences return to their start first; only the earned ones are then
			// queued, in the order level complete, no cargo damage, extra mile.
			viewWin.starLevelCompleteSequence.SampleStart();
			viewWin.starExtraMileSequence.SampleStart();
			viewWin.starNoCargoDamageSequence.SampleStart();
			
			chain.AddCalmefenSequencePlayer(viewWin.starLevelCompleteSequence);
			if ( session.gameSession.mission.noCargoDamage ) chain.AddCalmefenSequencePlayer(viewWin.starNoCargoDamageSequence);
			if ( session.gameSession.mission.extraMile ) chain.AddCalmefenSequencePlayer(viewWin.starExtraMileSequence);
			
			int result = session.gameSession.coinsTaken;
			int total = session.gameSession.mission.coinsTotal;
			
			// Three digits each, from integer division: 127 gives 1, 2, 7, and 1234 loses its
			// thousands digit, showing 2, 3, 4.
			viewWin.number1.text = ( (Mathf.FloorToInt(result/100))%10 ).ToString();
			viewWin.number2.text = ( (Mathf.FloorToInt(result/10 ))%10 ).ToString();
			viewWin.number3.text = ( result%10 ).ToString();
			viewWin.number4.text = ( (Mathf.FloorToInt(total/100 ))%10 ).ToString();
			viewWin.number5.text = ( (Mathf.FloorToInt(total/10  ))%10 ).ToString();
			viewWin.number6.text = ( total%10 ).ToString();
		}
		else if(session.gameSession.result == GameSession.GameResult.LOST)
		{
			session.gameRoot.Pause();
			
			ViewResultLose viewLose = viewManager.GetView<ViewResultLose>();
			
			viewManager.SetShowingViews(new View[] {});
			viewLose.buttonExit.onClicked = GotoBrowseMap;
			viewLose.buttonRetry.onClicked = RestartGame;
			
			selectedView = viewLose;
		}
		else
		{
			Debug.LogError("GameSession Result not set!");
		}
		
		viewManager.TransitionIn(selectedView, whenAllDone);
	}
	
	private void GotoSyncMap()
	{
		MusicHandler.instance.PlayMenuMusic();
		session.TransitionToState(new StateGameTeardown(() => {
			session.GotoState(new StateMapSync());
		}));
	}
	
	private void GotoBrowseMap()
	{
		MusicHandler.instance.PlayMenuMusic();
		session.TransitionToState(new StateGameTeardown(() => {
			session.GotoState(new StateMapBrowse());
		}));
	}
	
	private void SetupGameSession()
	{
		session.gameSession = new GameSession()
		{
			mission = session.gameSession.mission
		};
	}
	
	private void RestartGame()
	{
		SetupGameSession();
		
		MusicHandler.instance.Play(session.gameSession.mission.chunkThemeSceneName);
		
		session.TransitionToState(new StateGameTeardown(() => {
			session.GotoState(new StateGameSetup());
		}));
	}
	
	private void GotoTeaserScreen()
	{
		session.TransitionToState(new StateGameTeardown(() => {
			session.GotoState(new StateWinScreen());
		}));
	}
	
	private void GotoFinalDialogue()
	{
		session.TransitionToState(new StateGameTeardown(() => {
			// The dialogue is loaded only after teardown, in the selected language.
			Dialogue dialogue = AttributeDatabase.instance.GetAttribute<Dialogue>("Dialogue_Last");
			List<Dialogue.DialogueNode> nodes = dialogue.GetDialoge(Globalizer.selectedLanguage);
			session.GotoState(new StateFinalDialogueBegin(nodes));
		}));
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
		// Escape goes to the map sync state on both the win and lose screens.
		if ( Input.GetKeyDown(KeyCode.Escape) )
			GotoSyncMap();
		
		chain.Update();
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] { new GamePoolsDependency(), new GUIDependency(session) };
	}
}
