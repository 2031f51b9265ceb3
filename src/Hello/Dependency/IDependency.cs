/*
 * Something loadable that reports when it has loaded and receives updates.
 */
namespace Hello.Dependency
{
    public interface IDependency
    {
        bool isLoaded { get; }
        void Update();
        void Load();
    }
}
