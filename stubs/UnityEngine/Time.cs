// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Time, stepped by StandIn.Frame by a fixed frame length, so runs never depend on the wall clock.
namespace UnityEngine
{
	/// <summary>
	/// Game time (scaled by timeScale) and real time (not scaled), advanced one frame at a time.
	/// </summary>
	public static class Time
	{
		const float FIXED_DELTA_TIME = 0.02f;

		static double _time;
		static double _realtime;
		static float _deltaTime = StandIn.frameTime;
		static float _timeScale = 1f;

		public static float time
		{
			get { return (float)_time; }
		}

		/// <summary>
		/// The scaled length of this frame; fixedDeltaTime inside the fixed steps.
		/// </summary>
		public static float deltaTime
		{
			get { return StandIn.inFixedStep ? fixedDeltaTime : _deltaTime; }
		}

		/// <summary>Frames are all alike, so it equals deltaTime.</summary>
		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float fixedDeltaTime { get; set; } = FIXED_DELTA_TIME;

		/// <summary>Real seconds since the start; goes on while timeScale is 0.</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)_realtime; }
		}

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		public static int frameCount { get; private set; }

		internal static void BeginFrame()
		{
			frameCount++;
			_realtime += StandIn.frameTime;
			_deltaTime = StandIn.frameTime * _timeScale;
			_time += _deltaTime;
		}

		internal static void Reset()
		{
			_time = 0;
			_realtime = 0;
			_deltaTime = StandIn.frameTime;
			_timeScale = 1f;
			fixedDeltaTime = FIXED_DELTA_TIME;
			frameCount = 0;
		}
	}
}
