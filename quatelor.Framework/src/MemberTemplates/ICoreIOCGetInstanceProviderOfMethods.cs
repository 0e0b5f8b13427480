/*
 * Generic form of GetInstanceProvider that returns ICoreIOCInstanceProvider<TInstance> for
 * reference types. Overloads add a resolving mode, a name, or both, with the name first.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetInstanceProviderOfMethods {
    ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>()
       where TInstance : class;

    ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>( eCoreIOCNameResolving nameResolving )
       where TInstance : class;

    ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>( string instanceName )
       where TInstance : class;

    ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>( string instanceName
                                                                        , eCoreIOCNameResolving nameResolving )
       where TInstance : class;
}
