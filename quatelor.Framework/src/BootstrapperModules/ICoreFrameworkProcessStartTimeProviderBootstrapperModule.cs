/*
 * Bootstrapper module contract for the process start time provider, with one Register hook on an
 * ICoreIOCRegistry and one Init hook taking an ICoreIOCFactory and lifetime objects.
 */
using System;

using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkProcessStartTimeProviderBootstrapperModule
  {
    void RegisterProcessStartTimeProvider(ICoreIOCRegistry registry);
    void InitProcessStartTimeProvider(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);
  }
}
