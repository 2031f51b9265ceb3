// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What an animation does at the end of its clip.</summary>
	public enum WrapMode
	{
		/// <summary>Whatever the clip or Animation says; in the end it stops at the end and rewinds.</summary>
		Default = 0,
		Loop = 2,
		PingPong = 4,
		/// <summary>Stays playing on the last frame.</summary>
		ClampForever = 8,
	}

	/// <summary>An animation clip: a name, a length in seconds and a wrap mode (no curves).</summary>
	public sealed class AnimationClip : Object
	{
		private float _length;
		private WrapMode _wrapMode = WrapMode.Default;

		public AnimationClip() { name = ""; }

		/// <summary>Host-facing: a clip called pName lasting pLength seconds.</summary>
		public static AnimationClip Create(string pName, float pLength, WrapMode pWrapMode = WrapMode.Default)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = pName;
			clip._length = Math.Max(0f, pLength);
			clip._wrapMode = pWrapMode;
			return clip;
		}

		public float length { get { return _length; } }
		public WrapMode wrapMode { get { return _wrapMode; } set { _wrapMode = value; } }
	}

	/// <summary>
	/// The playing state of one clip in an Animation. Its time runs on Time.time while it is enabled;
	/// a clip that does not loop stops and rewinds when its time passes its length.
	/// </summary>
	public class AnimationState
	{
		private readonly AnimationClip _clip;
		private readonly Animation _animation;
		private bool _enabled;
		private float _time;
		private float _stamp;
		private float _weight;
		private WrapMode _wrapMode = WrapMode.Default;

		internal AnimationState(Animation pAnimation, AnimationClip pClip)
		{
			_animation = pAnimation;
			_clip = pClip;
		}

		public float length { get { return _clip != null ? _clip.length : 0f; } }
		public float weight { get { return _weight; } set { _weight = value; } }
		/// <summary>This state's mode, else the clip's, else the Animation's.</summary>
		public WrapMode wrapMode
		{
			get
			{
				if (_wrapMode != WrapMode.Default) return _wrapMode;
				if (_clip != null && _clip.wrapMode != WrapMode.Default) return _clip.wrapMode;
				return _animation.wrapMode;
			}
			set { _wrapMode = value; }
		}

		public bool enabled
		{
			get { Refresh(); return _enabled; }
			set
			{
				Refresh();
				if (value == _enabled) return;
				Freeze();
				_enabled = value;
			}
		}
		/// <summary>Seconds into the clip; keeps growing past the length while looping.</summary>
		public float time
		{
			get { Refresh(); return RawTime(); }
			set { _time = value; _stamp = Time.time; }
		}

		private float RawTime() { return _enabled ? _time + (Time.time - _stamp) : _time; }
		private void Freeze()
		{
			_time = RawTime();
			_stamp = Time.time;
		}

		/// <summary>Ends a clip that does not loop once its time is past the end.</summary>
		internal void Refresh()
		{
			if (!_enabled) return;
			WrapMode mode = wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return;
			float t = RawTime();
			if (t >= length)
			{
				_enabled = false;
				_time = 0f;
				_stamp = Time.time;
			}
		}

		internal void Stop()
		{
			_enabled = false;
			_time = 0f;
			_stamp = Time.time;
			_weight = 0f;
		}
	}

	/// <summary>
	/// Legacy animation: named clips, each with an AnimationState. Playing a clip stops the others; there are no
	/// curves, so nothing moves and a cross-fade switches at once. Nothing starts a clip but Play.
	/// </summary>
	public class Animation : Behaviour
	{
		private WrapMode _wrapMode = WrapMode.Default;
		// Clips and their names: arrays replaced on change, so a copied component never shares a change.
		private AnimationClip[] _clips = new AnimationClip[0];
		private string[] _clipNames = new string[0];
		// Built on demand by this component itself (a copy rebuilds its own).
		private Dictionary<string, AnimationState> _states;
		private Animation _statesOwner;

		public WrapMode wrapMode { get { return _wrapMode; } set { _wrapMode = value; } }

		private Dictionary<string, AnimationState> States()
		{
			if (_states == null || !ReferenceEquals(_statesOwner, this))
			{
				_states = new Dictionary<string, AnimationState>();
				_statesOwner = this;
				for (int i = 0; i < _clips.Length; i++) AddState(_clips[i], _clipNames[i]);
			}
			return _states;
		}
		private void AddState(AnimationClip pClip, string pName)
		{
			_states[pName] = new AnimationState(this, pClip);
		}

		public void AddClip(AnimationClip pClip, string pNewName)
		{
			if (pClip == null) return;
			List<AnimationClip> clips = new List<AnimationClip>(_clips);
			List<string> names = new List<string>(_clipNames);
			int existing = names.IndexOf(pNewName);
			if (existing >= 0)
			{
				clips[existing] = pClip;
			}
			else
			{
				clips.Add(pClip);
				names.Add(pNewName);
			}
			_clips = clips.ToArray();
			_clipNames = names.ToArray();
			States();
			AddState(pClip, pNewName);
		}

		/// <summary>The state of the clip with that name, or null.</summary>
		public AnimationState this[string pName]
		{
			get
			{
				AnimationState state;
				return pName != null && States().TryGetValue(pName, out state) ? state : null;
			}
		}

		/// <summary>True while any clip plays.</summary>
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in States().Values) if (state.enabled) return true;
				return false;
			}
		}

		/// <summary>Plays the named clip and stops the others; a clip already playing goes on without rewinding.</summary>
		public bool Play(string pAnimation)
		{
			AnimationState target = this[pAnimation];
			if (target == null)
			{
				Debug.LogWarning("No animation named " + pAnimation + " to play");
				return false;
			}
			foreach (AnimationState state in States().Values)
			{
				if (!ReferenceEquals(state, target)) state.Stop();
			}
			target.enabled = true;
			target.weight = 1f;
			return true;
		}
		/// <summary>Like Play: the switch is immediate (there is nothing to blend).</summary>
		public void CrossFade(string pAnimation, float pFadeLength = 0.3f)
		{
			Play(pAnimation);
		}

		/// <summary>Brings every state up to date (ended clips stop). There are no curves, so no pose is applied.</summary>
		public void Sample()
		{
			foreach (AnimationState state in States().Values) state.Refresh();
		}
	}

	/// <summary>
	/// Mecanim animator without a state machine: it keeps the parameters set on it (a trigger stays set) and knows the
	/// names of the states the host declared with AddState.
	/// </summary>
	public class Animator : Behaviour
	{
		// Declared states: replaced on change so a copied component never shares a change.
		private string[] _stateNames = new string[0];
		private int[] _stateLayers = new int[0];
		// Parameters belong to this component itself; a copy starts with none, as a fresh Animator would.
		private Dictionary<int, bool> _bools;
		private Animator _paramsOwner;

		/// <summary>Host-facing: declares a state called pName on layer pLayer (0 = "Base Layer").</summary>
		public void AddState(string pName, int pLayer = 0)
		{
			List<string> names = new List<string>(_stateNames);
			List<int> layers = new List<int>(_stateLayers);
			names.Add(pName);
			layers.Add(pLayer);
			_stateNames = names.ToArray();
			_stateLayers = layers.ToArray();
		}

		/// <summary>True when layer pLayer has a state whose name (or "Base Layer.name" on layer 0) hashes to pStateID.</summary>
		public bool HasState(int pLayer, int pStateID)
		{
			for (int i = 0; i < _stateNames.Length; i++)
			{
				if (_stateLayers[i] != pLayer) continue;
				if (StringToHash(_stateNames[i]) == pStateID) return true;
				if (pLayer == 0 && StringToHash("Base Layer." + _stateNames[i]) == pStateID) return true;
			}
			return false;
		}

		/// <summary>A stable id for a parameter or state name (CRC-32 of its UTF-8 bytes).</summary>
		public static int StringToHash(string pName)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(pName ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}

		private void Params()
		{
			if (_bools != null && ReferenceEquals(_paramsOwner, this)) return;
			_bools = new Dictionary<int, bool>();
			_paramsOwner = this;
		}

		public void SetBool(string pName, bool pValue) { SetBool(StringToHash(pName), pValue); }
		public void SetBool(int pId, bool pValue) { Params(); _bools[pId] = pValue; }
		/// <summary>The value set (false until then).</summary>
		public bool GetBool(string pName) { return GetBool(StringToHash(pName)); }
		public bool GetBool(int pId)
		{
			Params();
			bool value;
			return _bools.TryGetValue(pId, out value) && value;
		}
		public void SetTrigger(string pName) { SetBool(pName, true); }
	}

	/// <summary>
	/// A particle system without particles to draw: it is playing from Play until Stop, or until five seconds have
	/// passed (Time.time) when it does not loop. Play and Stop also reach the particle systems below it.
	/// </summary>
	public class ParticleSystem : Component
	{
		const float DURATION = 5f;

		private bool _loop = true;
		private bool _playing;
		private float _startTime;

		public bool loop { get { return _loop; } set { _loop = value; } }

		public bool isPlaying
		{
			get { return _playing && (_loop || Time.time - _startTime < DURATION); }
		}

		public void Play(bool pWithChildren = true)
		{
			foreach (ParticleSystem system in Systems(pWithChildren))
			{
				if (!system.isPlaying) system._startTime = Time.time;
				system._playing = true;
			}
		}
		public void Stop(bool pWithChildren = true)
		{
			foreach (ParticleSystem system in Systems(pWithChildren))
			{
				system._playing = false;
			}
		}

		private ParticleSystem[] Systems(bool pWithChildren)
		{
			return pWithChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
