/*
 * Extends the generic CanGetInstanceOf checks with an optional NCObject context and an optional
 * fromScope flag. Each inherited overload is redeclared with new, next to its extended form.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCanGetInstanceOfRegistryMethods : ICoreIOCCanGetInstanceOfMethods {
   new bool CanGetInstanceOf<TInstance>()
      where TInstance : class;

   /// <summary>
   /// Both optional parameters have defaults, so a call with no arguments matches this overload as
   /// well as the one above. C# then picks the one above, because it needs no default values.
   /// </summary>
   bool CanGetInstanceOf<TInstance>( NCObject context = null, bool fromScope = false )
      where TInstance : class;

   new bool CanGetInstanceOf<TInstance>( string instanceName )
      where TInstance : class;

   bool CanGetInstanceOf<TInstance>( string instanceName, NCObject context = null, bool fromScope = false )
      where TInstance : class;

   new bool CanGetInstanceOf<TInstance>( string instanceName, eCoreIOCNameResolving nameResolving )
      where TInstance : class;

   bool CanGetInstanceOf<TInstance>( string instanceName, eCoreIOCNameResolving nameResolving, NCObject context = null, bool fromScope = false )
      where TInstance : class;
}
