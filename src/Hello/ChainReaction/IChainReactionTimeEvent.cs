/*
 * Adds a settable ChainReaction reference to the chain reaction event contract.
 */
namespace Hello.ChainReaction
{
    public interface IChainReactionTimeEvent : IChainReactionEvent
    {
        ChainReaction chainReaction { get; set; }
    }
}
