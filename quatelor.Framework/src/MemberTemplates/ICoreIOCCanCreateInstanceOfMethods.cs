/*
 * Generic counterpart of CanCreateInstance: the type comes as TInstance, limited to reference
 * types, with the same optional name and name-resolving arguments.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCanCreateInstanceOfMethods {
    bool CanCreateInstanceOf<TInstance>()
       where TInstance : class;

    bool CanCreateInstanceOf<TInstance>( string instanceName )
       where TInstance : class;

    bool CanCreateInstanceOf<TInstance>( string instanceName, eCoreIOCNameResolving nameResolving )
       where TInstance : class;
}
