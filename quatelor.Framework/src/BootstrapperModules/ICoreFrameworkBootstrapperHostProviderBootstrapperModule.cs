/*
 * Defines the bootstrapper module hook that registers the bootstrapper host provider in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkBootstrapperHostProviderBootstrapperModule
  {
    void RegisterBootstrapperHostProvider(ICoreIOCRegistry registry);
  }
}
