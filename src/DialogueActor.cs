/*
 * Panel for one dialogue speaker that shows their face, line and speech bubble. When the speaking
 * character changes it hides, swaps content and shows again, but a further line from the same
 * character is written in place.
 */
using UnityEngine;

public class DialogueActor : ShowHidePanel
{
	private string character;

	private tk2dSprite face;
	private tk2dTextMesh text;
	private Transform textBubble;
	
	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		base.OnValidateComponent(pResultHandler);

		text = GetElement<tk2dTextMesh>("*/Text");
		face = GetElement<tk2dSprite>("*/Character");
		textBubble = GetElement<Transform>("*/Speechbubble");
	}
	
	public void SetDialogueNode(Dialogue.DialogueNode pNode)
	{
		if (pNode == null)
		{
			// Clearing the character means the next node with a non-empty character goes through
			// the swap path.
			character = string.Empty;
			TransitionOut(null);
		}
		else if (pNode.character != character)
		{
			SlowSwap(pNode);
		}
		else
		{
			Show();
			Set(pNode);
		}
	}
	
	private void SlowSwap(Dialogue.DialogueNode pNode)
	{
		if (state == State.HIDDEN)
		{
			Set(pNode);
			TransitionIn(null);
		}
		else
		{
			state = DialogueActor.State.SHOWING;
			
			// The new node is filled in only after the old content has finished transitioning out,
			// then the panel transitions back in.
			TransitionOut(() =>
			{
				Set(pNode);
				TransitionIn(null);
			});
		}
	}

	private void Set(Dialogue.DialogueNode pNode)
	{
		character = pNode.character;
		text.text = pNode.text;

		// The bubble is hidden whenever the node's text is empty.
		textBubble.gameObject.SetActive(!string.IsNullOrEmpty(text.text));

		face.gameObject.SetActive(!pNode.noFace);
		if (!pNode.noFace)
			pNode.face.ApplyTo(face);
	}
}
