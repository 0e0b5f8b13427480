/*
 * Lists generic registrations as a read-only list of ICoreIOCGenericRegistration. Eleven overloads
 * combine an optional Type, an optional instance name, an optional eCoreIOCNameResolving mode and
 * an optional eCoreIOCMappingFilter. Unlike GetRegistrations, there is a parameterless form, and
 * there are forms that take only a filter or only a resolving mode.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetGenericRegistrationsMethods {

   /// <summary>
   /// This overload takes no Type and no other criterion.
   /// </summary>
   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations();

   /// <summary>
   /// eCoreIOCMappingFilter and eCoreIOCNameResolving are distinct enum types, so this overload and
   /// the next are told apart by the argument's type alone.
   /// </summary>
   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( eCoreIOCMappingFilter filter );

   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( eCoreIOCNameResolving nameResolving );

   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance );

   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance
                                                                     , eCoreIOCMappingFilter filter );

   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance
                                                                     , eCoreIOCNameResolving nameResolving );

   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance
                                                                     , eCoreIOCNameResolving nameResolving
                                                                     , eCoreIOCMappingFilter filter );

   /// <summary>
   /// A name is accepted only together with a Type; no overload takes a name by itself.
   /// </summary>
   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance
                                                                     , string instanceName );

   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance
                                                                     , string instanceName
                                                                     , eCoreIOCMappingFilter filter );

   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance
                                                                     , string instanceName
                                                                     , eCoreIOCNameResolving nameResolving );

   /// <summary>
   /// The longest form orders its arguments as Type, name, resolving mode, filter. Shorter forms
   /// drop arguments but keep this relative order, so for example Type then filter, or Type, name,
   /// resolving mode.
   /// </summary>
   IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations( Type typeOfInstance
                                                                     , string instanceName
                                                                     , eCoreIOCNameResolving nameResolving
                                                                     , eCoreIOCMappingFilter filter );
}
