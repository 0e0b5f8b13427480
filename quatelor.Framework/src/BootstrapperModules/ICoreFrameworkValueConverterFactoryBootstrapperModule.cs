/*
 * Defines the bootstrapper module hook that registers the value converter factories in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkValueConverterFactoryBootstrapperModule
  {
    void RegisterValueConverterFactories(ICoreIOCRegistry registry);
  }
}
