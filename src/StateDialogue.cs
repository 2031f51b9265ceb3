/*
 * Steps through a list of DialogueNode entries with one state object per node index. The two Begin
 * states bring ViewDialogue in, clear its characters and move straight to index 0. Each indexed
 * state shows, for the up and down sides, the last node at or before its index, and marks the side
 * with the later node active. Next and Previous replace the state with a new one at the
 * neighbouring index. The regular flow ends in game setup or the map, the final flow in the win
 * screen.
 */
using static Dialogue;
using Hello;
using Hello.Dependency;
using System;
using System.Collections.Generic;

using UnityEngine;

public class StateDialogue : UDBaseState
{
	
	const string NO_IMAGE = "NO_IMAGE";
	
	IList<DialogueNode> nodes;
	ViewDialogue dialogue;
	
	/// <summary>
	/// Index of the current node; Begin reads nodes 0 through this index, so it must be below
	/// nodes.Count.
	/// </summary>
	int dialogueIndex;
	int latestUpIndex;
	int latestDownIndex;
	
	
	public StateDialogue(IList<DialogueNode> pDialogue, int pIndex) : base()
	{
		nodes = pDialogue;
		dialogueIndex = pIndex;
	}
	
	public override void Begin()
	{
		dialogue = viewManager.GetView<ViewDialogue>();
			
		latestUpIndex = -1;
		latestDownIndex = -1;
		
		
		SetLatestDialogue(Dialogue.Side.up);
		SetLatestDialogue(Dialogue.Side.down);
		
		// The later side wins: nodes up, down, up at index 2 give up 2 and down 1, so up is
		// active. A node has one side, so the two values are equal only when both are -1, and then
		// no side is active.
		if (latestUpIndex < latestDownIndex)
		{
			dialogue.SetActiveSide(Side.down);
		}
		else if (latestDownIndex < latestUpIndex)
		{
			dialogue.SetActiveSide(Side.up);
		}
		else
		{
			dialogue.SetNoActiveSide();
		}
		
		dialogue.buttonNext.onClicked = ShowNext;
		dialogue.buttonPrev.onClicked = ShowPrevious;
		dialogue.buttonSkip.onClicked = GotoGame;
		
	}
	
	void SetLatestDialogue(Side side)
	{
		DialogueNode dn = null;
		int index = -1;
		// Keeps the last node on this side within the range, so each side shows its most recent
		// line.
		for (int i = 0; i <= dialogueIndex; i++)
		{
			if (nodes[i].side == side)
			{
				dn = nodes[i];
				index = i;
			}
		}
		
		// did it show an empty side?
		if (side == Side.up)
		{
			latestUpIndex = index;
		}
		else if (side == Side.down)
		{
			latestDownIndex = index;
		}
		
		// A side with no node yet is transitioned out instead of showing one.
		if (dn == null)
		{
			dialogue.TransitionOutSide(side);
		}
		else
		{
			dialogue.SetDialogue(dn);
		}
	}
	
	void ShowNext()
	{
		// Past the last node, Next goes to the game just as Skip does.
		if (dialogueIndex + 1 < nodes.Count)
		{
			session.GotoState(new StateDialogue(nodes, dialogueIndex+1));
		}
		else
		{
			GotoGame();
		}
	}
	
	void ShowPrevious()
	{
		// Going back from the first node leaves the dialogue for the map.
		if (dialogueIndex - 1 >= 0)
		{
			session.GotoState(new StateDialogue(nodes, dialogueIndex-1));
		}
		else
		{
			GotoMap();
		}
	}
	
	void GotoMap()
	{
		dialogue.up.SetDialogueNode(null);
		dialogue.down.SetDialogueNode(null);
		session.GotoState(new StateMapBrowse());
	}
	
	void GotoGame()
	{
		dialogue.up.SetDialogueNode(null);
		dialogue.down.SetDialogueNode(null);
		
		// Needs session.gameSession to already hold the mission, as StateLevelPreview sets it
		// before starting dialogue.
		MusicHandler.instance.Play(session.gameSession.mission.chunkThemeSceneName);
		
		session.GotoState(new StateGameSetup());
		
	}
	
	public override void End ()
	{
	}
	
	public override void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ShowPrevious();
		}
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
			new GamePoolsDependency(),
			new GUIDependency(session),
		};
	}
		
	
}

/// <summary>
/// Entry state that brings ViewDialogue in and immediately hands over to StateDialogue at node 0.
/// </summary>
public class StateDialogueBegin : UDBaseState
{
	
