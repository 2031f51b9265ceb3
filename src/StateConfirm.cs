/*
 * Confirmation dialog state. The caller sets question, onOK and onCancel before Begin, which fills
 * ViewConfirmBox, shows only the buttons whose callback is set, and transitions the view in.
 */
using UnityEngine;
using System.Collections;
using Hello.Dependency;
using Hello;
using System.Collections.Generic;

public class StateConfirm : UDBaseState {
	
	internal System.Action onOK;
	internal System.Action onCancel;
	internal string question;
	
	
	public override void Begin ()
	{
		if (onCancel == null && question == null)
		{
			Debug.LogError("too much null");
		}
		
		ViewConfirmBox confirm = viewManager.GetView<ViewConfirmBox>();
		confirm.labelQuestion.text = question; 
		confirm.buttonOK.gameObject.SetActive(onOK != null);
		confirm.buttonOK.onClicked = onOK;
		confirm.buttonCancel.gameObject.SetActive(onCancel != null);
		confirm.buttonCancel.onClicked = onCancel;
		
		var p = confirm.okRoot.localPosition;
		// With no cancel button, the OK button is centred at x 0; otherwise it returns to its
		// stored base x.
		if (onCancel == null)
		{
			p.x = 0;
		}
		else
		{
			p.x = confirm.okRootBasePosX;
		}
		confirm.okRoot.localPosition = p;
		
		viewManager.TransitionIn(confirm);
		
	}

	public override void End ()
	{
	}
	
	public override void Update ()
	{
		// Escape prefers cancel and falls back to OK; with neither set it does nothing.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (onCancel != null)
				onCancel();
			else if (onOK != null)
				onOK();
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
