/*
 * Tests MusicHandler, BorrowedAudioListener and AudioListenerHolder. Each test builds its objects
 * with Kit and advances frames and time with StandIn. It then checks volumes, playing state,
 * transforms and the log lines collected in output. Most expected volumes are fractions of the
 * per-track volumes that MakeMusic sets.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The music player and the borrowed audio listener.
/// </summary>
public class AudioTests : ComponentWorld
{
	/// <summary>
	/// Child names in creation order. A track's index sets its volume, so MenuMusic gets 0.8 and
	/// CityMusic gets 0.8 - 4 × 0.1 = 0.4.
	/// </summary>
	static readonly string[] TRACKS = { "MenuMusic", "BlossomMusic", "LakeMusic", "HillsideMusic", "CityMusic" };

	/// <summary>A MusicHandler with its five tracks, authored at volumes 0.8, 0.7, 0.6 and so on.</summary>
	static MusicHandler MakeMusic(string pName)
	{
		var root = Kit.Make(pName);
		// The root stays inactive until the MusicHandler is added, so the handler becomes active
		// only after all five child sources exist.
		root.SetActive(false);
		for (int i = 0; i < TRACKS.Length; i++)
		{
			var source = Kit.Make(TRACKS[i], root.transform).AddComponent<AudioSource>();
			source.clip = AudioClip.Create(TRACKS[i], 120f);
			source.volume = 0.8f - i * 0.1f;
		}
		var music = root.AddComponent<MusicHandler>();
		root.SetActive(true);
		return music;
	}

	static AudioSource Track(MusicHandler pMusic, string pName)
	{
		return pMusic.transform.Find(pName).GetComponent<AudioSource>();
	}

	[Fact]
	public void MusicCrossfadesOverOneSecondOfRealTimeAndStopFadesOut()
	{
		var music = MakeMusic("Music");
		var menu = Track(music, "MenuMusic");
		var blossom = Track(music, "BlossomMusic");
		// The fades below are still expected to progress with the time scale at zero, which is
		// what ties them to real time.
		Time.timeScale = 0f;

		// Start fades the menu track in.
		StandIn.Frame();
		Assert.True(menu.isPlaying);
		StandIn.Run(0.5f);
		// Half of the one-second fade in: 0.5 × 0.8 = 0.4.
		Assert.Equal(0.4f, menu.volume, 2);
		StandIn.Run(0.6f);
		Assert.Equal(0.8f, menu.volume, 3);

		music.Play("CherryBlossomTheme");
		StandIn.Run(0.5f);
		Assert.Equal(0.4f, menu.volume, 2);
		// Mid-crossfade, the menu track is halfway down at 0.4 and BlossomMusic is halfway up to
		// its own 0.7.
		Assert.Equal(0.35f, blossom.volume, 2);
		StandIn.Run(0.6f);
		Assert.Equal(0.7f, blossom.volume, 3);
		Assert.False(menu.isPlaying);

		// Asking for the playing track changes nothing.
		music.Play("CherryBlossomTheme");
		StandIn.Run(0.5f);
		Assert.Equal(0.7f, blossom.volume, 3);

		music.Stop();
		StandIn.Run(0.5f);
		Assert.Equal(0.35f, blossom.volume, 2);
		StandIn.Run(0.6f);
		Assert.False(blossom.isPlaying);

		// A theme asked for while another still fades in takes its place; the first one stops.
		music.Play("TreesLakesTheme");
		StandIn.Run(0.5f);
		music.Play("HillsideTempleTheme");
		// The replaced track stops at once rather than fading out.
		Assert.False(Track(music, "LakeMusic").isPlaying);
		StandIn.Run(1.1f);
		// HillsideMusic is at index 3, so its full volume is 0.8 - 0.3 = 0.5.
		Assert.Equal(0.5f, Track(music, "HillsideMusic").volume, 3);

		// Deactivating its object stops a source, and Play does nothing while the object is inactive.
		blossom.Play();
		blossom.gameObject.SetActive(false);
		Assert.False(blossom.isPlaying);
		blossom.Play();
		blossom.gameObject.SetActive(true);
		Assert.False(blossom.isPlaying);

		music.Play("Polka");
		Assert.Contains("[error] Trying to undeffined music", output);
	}

	[Fact]
	public void ASecondMusicHandlerRemovesItself()
	{
		var first = MakeMusic("First");
		var second = MakeMusic("Second");
		StandIn.Frame();

		Assert.Same(first, MusicHandler.instance);
		// Checked with == because a destroyed component is expected to compare equal to null while
		// the reference itself is kept.
		Assert.True(second == null);
		Assert.Contains("[warning] MusicHandler on both First and Second. Destroying later", output);
	}

	[Fact]
	public void BorrowedListenerFollowsTheHolderEnabledLastAndOutlivesSceneLoads()
	{
		var listener = Kit.Make("Listener");
		listener.tag = "AudioListener";
		var borrowed = Kit.Add<BorrowedAudioListener>(listener);
		Assert.NotNull(listener.GetComponent<AudioListener>());

		var truck = Kit.Make("Truck", new Vector3(1, 2, 3));
		Kit.Add<AudioListenerHolder>(truck);
		var runner = Kit.Make("Runner", new Vector3(-5, 0, 9));
		runner.transform.rotation = Quaternion.Euler(0, 45, 0);
		// Added disabled, so enabling it after the first frame makes it the holder enabled last,
		// which the listener is then expected to follow.
		var late = Kit.Add<AudioListenerHolder>(runner, p => p.enabled = false);
		StandIn.Frame();
		Assert.Equal(truck.transform.position, listener.transform.position);

		late.enabled = true;
		StandIn.Frame();
		Assert.Equal(runner.transform.position, listener.transform.position);
		Assert.Equal(45f, listener.transform.eulerAngles.y, 2);

		StandIn.RegisterScene("Next", () => { });
		Application.LoadLevel("Next");
		StandIn.Frame();
		Assert.True(borrowed != null);
		// After the load the Runner is gone, but the listener object survives.
		Assert.True(runner == null);
	}

	[Fact]
	public void AudioListenerHolderReportsAMissingOrWrongListener()
	{
		Kit.Make("Holder").AddComponent<AudioListenerHolder>();
		Assert.Contains("[log] Something is wrong, no AudioListener for: Holder", output);

		Kit.Make("Speaker").tag = "AudioListener";
		Kit.Make("Other").AddComponent<AudioListenerHolder>();
		Assert.Contains("[error] Speaker taged with 'AudioListener' but is not a BorrowedAudioListener", output);
	}
}