	IList<DialogueNode> nodes;
	
	public StateDialogueBegin(IList<DialogueNode> pDialogue)
	{
		nodes = pDialogue;
	}
	
	
	
	public override void Begin ()
	{
		var dialogue = viewManager.GetView<ViewDialogue>();
		viewManager.TransitionIn(dialogue);
		
		dialogue.ClearCharacters();
		 
		session.GotoState(new StateDialogue(nodes, 0));
	}

	public override void End ()
	{
	}
	
	public override void Update ()
	{
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
			new GamePoolsDependency(),
			new GUIDependency(session),
		};
	}
}

/// <summary>
/// Same stepping as StateDialogue, but Skip and Next past the end go to StateWinScreen, and
/// Previous on the first node does nothing.
/// </summary>
public class StateFinalDialogue : UDBaseState
{
	
	const string NO_IMAGE = "NO_IMAGE";
	
	IList<DialogueNode> nodes;
	ViewDialogue dialogue;
	
	int dialogueIndex;
	int latestUpIndex;
	int latestDownIndex;
	
	
	public StateFinalDialogue(IList<DialogueNode> pDialogue, int pIndex) : base()
	{
		nodes = pDialogue;
		dialogueIndex = pIndex;
	}
	
	public override void Begin()
	{
		dialogue = viewManager.GetView<ViewDialogue>();
			
		latestUpIndex = -1;
		latestDownIndex = -1;
		
		
		SetLatestDialogue(Dialogue.Side.up);
		SetLatestDialogue(Dialogue.Side.down);
		
		if (latestUpIndex < latestDownIndex)
		{
			dialogue.SetActiveSide(Side.down);
		}
		else if (latestDownIndex < latestUpIndex)
		{
			dialogue.SetActiveSide(Side.up);
		}
		else
		{
			dialogue.SetNoActiveSide();
		}
		
		dialogue.buttonNext.onClicked = ShowNext;
		dialogue.buttonPrev.onClicked = ShowPrevious;
		dialogue.buttonSkip.onClicked = EndDialogue;
		
	}
	
	void SetLatestDialogue(Side side)
	{
		DialogueNode dn = null;
		int index = -1;
		for (int i = 0; i <= dialogueIndex; i++)
		{
			if (nodes[i].side == side)
			{
				dn = nodes[i];
				index = i;
			}
		}
		
		// did it show an empty side?
		if (side == Side.up)
		{
			latestUpIndex = index;
		}
		else if (side == Side.down)
		{
			latestDownIndex = index;
		}
		
		if (dn == null)
		{
			dialogue.TransitionOutSide(side);
		}
		else
		{
			dialogue.SetDialogue(dn);
		}
	}
	
	void ShowNext()
	{
		if (dialogueIndex + 1 < nodes.Count)
		{
			session.GotoState(new StateFinalDialogue(nodes, dialogueIndex+1));
		}
		else
		{
			EndDialogue();
		}
	}
	
	void ShowPrevious()
	{
		if (dialogueIndex - 1 >= 0)
		{
			session.GotoState(new StateFinalDialogue(nodes, dialogueIndex-1));
		}
	}
	
	void EndDialogue()
	{
		session.GotoState(new StateWinScreen());
	}

	public override void End ()
	{
	}
	
	public override void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ShowPrevious();
		}
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
			new GamePoolsDependency(),
			new GUIDependency(session),
		};
	}
		
	
}

/// <summary>
/// Keeps ViewWinScreen showing alongside ViewDialogue, then starts StateFinalDialogue at node 0.
/// </summary>
public class StateFinalDialogueBegin : UDBaseState
{
	
	IList<DialogueNode> nodes;
	
	public StateFinalDialogueBegin(IList<DialogueNode> pDialogue)
	{
		nodes = pDialogue;
	}
	
	
	
	public override void Begin ()
	{
		var missionComplete = session.viewManager.GetView<ViewWinScreen>();
		
		var dialogue = viewManager.GetView<ViewDialogue>();
		viewManager.SetShowingViews(missionComplete, dialogue);
		viewManager.TransitionIn(dialogue);
		
		dialogue.ClearCharacters();
		 
		session.GotoState(new StateFinalDialogue(nodes, 0));
	}

	public override void End ()
	{
	}
	
	public override void Update ()
	{
	}
	
	public override IList<IDependency> GetDependencies ()
	{
		return new IDependency[] {
			new GamePoolsDependency(),
			new GUIDependency(session),
		};
	}
}
