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
	/// Plays a clip silently: it counts as playing from Play until the clip's length has passed on
	/// Time.time, or until Stop when it loops. playOnAwake is stored only: nothing starts a source but Play.
	/// Play does nothing on an object inactive in the hierarchy, and deactivating the object stops the source.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private float _volume = 1f;
		private bool _loop;
		private bool _playOnAwake = true;
		private bool _playing;
		private float _startTime;

		public AudioClip clip { get { return _clip; } set { _clip = value; } }
		/// <summary>Clamped to [0, 1].</summary>
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public bool loop { get { return _loop; } set { _loop = value; } }
		public bool playOnAwake { get { return _playOnAwake; } set { _playOnAwake = value; } }

		public bool isPlaying
		{
			get
			{
				if (!_playing || _clip == null) return false;
				if (_loop) return true;
				return Time.time - _startTime < _clip.length;
			}
		}

		/// <summary>Starts the clip from its beginning (nothing happens without a clip or on an inactive object).</summary>
		public void Play()
		{
			if (_clip == null || !_gameObject.activeInHierarchy) return;
			_playing = true;
			_startTime = Time.time;
		}
		public void Stop()
		{
			_playing = false;
		}
	}

	/// <summary>The ears of the scene; pause applies to every source.</summary>
	public class AudioListener : Behaviour
	{
		private static bool _pause;

		public static bool pause { get { return _pause; } set { _pause = value; } }
	}
}
