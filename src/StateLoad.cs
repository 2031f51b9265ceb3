/*
 * Loads a list of dependencies in order through a ChainReaction, then switches to the given next
 * state. Begin queues, for each dependency, a zero delay, its load event and a progress action,
 * and finally a GotoState. Update advances the chain each frame, but waits while the view manager
 * is transitioning once the load view exists.
 */
using Hello;
using Hello.ChainReaction;
using Hello.Dependency;
using System.Collections.Generic;

using UnityEngine;

public class StateLoad : UDBaseState
{
	
	UDBaseState _nextState;
	ViewLoad _loadView;
	IList<IDependency> stuffToLoad;
	ChainReaction _chainReaction = new ChainReaction();
	
	public StateLoad(UDBaseState pNextState, IList<IDependency> pLoadThese, UDAppSession pSession) : base()
	{
		session = pSession; // unfortunately dependencies need this, but and this constructor sets it, the UDApp never gets called with it.
		_nextState = pNextState;
		stuffToLoad = pLoadThese;
	}
	
	void SetupView()
	{
		// The load view is fetched only once, and only when a view manager exists.
		if (_loadView == null && viewManager != null)
		{
			_loadView = viewManager.GetView<ViewLoad>();
			
			viewManager.SetShowingViews(_loadView, viewManager.GetView<ViewLoad>());
		}
	}
	
	void UpdateProgress(float pProgress, string pText)
	{
		SetupView();
		
		if (_loadView)
		{
		}
	}
	
	public override void Begin ()
	{
		for (int i = 0; i < stuffToLoad.Count; i++)
		{
			var td = stuffToLoad[i];
			_chainReaction.AddDelay(0);
			_chainReaction.Add(new DependencyLoadChainEvent(td));
			
			// progress and td are declared inside the loop, so each queued action keeps its own
			// values; with 4 dependencies the actions report 0.25, 0.5, 0.75 and 1.
			float progress = (i + 1) / (float)stuffToLoad.Count;
			
			_chainReaction.AddAction(
				() =>
				{
					UpdateProgress(progress, td.GetType().Name);
				});
		}
		
		_chainReaction.AddAction(
			() => 
			{
				session.GotoState(_nextState);
			});
		
		UpdateProgress(0, "Begin");
	}
	
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
		if (_loadView != null)
		{
			if (!viewManager.IsTransitioning())
			{
				_chainReaction.Update();
			}
		}
		else
		{
			_chainReaction.Update();
		}
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {};
	}
}
