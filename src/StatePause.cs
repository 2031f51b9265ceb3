/*
 * Pauses play behind the pause view. Begin pauses the game root and starts a half-second animation
 * that writes Time.timeScale from 1, driven each frame by _anim.Update. Resume, by button or
 * Escape, resumes the root, returns to StateGameTrucking and transitions the view out. Restart
 * starts the same mission in a new session, and end game returns to map browse through teardown.
 */
using UnityEngine;
using System.Collections.Generic;
using Hello.Dependency;
using Hello;

public class StatePause : UDBaseState
{
	ViewPause pauseView;
	
	public StatePause ()
	{
	}
	
	public override void Begin ()
	{
		pauseView = viewManager.GetView<ViewPause>();
		
		viewManager.TransitionIn(pauseView);
		
		pauseView.buttonEndGame.onClicked = GotoEndGame;
		pauseView.buttonRestart.onClicked = Restart;
		pauseView.buttonResume.onClicked = GotoGame;
		
		session.gameRoot.Pause();
		_anim.Set("timeScale", new EasyAnimate.State<float>(){ StartTime = _anim.Now(), duration = 0.5f, interpolator = Mathf.Lerp, setter = (p) => Time.timeScale = p, startValue = 1 });
	}
	
	private void SetupGameSession()
	{
		// Only the mission carries over; all other session fields start fresh.
		session.gameSession = new GameSession()
		{
			mission = session.gameSession.mission
		};
	}
	
	private void Restart()
	{
		SetupGameSession();
		
		MusicHandler.instance.Play(session.gameSession.mission.chunkThemeSceneName);
		
		session.TransitionToState(new StateGameTeardown(() => {
			session.GotoState(new StateGameSetup());
		}));
	}
	
	private void GotoEndGame()
	{
		session.gameRoot.Resume();
		MusicHandler.instance.PlayMenuMusic();
		session.GotoState(new StateGameTeardown(() => {
			session.TransitionToState(new StateMapBrowse());
		}));
		
		pauseView.TransitionOut();
	}
	
	private void GotoGame()
	{
		session.gameRoot.Resume();
		
		session.GotoState(new StateGameTrucking());
		
		viewManager.TransitionOut(pauseView);
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
		_anim.Update();
		
		if ( Input.GetKeyDown(KeyCode.Escape) )
			GotoGame();
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] { new GamePoolsDependency(), new GUIDependency(session) };
	}
	
	private EasyAnimate _anim = new EasyAnimate(new TickTime().Now);
}
