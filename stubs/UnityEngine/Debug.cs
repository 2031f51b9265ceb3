// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Debug, writing log lines to the console; its drawing is editor-only and draws nothing here.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Log lines on Console.Out, prefixed "[log] ", "[warning] ", "[error] " or "[exception] ".
	/// </summary>
	public static class Debug
	{
		public static void Log(object pMessage)
		{
			Write("[log] ", pMessage);
		}

		public static void LogWarning(object pMessage)
		{
			Write("[warning] ", pMessage);
		}

		public static void LogError(object pMessage)
		{
			Write("[error] ", pMessage);
		}

		public static void LogException(Exception pException)
		{
			Write("[exception] ", pException);
		}

		static void Write(string pPrefix, object pMessage)
		{
			Console.Out.WriteLine(pPrefix + (pMessage == null ? "Null" : pMessage.ToString()));
		}

		/// <summary>Editor drawing: nothing here.</summary>
		public static void DrawLine(Vector3 pStart, Vector3 pEnd)
		{
		}

		/// <summary>Editor drawing: nothing here.</summary>
		public static void DrawRay(Vector3 pStart, Vector3 pDirection, Color pColor)
		{
		}
	}
}
