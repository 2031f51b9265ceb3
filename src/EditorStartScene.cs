/*
 * Unity component holding one public string, SceneToLoad, editable in the Inspector.
 */
using UnityEngine;

public class EditorStartScene : MonoBehaviour 
{
	public string SceneToLoad;
}
