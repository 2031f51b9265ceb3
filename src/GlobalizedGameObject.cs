/*
 * Shows this object only when its language is the selected one.
 */
using UnityEngine;

public class GlobalizedGameObject : MonoBehaviour
{
	public Globalizer.Language language;
	// Use this for initialization
	void Start()
	{
		gameObject.SetActive(language == Globalizer.selectedLanguage);
	}
}
