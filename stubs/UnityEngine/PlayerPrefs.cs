// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// PlayerPrefs, kept in a small text file (StandIn.prefsFile) so saved progress survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Saved strings. The file has one "key=value" line per entry; the value starts with its kind
	/// ("s:" for a string); '\', '=' and line breaks are escaped with '\'. It is read on first use and
	/// written on every change and on Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;

		#region Get and set
		public static string GetString(string pKey)
		{
			return GetString(pKey, string.Empty);
		}

		public static string GetString(string pKey, string pDefault)
		{
			string value = Get(pKey, "s:");
			return value ?? pDefault;
		}

		public static void SetString(string pKey, string pValue)
		{
			Set(pKey, "s:" + pValue);
		}

		/// <summary>
		/// Writes the file (every change does so already).
		/// </summary>
		public static void Save()
		{
			var text = new StringBuilder();
			var keys = new List<string>(values.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string key in keys)
			{
				text.Append(Escape(key)).Append('=').Append(Escape(values[key])).Append('\n');
			}
			try
			{
				string folder = Path.GetDirectoryName(Path.GetFullPath(StandIn.prefsFile));
				Directory.CreateDirectory(folder);
				File.WriteAllText(StandIn.prefsFile, text.ToString());
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs could not be saved to " + StandIn.prefsFile + ": " + e.Message);
			}
		}
		#endregion

		#region Storage
		static string Get(string pKey, string pKind)
		{
			string value;
			if (values.TryGetValue(pKey, out value) && value.StartsWith(pKind, StringComparison.Ordinal))
			{
				return value.Substring(pKind.Length);
			}
			return null;
		}

		static void Set(string pKey, string pValue)
		{
			values[pKey] = pValue;
			Save();
		}

		static Dictionary<string, string> values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					if (File.Exists(StandIn.prefsFile))
					{
						foreach (string line in File.ReadAllLines(StandIn.prefsFile))
						{
							int separator = FindSeparator(line);
							if (separator > 0)
							{
								_values[Unescape(line.Substring(0, separator))] = Unescape(line.Substring(separator + 1));
							}
						}
					}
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

		static int FindSeparator(string pLine)
		{
			for (int i = 0; i < pLine.Length; i++)
			{
				if (pLine[i] == '\\')
				{
					i++;
				}
				else if (pLine[i] == '=')
				{
					return i;
				}
			}
			return -1;
		}

		static string Escape(string pText)
		{
			return pText.Replace("\\", "\\\\").Replace("=", "\\=").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string pText)
		{
			var result = new StringBuilder(pText.Length);
			for (int i = 0; i < pText.Length; i++)
			{
				char c = pText[i];
				if (c == '\\' && i + 1 < pText.Length)
				{
					c = pText[++i];
					c = c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				result.Append(c);
			}
			return result.ToString();
		}
		#endregion
	}
}
