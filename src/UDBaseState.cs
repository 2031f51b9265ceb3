using System.Collections.Generic;
using Hello.Dependency;

/// <summary>
/// One state of the application, run by the UDAppSession: Begin when entered, Update every frame
/// while current, End when left. The session enters it only once its dependencies are loaded.
/// </summary>
public abstract class UDBaseState
{
	/// <summary>
	/// Set by the session when it goes to this state.
	/// </summary>
	public UDAppSession session { get; set; }

	/// <summary>
	/// The session's view manager; null while there is no session or no GUI loaded.
	/// </summary>
	protected ViewManager viewManager
	{
		get { return session == null ? null : session.viewManager; }
	}

	protected UDBaseState()
	{
	}

	public abstract void Begin();

	public abstract void End();

	public abstract void Update();

	/// <summary>
	/// What must be loaded before Begin.
	/// </summary>
	public abstract IList<IDependency> GetDependencies();

	/// <summary>
	/// Passed on by the session while this state is current; nothing happens by default.
	/// </summary>
	public virtual void OnApplicationPause(bool pPauseStatus)
	{
	}
}
