using UnityEngine;

/// <summary>
/// The boot scene's driver: makes the session, loads the saved PlayerInfo, enters the first state
/// and updates the session every frame. A reboot destroys it with everything else, and the
/// reloaded boot scene brings a fresh one.
/// </summary>
public class UDRunner : MonoBehaviour
{
	/// <summary>
	/// Entered at the next start instead of StateIntro (set by StateAutoloader), then cleared.
	/// </summary>
	public static UDBaseState autostartState;

	UDAppSession _session;

	public UDAppSession session
	{
		get { return _session; }
	}

	void Awake()
	{
		_session = new UDAppSession();
		// Also selects the saved language, which the scenes loaded next read.
		_session.Load();
	}

	void Start()
	{
		UDBaseState first = autostartState ?? new StateIntro();
		autostartState = null;
		_session.GotoState(first);
	}

	void Update()
	{
		_session.Update();
	}

	void OnApplicationPause(bool pPauseStatus)
	{
		_session.OnApplicationPause(pPauseStatus);
	}
}
