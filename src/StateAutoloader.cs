/*
 * Runs once at scene start. When no UDRunner exists, it runs the action mapped to autoState; it
 * then destroys its own object in every case. The INTRO_STATE action destroys every root object,
 * stores the state for UDRunner to start, and loads the boot scene.
 */
using System;
using System.Collections.Generic;
using Hello;
using UnityEngine;

public class StateAutoloader : MonoBehaviour
{
	public enum ApplicationStateEnum
	{
		TRUCKING_TEST,
		GUI_TEST,
		INTRO_STATE,
	}
	
	public ApplicationStateEnum autoState = ApplicationStateEnum.GUI_TEST;
	
	void Awake()
	{
		if (transform.parent != null)
		{
			Debug.LogError("State autorunner must be free");
		}
		
		var urunner = FindObjectOfType(typeof(UDRunner));
		if (urunner == null)
		{
			// GUI_TEST has no entry here, so choosing it runs nothing.
			Dictionary<ApplicationStateEnum, Action> doing = new Dictionary<ApplicationStateEnum, Action>()
			{
				{ApplicationStateEnum.TRUCKING_TEST, TestLevel},
				{ApplicationStateEnum.INTRO_STATE, 
					() =>
					{
						GotoState(new StateIntro());
					}
				}
				
			};
			
			if (doing.ContainsKey(autoState))
			{
				doing[autoState]();
			}
			
		}
	
		Destroy(gameObject);
	}
	
	void TestLevel()
	{
	}
	
	void GotoState(UDBaseState pState)
	{
		GameObject[] rootObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
		
		var roots = rootObjects.FindAll( p=> p.transform.parent == null);
		
		roots.ForEach(p => 
		{
			Destroy(p);
		});
				
		UDRunner.autostartState = pState;
		
		Application.LoadLevel("SceneBoot");
	}
	
	
}
