/*
 * Scene dependency that additively loads the given mission's theme scene and stores the
 * ChunkSpawnerGraphic found there on the session as its terrain theme.
 */
using UnityEngine;
using Hello.Dependency;
using Hello;

public class ChunkThemeDependency : SceneResourceDependency<ChunkSpawnerGraphic>
{
	private Mission mission;
	private UDAppSession session;
	
	public ChunkThemeDependency(UDAppSession pSession, Mission pMission)
	{
		mission = pMission;
		session = pSession;
	}
	
	protected override void SetResult (ChunkSpawnerGraphic pResult)
	{
		session.chunkTerrainTheme = pResult;
	}
	
	public override void Load()
	{
		string chunkSceneName = mission.chunkThemeSceneName;
		
		BeginSceneLoad(chunkSceneName, true);
	}
	
	public override bool isLoaded 
	{
		get {
			ChunkSpawnerGraphic spawner = session.chunkTerrainTheme;
			
			// A theme already held whose object name differs from this mission's theme scene name
			// is logged as an error, but it still counts as loaded.
			if (spawner != null && spawner.name != mission.chunkThemeSceneName) {
				Debug.LogError("trying to load multiple Chunk Themes! plz don't");	
			}
			
			return spawner != null;
		}
	}
}
