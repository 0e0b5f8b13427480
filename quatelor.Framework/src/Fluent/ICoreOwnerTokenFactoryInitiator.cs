/*
 * The type of the adapter picks the chain: the plain adapter leads to interface tokens, and the
 * slim adapter leads to struct tokens.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.Fluent;

public interface ICoreOwnerTokenFactoryInitiator
{
    ICoreOwnerTokenFactoryTokenTypeSelector WithAdapter(ICoreOwnerTokenFactoryAdapter adapter);
    ICoreSlimOwnerTokenFactoryTokenTypeSelector WithAdapter(ICoreSlimOwnerTokenFactoryAdapter adapter);
}
