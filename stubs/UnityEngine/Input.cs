// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Input, the keyboard state per frame, which the host sets through StandIn.PressKey/ReleaseKey.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The keys the game reads; None is the default value.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		KeypadMinus = 269,
		KeypadPlus = 270,
		RightArrow = 275,
		LeftArrow = 276,
	}

	/// <summary>
	/// Key state for the current frame.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _toPress = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _toRelease = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode pKey)
		{
			return _held.Contains(pKey);
		}

		/// <summary>True during the frame in which the key went down.</summary>
		public static bool GetKeyDown(KeyCode pKey)
		{
			return _down.Contains(pKey);
		}

		/// <summary>True during the frame in which the key went up.</summary>
		public static bool GetKeyUp(KeyCode pKey)
		{
			return _up.Contains(pKey);
		}

		internal static void Press(KeyCode pKey)
		{
			_toPress.Add(pKey);
			_toRelease.Remove(pKey);
		}

		internal static void Release(KeyCode pKey)
		{
			_toRelease.Add(pKey);
		}

		/// <summary>
		/// Applies the host's presses and releases. A key pressed and released between two frames is
		/// down for one frame and up in the next.
		/// </summary>
		internal static void BeginFrame()
		{
			foreach (KeyCode key in _toPress)
			{
				if (_held.Add(key))
				{
					_down.Add(key);
				}
			}
			_toPress.Clear();
			foreach (KeyCode key in new List<KeyCode>(_toRelease))
			{
				if (_down.Contains(key))
				{
					continue;
				}
				_toRelease.Remove(key);
				if (_held.Remove(key))
				{
					_up.Add(key);
				}
			}
		}

		internal static void EndFrame()
		{
			_down.Clear();
			_up.Clear();
		}

		internal static void Reset()
		{
			_held.Clear();
			_down.Clear();
			_up.Clear();
			_toPress.Clear();
			_toRelease.Clear();
		}
	}
}
