/*
 * Bootstrapper module contract for dispatching. Six Register methods put the dispatcher factories,
 * a relay factory, a default factory, thread and UI dispatchers and a default dispatcher into an
 * ICoreIOCRegistry, while InitDefaultDispatcher works on an ICoreIOCFactory instead.
 */
using System;

using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkDispatcherFactoryBootstrapperModule
  {
    void RegisterDispatcherFactories(ICoreIOCRegistry registry);
    void RegisterDispatcherRelayFactory(ICoreIOCRegistry registry);
    void RegisterDefaultDispatcherFactory(ICoreIOCRegistry registry);
    void RegisterThreadDispatcher(ICoreIOCRegistry registry);
    void RegisterUiDispatcher(ICoreIOCRegistry registry);
    void RegisterDefaultDispatcher(ICoreIOCRegistry registry);
    /// <summary>
    /// Unlike the Register hooks it receives a factory, plus an ICorePushOne&lt;IDisposable&gt;
    /// through which it can hand over IDisposable objects.
    /// </summary>
    void InitDefaultDispatcher(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);
  }
}
