/*
 * Crossfades between five area tracks found by child name, keeping one track current and at most
 * one fading in. A play request records the incoming source and its start time. Update then blends
 * the two volumes over one second of real time, stops the old track and promotes the new one. In
 * play mode, validation also claims the static instance and captures each track's base volume.
 */
using UnityEngine;
using Hello.Validation;

public class MusicHandler : ValidatableMonoBehaviour
{
	const float CROSSFADE_TIME = 1f;

	AudioSource menuMusic;
	float menuBaseVolume;

	AudioSource blossomMusic;
	float blossomBaseVolume;

	AudioSource lakeMusic;
	float lakeBaseVolume;

	AudioSource hillsideMusic;
	float hillsideBaseVolume;

	AudioSource cityMusic;
	float cityBaseVolume;

	AudioSource currentMusic;
	float currentBaseVolume;

	AudioSource crossfadeMusic;
	float crossfadeBaseVolume;
	float crossfadeStartTime;
	bool fading;

	public static MusicHandler instance;


	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{

		menuMusic = this.GetElement<AudioSource>("MenuMusic");
		blossomMusic = this.GetElement<AudioSource>("BlossomMusic");
		lakeMusic = this.GetElement<AudioSource>("LakeMusic");
		hillsideMusic = this.GetElement<AudioSource>("HillsideMusic");
		cityMusic = this.GetElement<AudioSource>("CityMusic");

		// In play mode the first validated handler becomes the instance. Any later one removes
		// only this component and stops before capturing volumes.
		if(Application.isPlaying) {
			if(instance == null) {
				instance = this;
			} else {
				Debug.LogWarning("MusicHandler on both " + instance.transform.FullName() + 
					" and " + transform.FullName() + ". Destroying later");
				Destroy(this);
				return;
			}

			// Base volumes are read here, before any Play call zeroes a track's volume. They are
			// the levels that fades return to.
			menuBaseVolume = menuMusic.volume;
			blossomBaseVolume = blossomMusic.volume;
			lakeBaseVolume = lakeMusic.volume;
			hillsideBaseVolume = hillsideMusic.volume;
			cityBaseVolume = cityMusic.volume;
		}
	}

	void Start()
	{
		PlayMenuMusic();
	}

	void Update()
	{
		if(!fading) {
			return;
		}

		// Real time is used, so the fade still runs when Time.timeScale is 0. For example, 0.25 s
		// in, the old track is at 75% of its base volume and the new one at 25%.
		float timePassed = (Time.realtimeSinceStartup - crossfadeStartTime) / CROSSFADE_TIME;
		if(timePassed >= 1f) {

			if(currentMusic != null) {
				currentMusic.Stop();
			}
			currentMusic = crossfadeMusic;
			if(currentMusic != null) {
				currentBaseVolume = crossfadeBaseVolume;
				currentMusic.volume = currentBaseVolume;
			}
			
			fading = false;
		} else {
			if(currentMusic != null) {
				currentMusic.volume = currentBaseVolume * (1f - timePassed);
			}
			if(crossfadeMusic != null) {
				crossfadeMusic.volume = crossfadeBaseVolume * timePassed;
			}
		}
	}

	public void Play(string pName)
	{
		if(pName == "IntroTheme") {
			PlayMenuMusic();
		} else if(pName == "CherryBlossomTheme") {
			PlayBlossomMusic();
		} else if(pName == "HillsideTempleTheme") {
			PlayHillsideMusic();
		} else if(pName == "TreesLakesTheme") {
			PlayLakeMusic();
		} else if(pName == "NeonLightsTheme") {
			PlayCityMusic();
		} else {
			Debug.LogError("Trying to undeffined music");
		}
	}

	void Play(AudioSource newSource, float baseVolume)
	{
		// Asking for the track that is already current does nothing, even while another track is
		// fading in.
		if(newSource == currentMusic) {
			return;
		}

		// A track still fading in is stopped before another takes its place.
		if(fading && crossfadeMusic != null) {
			crossfadeMusic.Stop();
		}

		crossfadeBaseVolume = baseVolume;
		crossfadeMusic = newSource;
		crossfadeStartTime = Time.realtimeSinceStartup;

		if(crossfadeMusic != null) {
			crossfadeMusic.volume = 0f;
			crossfadeMusic.Play();
		}

		fading = true;
	}

	void PlayBlossomMusic()
	{
		Play(blossomMusic, blossomBaseVolume);
	}
	void PlayLakeMusic()
	{
		Play(lakeMusic, lakeBaseVolume);
	}
	void PlayHillsideMusic()
	{
		Play(hillsideMusic, hillsideBaseVolume);
	}
	void PlayCityMusic()
	{
		Play(cityMusic, cityBaseVolume);
	}
	public void PlayMenuMusic()
	{
		Play(menuMusic, menuBaseVolume);
	}
	
	public void Stop()
	{
		// Fading to a null source lowers the current track to silence, after which no track is
		// current.
		Play(null, 1f);
	}
}
