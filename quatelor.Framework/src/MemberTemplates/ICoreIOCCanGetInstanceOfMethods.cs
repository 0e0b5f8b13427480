/*
 * Generic form of CanGetInstance for reference types, with the same three overload steps: no extra
 * argument, a name, or a name with a resolving mode.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCanGetInstanceOfMethods {
    bool CanGetInstanceOf<TInstance>()
       where TInstance : class;

    bool CanGetInstanceOf<TInstance>( string instanceName )
       where TInstance : class;

    bool CanGetInstanceOf<TInstance>( string instanceName, eCoreIOCNameResolving nameResolving )
       where TInstance : class;
}
