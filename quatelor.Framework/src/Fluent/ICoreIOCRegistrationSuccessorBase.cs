/*
 * Lifetime choices that need no class or factory, shared by all three registration successors.
 * AsScoped takes optional scope options, and the obsolete forms mirror AsScoped and AsTransient.
 */
using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreIOCRegistrationSuccessorBase
{
    void AsSingleton();
    void AsScoped(CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(CoreIOCScopeOptions options = default);
    void AsTransient();
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall();
}
