/*
 * Asks whether an instance of a Type can be obtained, optionally by name and with an
 * eCoreIOCNameResolving mode.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCanGetInstanceMethods {
    bool CanGetInstance( Type typeOfInstance );

    bool CanGetInstance( Type typeOfInstance, string instanceName );

    bool CanGetInstance( Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving );
}
