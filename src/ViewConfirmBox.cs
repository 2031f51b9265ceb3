using Hello.Validation;
using UnityEngine;

/// <summary>
/// Confirm box with a question label and OK and cancel buttons. The OK button sits under OKRoot,
/// whose local x is kept so StateConfirm can centre OK when there is no cancel button and put it
/// back otherwise.
/// </summary>
public class ViewConfirmBox : View
{
	internal tk2dTextMesh labelQuestion;
	internal UDButton buttonOK;
	internal UDButton buttonCancel;
	internal Transform okRoot;
	internal float okRootBasePosX;

	protected override void OnValidateView(ValidationResultHandler pResultHandler)
	{
		labelQuestion = GetElement<tk2dTextMesh>("*/LabelQuestion");
		buttonOK = GetElement<UDButton>("*/ButtonOK");
		buttonCancel = GetElement<UDButton>("*/ButtonCancel");
		okRoot = GetElement<Transform>("*/OKRoot");

		if (okRoot != null)
		{
			okRootBasePosX = okRoot.localPosition.x;
		}
	}

	protected override void OnViewEnabled()
	{
	}

	protected override void OnViewDisabled()
	{
	}
}
