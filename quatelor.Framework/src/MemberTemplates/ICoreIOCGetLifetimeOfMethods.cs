/*
 * Generic form of GetLifetime for reference types, with the same overloads: no extra argument, a
 * name, or a name followed by a resolving mode.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetLifetimeOfMethods {

    eCoreIOCLifetime GetLifetimeOf<TInstance>()
       where TInstance : class;

    eCoreIOCLifetime GetLifetimeOf<TInstance>( string instanceName )
       where TInstance : class;

    eCoreIOCLifetime GetLifetimeOf<TInstance>( string instanceName
                                             , eCoreIOCNameResolving nameResolving )
       where TInstance : class;
}
