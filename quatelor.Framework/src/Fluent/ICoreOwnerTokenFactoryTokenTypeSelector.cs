/*
 * Picks the token kind, dummy, dispose or relay, with each property starting its own chain.
 */
namespace quatelor.Framework.Fluent;

public interface ICoreOwnerTokenFactoryTokenTypeSelector
{
    ICoreOwnerTokenFactoryDummyInstanceSelector DummyToken { get; }
    ICoreOwnerTokenFactoryDisposeInstanceSelector DisposeToken { get; }
    ICoreOwnerTokenFactoryRelayInstanceSelector RelayToken { get; }
}
