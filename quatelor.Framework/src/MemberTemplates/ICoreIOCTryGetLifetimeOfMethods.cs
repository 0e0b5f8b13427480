/*
 * Generic counterpart of the lifetime lookups. TInstance names the type at compile time; overloads
 * add an instance name, then a name-resolving mode.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetLifetimeOfMethods {
        bool TryGetLifetimeOf<TInstance>(out eCoreIOCLifetime lifetime) where TInstance : class;
        bool TryGetLifetimeOf<TInstance>(string instanceName, out eCoreIOCLifetime lifetime) where TInstance : class;
        bool TryGetLifetimeOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime) where TInstance : class;
    }
}
