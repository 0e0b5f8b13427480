/*
 * Extends the Type-based GetInstance with overloads that add an instance name and then an
 * eCoreIOCNameResolving mode.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetInstanceMethods : ICoreGetInstanceMethods {
    object GetInstance( Type typeOfInstance
                      , string instanceName );

    object GetInstance( Type typeOfInstance 
                      , string instanceName
                       , eCoreIOCNameResolving nameResolving );
}
