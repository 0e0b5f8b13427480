/*
 * Returns an ICoreIOCInstanceProvider for a Type, with the same four overload shapes as
 * GetInstanceFactory: type alone, with a resolving mode, with a name, or with both. When both are
 * given, the name precedes the mode.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetInstanceProviderMethods {

    ICoreIOCInstanceProvider GetInstanceProvider( Type typeOfInstance );

    ICoreIOCInstanceProvider GetInstanceProvider( Type typeOfInstance
                                                , eCoreIOCNameResolving nameResolving );

    ICoreIOCInstanceProvider GetInstanceProvider( Type typeOfInstance
                                                , string instanceName );

    ICoreIOCInstanceProvider GetInstanceProvider( Type typeOfInstance
                                                , string instanceName
                                                , eCoreIOCNameResolving nameResolving );
}
