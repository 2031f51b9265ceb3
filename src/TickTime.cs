using UnityEngine;

/// <summary>
/// Real time since startup, unaffected by Time.timeScale, so timing keeps running while the game
/// is slowed or stopped.
/// </summary>
public class TickTime
{
	public float Now()
	{
		return Time.realtimeSinceStartup;
	}
}
