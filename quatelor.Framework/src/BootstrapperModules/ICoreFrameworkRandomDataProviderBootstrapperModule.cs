/*
 * Defines the bootstrapper module hook that registers the random data provider in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkRandomDataProviderBootstrapperModule
  {
    void RegisterRandomDataProvider(ICoreIOCRegistry registry);
  }
}
