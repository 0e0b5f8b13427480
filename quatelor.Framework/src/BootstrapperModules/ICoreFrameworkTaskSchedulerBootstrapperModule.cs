/*
 * Bootstrapper module contract with four hooks that register the task scheduler operator factories
 * and a default one, then the task schedulers and a default scheduler, in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkTaskSchedulerBootstrapperModule
  {
    void RegisterTaskSchedulerOperatorFactories(ICoreIOCRegistry registry);
    void RegisterDefaultTaskSchedulerOperatorFactory(ICoreIOCRegistry registry);
    void RegisterTaskSchedulers(ICoreIOCRegistry registry);
    void RegisterDefaultTaskScheduler(ICoreIOCRegistry registry);
  }
}
