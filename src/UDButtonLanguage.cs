/*
 * Language button whose LanguageTag text is set by SetSprite. Passing English shows the japanese
 * string, passing Japanese shows the english string, and any other language leaves the text as it
 * is.
 */
using UnityEngine;
using Hello.Validation;

public class UDButtonLanguage : UDButton{
	[SerializeField] private tk2dTextMesh languageTag = null;
	[SerializeField] private string english;
	[SerializeField] private string japanese;
	protected override void OnValidateComponent (ValidationResultHandler pResultHandler)
	{
		base.OnValidateComponent (pResultHandler);
		// The element found at validation replaces any languageTag assigned in the inspector.
		languageTag = this.GetElement<tk2dTextMesh>("LanguageTag");
	}

	public void SetSprite(Globalizer.Language language)
	{
		if(language == Globalizer.Language.ENGLISH)
		{
			languageTag.text = japanese;
		}
		else if(language == Globalizer.Language.JAPANESE)
		{
			languageTag.text = english;
		}
	}
}
