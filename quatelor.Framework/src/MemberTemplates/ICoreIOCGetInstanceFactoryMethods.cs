/*
 * Returns an ICoreIOCInstanceFactory for a Type through four overloads: type alone, with a
 * resolving mode, with a name, or with both.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetInstanceFactoryMethods {

    ICoreIOCInstanceFactory GetInstanceFactory( Type typeOfInstance );

    /// <summary>
    /// This overload allows a resolving mode without an instance name, unlike GetInstance and
    /// GetLifetime, which accept the mode only after a name.
    /// </summary>
    ICoreIOCInstanceFactory GetInstanceFactory( Type typeOfInstance
                                              , eCoreIOCNameResolving nameResolving );

    ICoreIOCInstanceFactory GetInstanceFactory( Type typeOfInstance
                                              , string instanceName );

    ICoreIOCInstanceFactory GetInstanceFactory( Type typeOfInstance
                                              , string instanceName
                                              , eCoreIOCNameResolving nameResolving );
}
