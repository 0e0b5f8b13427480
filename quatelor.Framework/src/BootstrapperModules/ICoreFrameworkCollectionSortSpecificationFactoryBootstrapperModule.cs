/*
 * Defines the bootstrapper module hook that registers the collection sort specification factory in
 * an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule
  {
    void RegisterCollectionSortSpecificationFactory(ICoreIOCRegistry registry);
  }
}
