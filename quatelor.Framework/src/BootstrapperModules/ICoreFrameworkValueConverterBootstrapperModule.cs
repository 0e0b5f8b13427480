/*
 * Defines the bootstrapper module hook that registers the value converters in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkValueConverterBootstrapperModule
  {
    void RegisterValueConverters(ICoreIOCRegistry registry);
  }
}
