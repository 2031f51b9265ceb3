/*
 * Base for dependencies that load a scene and then take a component of type T from it. Subclasses
 * start the load through BeginSceneLoad in Load, store the result in SetResult and report isLoaded
 * by checking what they stored.
 */
using UnityEngine;
using Hello.Dependency;

public abstract class SceneResourceDependency<T> : IDependency where T : Component
{
	const int WAIT_FOR_FRAMES = 0;

	AsyncOperation _loadOperation;
	int _frameCounter;

	string _scene = string.Empty;
	
	protected abstract void SetResult(T pResult);
	
	public abstract void   Load();
	public abstract bool isLoaded { get; }
	
	public void Update ()
	{
		// BeginSceneLoad must have run first so that a load operation exists.
		if (_loadOperation.isDone)
		{
			// With zero wait frames, the first Update after the load completes looks up the
			// result; as the counter keeps going negative, every later Update repeats the lookup.
			if (_frameCounter-- <= 0)
			{
				// The first T found in any loaded scene is passed on, or null when there is none.
				SetResult(Object.FindObjectOfType(typeof(T)) as T);

				if (!isLoaded)
					Debug.LogError("Could not find resource " + typeof(T).Name + " in scene " + _scene);
			}
		}
	}

	protected void BeginSceneLoad(string pScene, bool pAdditive)
	{
		_frameCounter = WAIT_FOR_FRAMES;

		if (pAdditive)
			_loadOperation = Application.LoadLevelAdditiveAsync(_scene = pScene);
		else
			_loadOperation = Application.LoadLevelAsync(_scene = pScene);
	}
}
