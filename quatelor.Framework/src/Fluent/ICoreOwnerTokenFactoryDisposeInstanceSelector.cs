/*
 * Dispose token step: call Dispose directly to get an ICoreOwnerToken, or call WithInstance first
 * to get a token typed on the instance.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreOwnerTokenFactoryDisposeInstanceSelector : ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>
{
    ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>> WithInstance<TInstance>(TInstance instance);
}
