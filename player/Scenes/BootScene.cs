using UnityEngine;

/// <summary>
/// SceneBoot: the UDRunner that starts the game, the AudioListener that AudioListenerHolders
/// borrow, and the MusicHandler with its five tracks.
/// </summary>
public static class BootScene
{
	public const string NAME = "SceneBoot";

	static readonly string[] _tracks = { "MenuMusic", "BlossomMusic", "LakeMusic", "HillsideMusic", "CityMusic" };

	public static void Make()
	{
		Build.Add<UDRunner>("UDRunner", null);

		GameObject listener = Build.Obj("AudioListener", null);
		listener.tag = "AudioListener";
		Build.Add<BorrowedAudioListener>(listener);

		MusicHandler music = Build.Add<MusicHandler>("MusicHandler", null);
		foreach (string track in _tracks)
		{
			Vehicles.Sound(track, music.transform, 120f, true).volume = 0.8f;
		}
	}
}
