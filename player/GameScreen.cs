using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// What the screen shows, as text: the current state, each showing view with its active texts,
/// sprites and buttons, and the game running behind the GUI.
/// </summary>
public static class GameScreen
{
	public static string Describe()
	{
		StringBuilder text = new StringBuilder();
		UDAppSession session = GameHost.session;
		text.AppendLine("state: " + (session == null || session.currentState == null ? "(none)" : session.currentState.GetType().Name));
		if (session == null)
		{
			return text.ToString();
		}

		if (session.viewManager != null)
		{
			foreach (View view in session.viewManager.GetShowingViews())
			{
				text.AppendLine("view: " + view.GetType().Name + (view.state == View.State.SHOW ? string.Empty : " (" + view.state + ")"));
				List<string> items = new List<string>();
				foreach (tk2dTextMesh label in view.GetComponentsInChildren<tk2dTextMesh>())
				{
					items.Add(label.name + " \"" + label.text + "\"");
				}
				Line(text, "texts", items);
				foreach (tk2dSprite sprite in view.GetComponentsInChildren<tk2dSprite>())
				{
					Renderer shown = sprite.GetComponent<Renderer>();
					// A sprite pushed behind its panel (local z above 0, like an unearned star) is hidden by it.
					if ((shown == null || shown.enabled) && sprite.transform.localPosition.z <= 0f)
					{
						items.Add(sprite.name + " " + sprite.spriteName);
					}
				}
				Line(text, "sprites", items);
				foreach (UDButton button in view.GetComponentsInChildren<UDButton>())
				{
					if (button.enabled)
					{
						items.Add(button.name);
					}
				}
				Line(text, "buttons", items);
				foreach (UDDragItem drag in view.GetComponentsInChildren<UDDragItem>())
				{
					items.Add(string.Format("{0} at ({1:0}, {2:0})", drag.name, drag.transform.localPosition.x, drag.transform.localPosition.y));
				}
				Line(text, "dragged", items);
			}
		}

		if (session.gameRoot != null && session.gameSession != null && session.gameSession.mission != null)
		{
			GameSession game = session.gameSession;
			text.Append(string.Format("game: {0} ({1}, {2}) {3}", game.mission.name, game.mission.chunkThemeSceneName, game.mission.gameMode, game.result));
			foreach (PlayerBehaviour player in session.gameRoot.GetComponentsInChildren<PlayerBehaviour>())
			{
				Vector3 position = player.transform.position;
				text.Append(string.Format(", {0} at ({1:0.0}, {2:0.0}, {3:0.0}) moving {4:0.0}/s", player.name, position.x, position.y, position.z, player.rigidbody.velocity.magnitude));
			}
			text.AppendLine(string.Format(", coins {0}/{1}, meter {2:0.00}", game.coinsTaken, game.mission.coinsTotal, game.sweetoMeter));
		}
		return text.ToString();
	}

	/// <summary>
	/// One line of items; repeats of an item are shown once with their count.
	/// </summary>
	static void Line(StringBuilder pText, string pKind, List<string> pItems)
	{
		List<string> distinct = new List<string>();
		foreach (string item in pItems)
		{
			if (!distinct.Contains(item))
			{
				distinct.Add(item);
			}
		}
		for (int i = 0; i < distinct.Count; i++)
		{
			int count = pItems.FindAll(p => p == distinct[i]).Count;
			distinct[i] += count > 1 ? " x" + count : string.Empty;
		}
		if (distinct.Count > 0)
		{
			pText.AppendLine("  " + pKind + ": " + string.Join(", ", distinct));
		}
		pItems.Clear();
	}
}
