using Hello.Validation;
using UnityEngine;

/// <summary>
/// Dialogue screen with an actor at the top and one at the bottom, and next, previous and skip
/// buttons. Each actor has a "Speaking" marker that is active while that side speaks.
/// </summary>
public class ViewDialogue : View
{
	internal DialogueActor up;
	internal DialogueActor down;
	internal UDButton buttonNext;
	internal UDButton buttonPrev;
	internal UDButton buttonSkip;
	internal Transform speakingUp;
	internal Transform speakingDown;

	protected override void OnValidateView(ValidationResultHandler pResultHandler)
	{
		up = GetElement<DialogueActor>("*/ActorUp");
		down = GetElement<DialogueActor>("*/ActorDown");
		buttonNext = GetElement<UDButton>("*/ButtonNext");
		buttonPrev = GetElement<UDButton>("*/ButtonPrev");
		buttonSkip = GetElement<UDButton>("*/ButtonSkip");
		speakingUp = GetElement<Transform>("*/ActorUp/Speaking");
		speakingDown = GetElement<Transform>("*/ActorDown/Speaking");

		// The actors are given nodes before they are first shown, so their elements are looked
		// up now rather than in their own Awake.
		if (up != null)
		{
			up.EnsureValidated();
		}
		if (down != null)
		{
			down.EnsureValidated();
		}
	}

	DialogueActor GetActor(Dialogue.Side pSide)
	{
		return pSide == Dialogue.Side.up ? up : down;
	}

	/// <summary>
	/// Gives the node to the actor on its side.
	/// </summary>
	public void SetDialogue(Dialogue.DialogueNode pNode)
	{
		if (pNode == null)
		{
			return;
		}

		GetActor(pNode.side).SetDialogueNode(pNode);
	}

	/// <summary>
	/// Marks pSide as the one speaking: only its marker is active.
	/// </summary>
	public void SetActiveSide(Dialogue.Side pSide)
	{
		SetSpeaking(speakingUp, pSide == Dialogue.Side.up);
		SetSpeaking(speakingDown, pSide == Dialogue.Side.down);
	}

	/// <summary>
	/// No side is speaking: both markers are inactive.
	/// </summary>
	public void SetNoActiveSide()
	{
		SetSpeaking(speakingUp, false);
		SetSpeaking(speakingDown, false);
	}

	void SetSpeaking(Transform pMarker, bool pSpeaking)
	{
		if (pMarker != null)
		{
			pMarker.gameObject.SetActive(pSpeaking);
		}
	}

	/// <summary>
	/// The actor on pSide transitions out; it keeps its character.
	/// </summary>
	public void TransitionOutSide(Dialogue.Side pSide)
	{
		GetActor(pSide).TransitionOut(null);
	}

	/// <summary>
	/// Both actors drop their node and transition out, and no side is speaking.
	/// </summary>
	public void ClearCharacters()
	{
		up.SetDialogueNode(null);
		down.SetDialogueNode(null);
		SetNoActiveSide();
	}

	protected override void OnViewEnabled()
	{
	}

	protected override void OnViewDisabled()
	{
	}
}
