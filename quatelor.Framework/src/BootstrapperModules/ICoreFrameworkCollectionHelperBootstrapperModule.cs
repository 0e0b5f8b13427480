/*
 * Defines the bootstrapper module hook that registers the collection helper in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkCollectionHelperBootstrapperModule
  {
    void RegisterCollectionHelper(ICoreIOCRegistry registry);
  }
}
