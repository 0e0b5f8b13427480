/*
 * Creates a CoreSlimOwnerToken directly, or WithInstance returns a successor typed on the
 * instance.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreSlimOwnerTokenFactoryDummyInstanceSelector : ICoreSlimOwnerTokenFactorySuccessor
{
    CoreSlimOwnerTokenFactoryDummyInstanceSuccessor<TInstance> WithInstance<TInstance>(TInstance instance);
}
