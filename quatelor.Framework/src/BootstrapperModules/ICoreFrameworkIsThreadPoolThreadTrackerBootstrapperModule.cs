/*
 * Defines the bootstrapper module hook that registers the thread pool thread tracker in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule
  {
    void RegisterIsThreadPoolThreadTracker(ICoreIOCRegistry registry);
  }
}
