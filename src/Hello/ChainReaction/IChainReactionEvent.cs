/*
 * A step with begin, update, end and a completion check, plus a settable clock.
 */
namespace Hello.ChainReaction
{
    public interface IChainReactionEvent
    {
        ITimeProvider timeProvider { get; set; }
        void Begin();
        void Update();
        void End();
        bool CheckComplete();
    }

    public interface ITimeProvider
    {
        float Now();
    }
}
