using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs the player's commands, one a line: click NAME, hold NAME SECONDS, key KEYCODE,
/// holdkey KEYCODE SECONDS, drag NAME DX DY, background, wait SECONDS, show, quit. Each returns
/// what the player prints afterwards: an error line for a command it can't run, then the screen.
/// </summary>
public static class CommandRunner
{
	const int DRAG_FRAMES = 10;

	/// <summary>
	/// Set by the quit command; cleared by GameHost.Setup.
	/// </summary>
	public static bool quit { get; internal set; }

	public static string Execute(string pLine)
	{
		string[] words = pLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return string.Empty;
		}

		string error = null;
		try
		{
			error = Run(words[0].ToLowerInvariant(), words);
		}
		catch (FormatException)
		{
			error = "error: bad number in '" + pLine.Trim() + "'";
		}
		catch (IndexOutOfRangeException)
		{
			error = "error: missing argument in '" + pLine.Trim() + "'";
		}
		if (quit)
		{
			return string.Empty;
		}
		return (error == null ? string.Empty : error + Environment.NewLine) + GameScreen.Describe();
	}

	/// <summary>
	/// Runs one command; returns an error line, or null.
	/// </summary>
	static string Run(string pCommand, string[] pWords)
	{
		switch (pCommand)
		{
			case "click":
			case "hold":
			case "drag":
			{
				// The arguments are read before the press, so a bad one leaves nothing held.
				float seconds = pCommand == "hold" ? Number(pWords[2]) : 0f;
				Vector2 move = pCommand == "drag" ? new Vector2(Number(pWords[2]), Number(pWords[3])) : Vector2.zero;
				tk2dUIItem item = FindItem(pWords[1]);
				if (item == null)
				{
					return "error: no active button '" + pWords[1] + "'";
				}
				Vector2 start = ScreenPosition(item);
				item.SimulatePress(start);
				if (pCommand == "click")
				{
					StandIn.Frame();
				}
				else if (pCommand == "hold")
				{
					StandIn.Run(seconds);
				}
				else
				{
					for (int i = 1; i <= DRAG_FRAMES; i++)
					{
						item.SimulateMove(start + move * ((float)i / DRAG_FRAMES));
						StandIn.Frame();
					}
				}
				item.SimulateRelease();
				StandIn.Frame();
				return null;
			}
			case "key":
			case "holdkey":
			{
				KeyCode key;
				if (!Enum.TryParse(pWords[1], true, out key))
				{
					return "error: no key '" + pWords[1] + "'";
				}
				float seconds = pCommand == "holdkey" ? Number(pWords[2]) : 0f;
				StandIn.PressKey(key);
				if (pCommand == "key")
				{
					StandIn.Frame();
				}
				else
				{
					StandIn.Run(seconds);
				}
				StandIn.ReleaseKey(key);
				StandIn.Frame();
				return null;
			}
			case "background":
				// As the engine does when the application goes to the background and comes back.
				StandIn.Pause(true);
				StandIn.Frame();
				StandIn.Pause(false);
				StandIn.Frame();
				return null;
			case "wait":
				StandIn.Run(Number(pWords[1]));
				return null;
			case "show":
				return null;
			case "quit":
				quit = true;
				return null;
			default:
				return "error: unknown command '" + pCommand + "'";
		}
	}

	static float Number(string pText)
	{
		return float.Parse(pText, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The active, enabled tk2dUIItem on an object named pName: one in a showing view first, else
	/// any.
	/// </summary>
	static tk2dUIItem FindItem(string pName)
	{
		UDAppSession session = GameHost.session;
		if (session != null && session.viewManager != null)
		{
			foreach (View view in session.viewManager.GetShowingViews())
			{
				foreach (tk2dUIItem item in view.GetComponentsInChildren<tk2dUIItem>())
				{
					if (item.name == pName && item.enabled)
					{
						return item;
					}
				}
			}
		}
		foreach (tk2dUIItem item in (tk2dUIItem[])UnityEngine.Object.FindObjectsOfType(typeof(tk2dUIItem)))
		{
			if (item.name == pName && item.enabled)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Where the item is on the screen, seen through its UI camera (the screen's centre without one).
	/// </summary>
	static Vector2 ScreenPosition(tk2dUIItem pItem)
	{
		Camera camera = tk2dUIManager.Instance.GetUICameraForControl(pItem.gameObject);
		if (camera == null)
		{
			return new Vector2(Camera.ScreenWidth / 2f, Camera.ScreenHeight / 2f);
		}
		Vector3 point = camera.WorldToScreenPoint(pItem.transform.position);
		return new Vector2(point.x, point.y);
	}
}
