/*
 * Holds the state of one play session, its mission, coin counts, result and sweet-o-meter, next to
 * tuning constants for timing, speeds, damage, healing, scanning drain and boosts.
 */
using UnityEngine;
 

public class GameSession 
{
	public enum GameResult { IN_PROGRESS, LOSING, LOST, WINNING, WON }

	public const float WINNING_TIME = 1.75F;
	/// <summary>
	/// Unlike its neighbours this is static rather than const, so it can be changed at run time.
	/// </summary>
	public static float LOSING_TIME = 0.875F;
	public const float SWEET_SPOT = 0.53F;
	
	public const float SPEED_TRUCKER = 50F;
	public const float SPEED_RUNNER = 50F;
	
	/// <summary>
	/// Damage values are negative and healing values positive.
	/// </summary>
	public const float OBSTACLE_DAMAGE = -0.2F;
	public const float TURBO_DAMAGE = -0.1F;
	public const float TRAFFIC_DAMAGE = -0.1F;
	public const float COIN_HEAL = 0.007F;
	public const float HEAL_PER_SECOND = 0.007F;
	public const float SCANNER_DRAIN_PER_SECOND = 0.03F;
	public const float BOOST_DURATION = 3F;
	public const float BOOST_END_WARNING_TIME = 0.5F;
	public const float BOOST_COST = 0.1F;
	public const float BOOST_SPEED_MODIFIER = 1.3F;
	
	
	public const bool CHEAT_MODE_ALL_LEVELS_COMPLETE = false; 
	
	public GameResult result;
	public Mission mission;
	public int coinsTaken;
	public int coinsSpawned;
	public bool goalSpawned;
	/// <summary>
	/// Each session starts with its meter at the sweet spot, 0.53.
	/// </summary>
	public float sweetoMeter = SWEET_SPOT;
}
