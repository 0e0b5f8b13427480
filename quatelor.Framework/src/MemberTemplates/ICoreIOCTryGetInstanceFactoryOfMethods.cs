/*
 * Generic form of the instance-factory lookups. TInstance must be a reference type, and the out
 * value is the typed ICoreIOCInstanceFactory<TInstance>. The four overloads take no extra input,
 * an instance name, a name-resolving mode, or both; on false the out factory may be null.
 */
using quatelor.Framework.Components;

using quatelor.Framework.Enums;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetInstanceFactoryOfMethods {
        bool TryGetInstanceFactoryOf<TInstance>([MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance> instanceFactory) where TInstance : class;
        bool TryGetInstanceFactoryOf<TInstance>(string instanceName, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance> instanceFactory) where TInstance : class;
        bool TryGetInstanceFactoryOf<TInstance>(eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance> instanceFactory) where TInstance : class;
        bool TryGetInstanceFactoryOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance> instanceFactory) where TInstance : class;
    }
}
