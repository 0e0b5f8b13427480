/*
 * Reports the eCoreIOCLifetime for a Type, optionally narrowed by an instance name and then by an
 * eCoreIOCNameResolving mode.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetLifetimeMethods {

    eCoreIOCLifetime GetLifetime( Type typeOfInstance );

    eCoreIOCLifetime GetLifetime( Type typeOfInstance
                                , string instanceName );

    eCoreIOCLifetime GetLifetime( Type typeOfInstance
                                , string instanceName
                                , eCoreIOCNameResolving nameResolving );
}
