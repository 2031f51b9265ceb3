// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Application (a built player: scene loading through the builders the host registered, Quit) and
// AsyncOperation.
namespace UnityEngine
{
	/// <summary>
	/// The running player. Scene loads happen at the end of the frame (see StandIn.Frame).
	/// </summary>
	public static class Application
	{
		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		/// <summary>Only records the request: StandIn.quitRequested becomes true.</summary>
		public static void Quit()
		{
			StandIn.quitRequested = true;
		}

		/// <summary>
		/// At the end of this frame: destroys every root object not kept by DontDestroyOnLoad, then
		/// builds the scene.
		/// </summary>
		public static void LoadLevel(string pName)
		{
			StandIn.QueueLoad(pName, false);
		}

		public static AsyncOperation LoadLevelAsync(string pLevelName)
		{
			return StandIn.QueueLoad(pLevelName, false);
		}

		/// <summary>Builds the scene at the end of this frame without destroying anything.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string pLevelName)
		{
			return StandIn.QueueLoad(pLevelName, true);
		}
	}

	/// <summary>
	/// A scene load in progress; isDone once the scene is built.
	/// </summary>
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
