using Hello.ChainReaction;
using Hello.Dependency;

/// <summary>
/// A chain step that loads one dependency: Load at Begin, the dependency's Update on every chain
/// update, and complete once it reports loaded.
/// </summary>
public class DependencyLoadChainEvent : IChainReactionEvent
{
	public ITimeProvider timeProvider {get;set;}

	IDependency _dependency;

	public DependencyLoadChainEvent(IDependency pDependency)
	{
		_dependency = pDependency;
	}

	public void Begin()
	{
		_dependency.Load();
	}

	public void Update()
	{
		_dependency.Update();
	}

	public void End()
	{
	}

	public bool CheckComplete()
	{
		return _dependency.isLoaded;
	}
}
