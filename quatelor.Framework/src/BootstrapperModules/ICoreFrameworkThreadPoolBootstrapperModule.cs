/*
 * Bootstrapper module contract with two hooks that register the thread pools and a default thread
 * pool in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkThreadPoolBootstrapperModule
  {
    void RegisterThreadPools(ICoreIOCRegistry registry);
    void RegisterDefaultThreadPool(ICoreIOCRegistry registry);
  }
}
