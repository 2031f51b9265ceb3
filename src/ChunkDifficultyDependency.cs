/*
 * Scene dependency that additively loads the current mission's difficulty scene, stores the
 * ChunkSpawnerDifficulty it finds there on the session and gives it the session and game session.
 * It counts as loaded once the session holds one.
 */
using UnityEngine;
using Hello.Dependency;
using Hello;

public class ChunkDifficultyDependency : SceneResourceDependency<ChunkSpawnerDifficulty>
{
	private UDAppSession session;
	
	public ChunkDifficultyDependency(UDAppSession pSession)
	{
		session = pSession;
	}
	
	protected override void SetResult (ChunkSpawnerDifficulty pResult)
	{
		session.chunkLevelDesign = pResult;
		
		pResult.session = session;
		pResult.gameSession = session.gameSession;
	}

	public override void Load ()
	{       
		string chunkSceneName = session.gameSession.mission.chunkDifficultySceneName;
		
		BeginSceneLoad(chunkSceneName, true);
	}
	
	public override bool isLoaded 
	{
		get 
		{
			ChunkSpawnerDifficulty spawner = session.chunkLevelDesign;
			return spawner != null;
		}
	}
}
