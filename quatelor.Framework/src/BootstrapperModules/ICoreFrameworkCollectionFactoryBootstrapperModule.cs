/*
 * Defines the bootstrapper module hook that registers the collection factory in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkCollectionFactoryBootstrapperModule
  {
    void RegisterCollectionFactory(ICoreIOCRegistry registry);
  }
}
