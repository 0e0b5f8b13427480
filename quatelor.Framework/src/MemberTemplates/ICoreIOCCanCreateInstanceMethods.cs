/*
 * Asks whether an instance of a Type can be created, with overloads that add an instance name and
 * then an eCoreIOCNameResolving mode.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCanCreateInstanceMethods {
    bool CanCreateInstance( Type typeOfInstance );

    bool CanCreateInstance( Type typeOfInstance, string instanceName );

    bool CanCreateInstance( Type typeOfInstance
                          , string instanceName
                          , eCoreIOCNameResolving nameResolving );
}
