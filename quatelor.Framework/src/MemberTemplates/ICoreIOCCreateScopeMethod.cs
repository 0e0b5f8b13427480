/*
 * Creates a scope, returned as an ICoreOwnerToken that wraps an ICoreIOCFactory, and inherits
 * ICoreIOCIsScopeProperty. Overloads optionally take CoreIOCParameter values and a registry
 * callback. That callback is either an Action or a Func that returns an IDisposable.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCreateScopeMethod : ICoreIOCIsScopeProperty {

    ICoreOwnerToken<ICoreIOCFactory> CreateScope();

    ICoreOwnerToken<ICoreIOCFactory> CreateScope( params CoreIOCParameter[] parameters );

    ICoreOwnerToken<ICoreIOCFactory> CreateScope( Action<ICoreIOCRegistry> configure );

    ICoreOwnerToken<ICoreIOCFactory> CreateScope( Action<ICoreIOCRegistry> configure
                                                , params CoreIOCParameter[] parameters );

    /// <summary>
    /// A lambda that returns an IDisposable selects this overload, while a lambda without a return
    /// value binds to the Action form.
    /// </summary>
    ICoreOwnerToken<ICoreIOCFactory> CreateScope( Func<ICoreIOCRegistry, IDisposable> configure );

    ICoreOwnerToken<ICoreIOCFactory> CreateScope( Func<ICoreIOCRegistry, IDisposable> configure
                                                , params CoreIOCParameter[] parameters );
}
