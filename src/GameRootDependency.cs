/*
 * Additively loads the game root scene and stores its GameRoot on the session.
 */
using UnityEngine;
using Hello.Dependency;
using Hello;

public class GameRootDependency : SceneResourceDependency<GameRoot>
{
	private UDAppSession session;
	
	public GameRootDependency(UDAppSession pSession)
	{
		session = pSession;
	}
	
	protected override void SetResult (GameRoot pResult)
	{
		session.gameRoot = pResult;
	}
	
	public override void Load()
	{
		BeginSceneLoad(GameRoot.SCENE_NAME, true);
	}
	
	public override bool isLoaded 
	{
		get {
			return session.gameRoot != null;
		}
	}
}
