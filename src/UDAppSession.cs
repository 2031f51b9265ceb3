using System;
using System.Collections.Generic;
using Hello.Dependency;
using RalneTor;
using UnityEngine;

/// <summary>
/// What the states share: the loaded scene parts, the game and player data, and the current
/// state. GotoState switches states, loading missing dependencies first through StateLoad.
/// </summary>
public class UDAppSession
{
	/// <summary>
	/// The PlayerPrefs key under which PlayerInfo is kept as JSON text.
	/// </summary>
	public const string SAVE_KEY = "PlayerInfo";

	public ChunkSpawnerDifficulty chunkLevelDesign;
	public ChunkSpawnerGraphic chunkTerrainTheme;
	public GameRoot gameRoot;
	public GameSession gameSession;
	public PlayerInfo playerInfo;
	public ViewManager viewManager;

	/// <summary>
	/// The state last gone to; it has begun unless a switch is under way.
	/// </summary>
	public UDBaseState currentState { get; private set; }

	// Whether currentState.Begin has been called, so End is called once and only after Begin.
	private bool _isCurrentBegun;
	// The state TransitionToState enters once the transition view is in.
	private UDBaseState _pendingState;
	private View _transitionView;

	#region States
	/// <summary>
	/// Ends the current state and begins pState; when some of pState's dependencies are not
	/// loaded, a StateLoad for those runs first and enters pState afterwards. May be called from
	/// inside a state's Begin, End or Update. Cancels a TransitionToState that is still waiting.
	/// </summary>
	public void GotoState(UDBaseState pState)
	{
		_pendingState = null;
		EnterState(pState);
	}

	/// <summary>
	/// Like GotoState, behind the ViewTransition view: it transitions in first and the state is
	/// entered once it is in; the new state hides it again with SetShowingViews. Without a GUI or
	/// a ViewTransition it is a plain GotoState.
	/// </summary>
	public void TransitionToState(UDBaseState pState)
	{
		if (pState == null)
		{
			Debug.LogError("TransitionToState without a state");
			return;
		}

		ViewTransition transition = viewManager != null ? viewManager.GetView<ViewTransition>() : null;
		if (transition == null)
		{
			GotoState(pState);
			return;
		}

		// A later request replaces an earlier one that is still waiting.
		_pendingState = pState;
		_transitionView = transition;
		viewManager.TransitionIn(transition, EnterPendingState);
	}

	void EnterPendingState()
	{
		UDBaseState next = _pendingState;
		_pendingState = null;
		_transitionView = null;

		if (next != null)
		{
			EnterState(next);
		}
	}

	void EnterState(UDBaseState pState)
	{
		if (pState == null)
		{
			Debug.LogError("GotoState without a state");
			return;
		}

		// The dependencies read the session, so it is set before asking for them.
		pState.session = this;

		List<IDependency> missing = new List<IDependency>();
		IList<IDependency> dependencies = pState.GetDependencies();
		if (dependencies != null)
		{
			foreach (IDependency dependency in dependencies)
			{
				if (dependency != null && !dependency.isLoaded)
				{
					missing.Add(dependency);
				}
			}
		}

		UDBaseState next = missing.Count > 0 ? new StateLoad(pState, missing, this) : pState;
		next.session = this;

		UDBaseState previous = currentState;
		bool wasBegun = _isCurrentBegun;
		currentState = next;
		_isCurrentBegun = false;

		if (previous != null && wasBegun)
		{
			previous.End();
		}

		// A switch made inside End has replaced next, which then never begins.
		if (currentState != next)
		{
			return;
		}

		_isCurrentBegun = true;
		next.Begin();
	}

	/// <summary>
	/// Updates the current state; called every frame by the runner.
	/// </summary>
	public void Update()
	{
		// A transition view sent away before it was in would never call back, so the waiting
		// state is entered anyway.
		if (_pendingState != null && (_transitionView == null || _transitionView.state != View.State.SHOWING))
		{
			EnterPendingState();
		}

		if (currentState != null && _isCurrentBegun)
		{
			currentState.Update();
		}
	}

	public void OnApplicationPause(bool pPauseStatus)
	{
		if (currentState != null && _isCurrentBegun)
		{
			currentState.OnApplicationPause(pPauseStatus);
		}
	}
	#endregion

	#region Saving
	/// <summary>
	/// Keeps playerInfo as JSON text in PlayerPrefs.
	/// </summary>
	public void Save()
	{
		if (playerInfo == null)
		{
			playerInfo = NewPlayerInfo();
		}

		JSONNode node = new JSONNode();
		playerInfo.Save(node);

		PlayerPrefs.SetString(SAVE_KEY, node.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads playerInfo from PlayerPrefs (which also selects its language). Without a save, or
	/// with one that can't be read, it is a new PlayerInfo in the default language.
	/// </summary>
	public void Load()
	{
		string json = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
		if (string.IsNullOrEmpty(json))
		{
			playerInfo = NewPlayerInfo();
			return;
		}

		try
		{
			PlayerInfo loaded = new PlayerInfo();
			loaded.Load(JSONNode.CreateFromString(json));
			playerInfo = loaded;
		}
		catch (Exception e)
		{
			Debug.LogError("Could not read the saved player info: " + e.Message);
			playerInfo = NewPlayerInfo();
		}
	}

	static PlayerInfo NewPlayerInfo()
	{
		PlayerInfo result = new PlayerInfo();
		result.language = Globalizer.selectedLanguage = Globalizer.defaultLanguage;
		return result;
	}
	#endregion

	/// <summary>
	/// Leaves the current state, destroys every root object (the kept GUI too) and loads the boot
	/// scene, which starts a new session.
	/// </summary>
	public void RebootGame()
	{
		UDBaseState previous = currentState;
		bool wasBegun = _isCurrentBegun;
		currentState = null;
		_isCurrentBegun = false;
		_pendingState = null;
		_transitionView = null;

		if (previous != null && wasBegun)
		{
			previous.End();
		}

		GameObject[] rootObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
		foreach (GameObject rootObject in rootObjects)
		{
			if (rootObject.transform.parent == null)
			{
				UnityEngine.Object.Destroy(rootObject);
			}
		}

		viewManager = null;
		gameRoot = null;
		chunkLevelDesign = null;
		chunkTerrainTheme = null;

		Application.LoadLevel("SceneBoot");
	}
}
