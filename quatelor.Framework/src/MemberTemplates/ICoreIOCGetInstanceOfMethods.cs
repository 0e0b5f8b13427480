/*
 * Adds named lookups to the generic GetInstanceOf contracts, optionally with a resolving mode. The
 * non-generic interface accepts any reference type, while the generic one limits requests to
 * TDerivedInstance types derived from TInstance.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetInstanceOfMethods : ICoreGetInstanceOfMethods {

    TInstance GetInstanceOf<TInstance>( string instanceName )
       where TInstance : class;

    TInstance GetInstanceOf<TInstance>( string instanceName
                                      , eCoreIOCNameResolving nameResolving )
       where TInstance : class;
}

/// <summary>
/// TInstance is contravariant, so an ICoreIOCGetInstanceOfMethods&lt;Base&gt; converts to one for a
/// more derived type.
/// </summary>
public interface ICoreIOCGetInstanceOfMethods<in TInstance> : ICoreGetInstanceOfMethods<TInstance> 
   where TInstance : class {

    TDerivedInstance GetInstanceOf<TDerivedInstance>( string instanceName )
       where TDerivedInstance : class, TInstance;

    TDerivedInstance GetInstanceOf<TDerivedInstance>( string instanceName
                                                    , eCoreIOCNameResolving nameResolving )
       where TDerivedInstance : class, TInstance;
}
