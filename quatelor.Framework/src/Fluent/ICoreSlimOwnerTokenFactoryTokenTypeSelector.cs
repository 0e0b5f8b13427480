/*
 * Slim counterpart of the token kind choice; each property leads to a chain that produces struct
 * tokens.
 */
namespace quatelor.Framework.Fluent;

public interface ICoreSlimOwnerTokenFactoryTokenTypeSelector
{
    ICoreSlimOwnerTokenFactoryDummyInstanceSelector DummyToken { get; }
    ICoreSlimOwnerTokenFactoryDisposeInstanceSelector DisposeToken { get; }
    ICoreSlimOwnerTokenFactoryRelayInstanceSelector RelayToken { get; }
}
