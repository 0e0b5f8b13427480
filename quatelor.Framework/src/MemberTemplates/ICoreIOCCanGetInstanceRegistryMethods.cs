/*
 * Type-based counterpart of the registry CanGetInstanceOf checks. Each inherited CanGetInstance
 * overload is redeclared with new and paired with one that adds an optional NCObject context and
 * an optional fromScope flag.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCanGetInstanceRegistryMethods : ICoreIOCCanGetInstanceMethods {
   new bool CanGetInstance( Type typeOfInstance );

   /// <summary>
   /// A call that passes only the leading arguments binds to the redeclared overload, since C#
   /// prefers the candidate that needs no default values.
   /// </summary>
   bool CanGetInstance( Type typeOfInstance, NCObject context = null, bool fromScope = false );

   new bool CanGetInstance( Type typeOfInstance, string instanceName );

   bool CanGetInstance( Type typeOfInstance, string instanceName, NCObject context = null, bool fromScope = false );

   new bool CanGetInstance( Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving );

   bool CanGetInstance( Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, NCObject context = null, bool fromScope = false );
}
