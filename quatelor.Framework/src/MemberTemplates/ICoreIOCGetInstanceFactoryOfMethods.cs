/*
 * Generic form of GetInstanceFactory that returns ICoreIOCInstanceFactory<TInstance> for reference
 * types, with the same four overloads.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetInstanceFactoryOfMethods {

    ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>()
       where TInstance : class;

    /// <summary>
    /// A resolving mode can be given here without an instance name; when both are given, the name
    /// comes before the mode.
    /// </summary>
    ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>( eCoreIOCNameResolving nameResolving )
       where TInstance : class;

    ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>( string instanceName )
       where TInstance : class;

    ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>( string instanceName
                                                                      , eCoreIOCNameResolving nameResolving )
       where TInstance : class;
}
