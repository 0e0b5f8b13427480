/*
 * Resolves a type that must be registered as a singleton. It asks the container for a singleton
 * route for TReference, using the stored instance name and naming mode, then checks which kind of
 * registration it found. Per-call and per-scope registrations are rejected, each with its own
 * exception. Plain and generic singleton registrations hand off to their resolver, and the result
 * is cast to TReference.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models
{
    internal sealed class CoreIOCSingletonRouteResolver<TRoute, TReference> : CoreIOCExplicitFactoryScopeResolver<TRoute, TReference>
        where TRoute : class
        where TReference : class, TRoute
    {
        private readonly CoreIOCContainer _container;
        private readonly string _instanceName;
        private readonly eCoreIOCNameResolving _nameResolving;

        internal CoreIOCSingletonRouteResolver(CoreIOCContainer container, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            _container = container;
            _instanceName = instanceName;
            _nameResolving = nameResolving;
        }

        internal override TReference Resolve()
        {
            // The route lookup reports failure through an out exception instead of throwing, so
            // that exception is rethrown here unchanged; on success, registration holds whatever
            // matched.
            if (!_container.TryResolveRoute(typeof(TReference), _instanceName, _nameResolving, eCoreIOCRouteMode.Singleton, out var registration, out var exception))
                throw exception;

            switch (registration)
            {
                case CoreIOCInstancePerCallRegistration _:
                case CoreIOCGenericInstancePerCallRegistration _:
                    throw CoreIOCTypeIsRegisteredAsTransientException.Create<TReference>(_instanceName);

                case CoreIOCInstancePerScopeRegistration _:
                case CoreIOCGenericInstancePerScopeRegistration _:
                    throw CoreIOCTypeIsRegisteredAsScopedException.Create<TReference>(_instanceName);

                case CoreIOCSingletonRegistration _registration:
                    return (TReference)_registration.Resolver.Resolve();

                case CoreIOCGenericSingletonRegistration _registration:
                    // The generic resolver receives typeof(TReference), the closed requested type,
                    // while the non-generic resolver above is called with no argument.
                    return (TReference)_registration.Resolver.Resolve(typeof(TReference));

                // Any other registration kind is reported with its runtime type.
                default: throw new CoreTypeNotSupportedException(registration.GetType());
            }
        }
    }
}
