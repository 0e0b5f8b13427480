/*
 * Defines the bootstrapper module hook that registers the time provider in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkTimeProviderBootstrapperModule
  {
    void RegisterTimeProvider(ICoreIOCRegistry registry);
  }
}
