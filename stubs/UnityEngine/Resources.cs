// Stand-in for the Unity engine, written for this project from the game's calls (not Unity's code):
// Resources, serving the assets the host registered and the JSON text files beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Assets by path: the object registered with StandIn.RegisterResource, else a TextAsset read from
	/// &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.json, else null.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, TextAsset> _texts = new Dictionary<string, TextAsset>();

		public static Object Load(string pPath)
		{
			Object registered;
			if (StandIn.resources.TryGetValue(pPath, out registered))
			{
				return registered;
			}
			TextAsset text;
			if (!_texts.TryGetValue(pPath, out text))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", pPath + ".json");
				if (File.Exists(file))
				{
					text = new TextAsset(File.ReadAllText(file));
					text.name = pPath.Substring(pPath.LastIndexOf('/') + 1);
				}
				_texts[pPath] = text;
			}
			return text;
		}

		internal static void Reset()
		{
			_texts.Clear();
		}
	}
}
