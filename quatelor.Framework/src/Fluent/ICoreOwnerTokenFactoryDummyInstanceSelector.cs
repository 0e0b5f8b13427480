/*
 * Being a successor itself, it can Create an untyped token at once, or WithInstance yields a typed
 * one.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreOwnerTokenFactoryDummyInstanceSelector : ICoreOwnerTokenFactorySuccessor
{
    ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> WithInstance<TInstance>(TInstance instance);
}
