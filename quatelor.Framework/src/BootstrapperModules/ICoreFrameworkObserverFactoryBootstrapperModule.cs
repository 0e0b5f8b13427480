/*
 * Defines the bootstrapper module hook that registers the observer factory in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkObserverFactoryBootstrapperModule
  {
    void RegisterObserverFactory(ICoreIOCRegistry registry);
  }
}
