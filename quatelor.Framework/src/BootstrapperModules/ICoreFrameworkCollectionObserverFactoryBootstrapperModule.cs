/*
 * Defines the bootstrapper module hook that registers the collection observer factory in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkCollectionObserverFactoryBootstrapperModule
  {
    void RegisterCollectionObserverFactory(ICoreIOCRegistry registry);
  }
}
