/*
 * Slim dispose step: calling Dispose directly yields a CoreSlimOwnerToken, while WithInstance
 * returns a concrete selector typed on the instance.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreSlimOwnerTokenFactoryDisposeInstanceSelector : ICoreSlimOwnerTokenFactoryDisposeReferenceSelector<CoreSlimOwnerToken, CoreSlimOwnerTokenFactoryDisposeSuccessor>
{
    CoreSlimOwnerTokenFactoryDisposeReferenceSelector<TInstance> WithInstance<TInstance>(TInstance instance);
}
