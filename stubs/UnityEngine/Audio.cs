// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>A sound asset: a name and a length in seconds (no samples).</summary>
	public sealed class AudioClip : Object
	{
		private float _length;

		private AudioClip() { }

		/// <summary>Host-facing: a clip called pName lasting pLength seconds.</summary>
		public static AudioClip Create(string pName, float pLength)
		{
			AudioClip clip = new AudioClip();
			clip.name = pName;
			clip._length = Math.Max(0f, pLength);
			return clip;
		}

		public float length { get { return _length; } }
	}

	/// <summary>
	/// Plays a clip silently: it counts as playing from Play until the clip's length (scaled by pitch) has passed on
	/// Time.time, or until Stop when it loops. playOnAwake is stored only: nothing starts a source but Play.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private float _volume = 1f;
		private float _pitch = 1f;
		private bool _loop;
		private bool _mute;
		private bool _playOnAwake = true;
		private bool _playing;
		private bool _paused;
		private float _startTime;
		private float _pausedElapsed;
		private float _oneShotsEnd = float.NegativeInfinity;

		public AudioClip clip { get { return _clip; } set { _clip = value; } }
		/// <summary>Clamped to [0, 1].</summary>
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public float pitch { get { return _pitch; } set { _pitch = value; } }
		public bool loop { get { return _loop; } set { _loop = value; } }
		public bool mute { get { return _mute; } set { _mute = value; } }
		public bool playOnAwake { get { return _playOnAwake; } set { _playOnAwake = value; } }

		public bool isPlaying
		{
			get
			{
				if (Time.time < _oneShotsEnd) return true;
				if (!_playing || _paused || _clip == null) return false;
				if (_loop) return true;
				return Time.time - _startTime < Duration(_clip);
			}
		}

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get
			{
				if (!_playing || _clip == null) return 0f;
				float elapsed = (_paused ? _pausedElapsed : Time.time - _startTime) * Math.Abs(_pitch);
				if (_loop && _clip.length > 0f) return Mathf.Repeat(elapsed, _clip.length);
				return Math.Min(elapsed, _clip.length);
			}
			set
			{
				float elapsed = _pitch == 0f ? 0f : value / Math.Abs(_pitch);
				if (_paused) _pausedElapsed = elapsed;
				else _startTime = Time.time - elapsed;
			}
		}

		private float Duration(AudioClip pClip)
		{
			return _pitch == 0f ? float.PositiveInfinity : pClip.length / Math.Abs(_pitch);
		}

		/// <summary>Starts the clip from its beginning (nothing happens without a clip).</summary>
		public void Play()
		{
			if (_clip == null) return;
			_playing = true;
			_paused = false;
			_startTime = Time.time;
		}
		public void Stop()
		{
			_playing = false;
			_paused = false;
			_oneShotsEnd = float.NegativeInfinity;
		}
		public void Pause()
		{
			if (!_playing || _paused) return;
			_paused = true;
			_pausedElapsed = Time.time - _startTime;
		}
		public void UnPause()
		{
			if (!_paused) return;
			_paused = false;
			_startTime = Time.time - _pausedElapsed;
		}
		/// <summary>Plays pClip over whatever plays, without changing clip; the source is playing until it ends.</summary>
		public void PlayOneShot(AudioClip pClip, float pVolumeScale = 1f)
		{
			if (pClip == null) return;
			_oneShotsEnd = Math.Max(_oneShotsEnd, Time.time + Duration(pClip));
		}
	}

	/// <summary>The ears of the scene; pause and volume apply to every source.</summary>
	public class AudioListener : Behaviour
	{
		private static bool _pause;
		private static float _volume = 1f;

		public static bool pause { get { return _pause; } set { _pause = value; } }
		public static float volume { get { return _volume; } set { _volume = value; } }
	}
}
