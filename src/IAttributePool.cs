/// <summary>
/// Pool lifecycle: warm up, drop destroyed entries, tear down, report readiness.
/// </summary>
public interface IAttributePool
{
    void Warmup();
    void Cleanup();
    bool isWarmedUp { get; }
    void Teardown();
}
