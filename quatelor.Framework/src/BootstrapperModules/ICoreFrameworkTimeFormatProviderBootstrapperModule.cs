/*
 * Defines the bootstrapper module hook that registers the time format provider in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkTimeFormatProviderBootstrapperModule
  {
    void RegisterTimeFormatProvider(ICoreIOCRegistry registry);
  }
}
