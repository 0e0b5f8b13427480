/*
 * Lists registrations for a Type as a read-only list of ICoreIOCRegistration. The eight overloads
 * each require the Type and cover all combinations of three optional arguments: an instance name,
 * an eCoreIOCNameResolving mode and an eCoreIOCMappingFilter. These always appear in that order.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetRegistrationsMethods {

   /// <summary>
   /// Unlike GetGenericRegistrations, every overload here requires a Type, so there is no
   /// parameterless form.
   /// </summary>
   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance );

   /// <summary>
   /// This overload and the next differ only in the enum type of their second argument, so the type
   /// of the value passed picks between them.
   /// </summary>
   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance
                                                       , eCoreIOCMappingFilter filter );

   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance
                                                       , eCoreIOCNameResolving nameResolving );

   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance
                                                       , eCoreIOCNameResolving nameResolving
                                                       , eCoreIOCMappingFilter filter );

   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance
                                                       , string instanceName );

   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance
                                                       , string instanceName
                                                       , eCoreIOCMappingFilter filter );

   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance
                                                       , string instanceName
                                                       , eCoreIOCNameResolving nameResolving );

   /// <summary>
   /// The full form, listing Type, name, resolving mode and filter; each shorter overload omits
   /// some of these without reordering the rest.
   /// </summary>
   IReadOnlyList<ICoreIOCRegistration> GetRegistrations( Type typeOfInstance
                                                       , string instanceName
                                                       , eCoreIOCNameResolving nameResolving
                                                       , eCoreIOCMappingFilter filter );
}
