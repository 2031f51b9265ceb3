/*
 * Additively loads the GUI scene and stores its ViewManager on the session, keeping that object
 * alive across later scene loads.
 */
using UnityEngine;
using Hello.Dependency;
using Hello;

public class GUIDependency: SceneResourceDependency<ViewManager>
{
	private UDAppSession session;
	
	public GUIDependency(UDAppSession pSession)
	{
		session = pSession;
	}
	
	protected override void SetResult (ViewManager pResult)
	{
		session.viewManager = pResult;
		Object.DontDestroyOnLoad(pResult.gameObject);
	}
	
	public override void Load()
	{
		BeginSceneLoad("SceneGUI", true);
	}
	
	public override bool isLoaded 
	{
		get {
			return session.viewManager != null;
		}
	}
}
