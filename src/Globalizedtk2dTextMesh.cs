/*
 * Validation looks up the string for key in each used language of the globalization string
 * database and reports any language that lacks it. The string for the selected language is also
 * written into the sibling tk2dTextMesh, so the shown text follows the validated key.
 */
using Hello;
using Hello.Validation;
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class Globalizedtk2dTextMesh : ValidatableMonoBehaviour
{
	public string key;

	protected override void OnValidateComponent (ValidationResultHandler pResultHandler)
	{
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		// The string table is looked up by attribute name; without it there is nothing to check.
		GlobalizationStringDatabase database = AttributeDatabase.instance.GetAttribute<GlobalizationStringDatabase>("GlobalizationStringDatabase");
		if (!ValidateNotNull(database, typeof(GlobalizationStringDatabase), "*"))
			return;
		
		// Every used language is checked, not just the selected one, so a missing translation is
		// reported whatever language is active.
		Globalizer.usedLanguages.ForEach((Globalizer.Language p)=>
		                                {
			string s = database.GetString(key,p);
			if(ValidateNotNull(s, string.Format("key {0} does not exist in language {1}", key, p)))
			{	
				
				if(p == Globalizer.selectedLanguage)
				{
					GetComponent<tk2dTextMesh>().text = s;
				}
			}
		});
	}
}
