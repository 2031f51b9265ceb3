// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>An error raised by the engine.</summary>
	public class UnityException : Exception
	{
		public UnityException() : base("The engine ran into an error") { }
		public UnityException(string pMessage) : base(pMessage) { }
	}
}
