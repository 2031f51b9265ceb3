// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// PlayerPrefs, kept in a small JSON file (StandIn.prefsFile) so saved progress survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Saved strings, kept as a JSON object in StandIn.prefsFile. It is read on first use and
	/// written on every change and on Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;

		public static string GetString(string pKey)
		{
			return GetString(pKey, string.Empty);
		}

		public static string GetString(string pKey, string pDefault)
		{
			string value;
			return values.TryGetValue(pKey, out value) ? value : pDefault;
		}

		public static void SetString(string pKey, string pValue)
		{
			values[pKey] = pValue;
			Save();
		}

		/// <summary>
		/// Writes the file (every change does so already).
		/// </summary>
		public static void Save()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(StandIn.prefsFile)));
				File.WriteAllText(StandIn.prefsFile, JsonSerializer.Serialize(values));
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs could not be saved to " + StandIn.prefsFile + ": " + e.Message);
			}
		}

		static Dictionary<string, string> values
		{
			get
			{
				if (_values == null)
				{
					_values = File.Exists(StandIn.prefsFile)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(StandIn.prefsFile))
						: new Dictionary<string, string>();
				}
				return _values;
			}
		}

		/// <summary>
		/// Forgets what was read, so the next use reads the (possibly other) file again.
		/// </summary>
		internal static void Forget()
		{
			_values = null;
		}
	}
}
