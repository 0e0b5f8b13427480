/*
 * Like procBootstrapperInitialize, but it takes an IServiceProvider in place of the
 * ICoreIOCFactory.
 */
namespace quatelor.Framework.Delegates
{
    using System;

    using quatelor.Framework.MemberTemplates;

    public delegate void procBootstrapperInitialize2(IServiceProvider serviceProvider, ICorePushOne<System.IDisposable> lifetimeObjects);
}
