/*
 * Defines the bootstrapper module hook that registers the string writer instance pool in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkStringWriterInstancePoolBootstrapperModule
  {
    void RegisterStringWriterInstancePool(ICoreIOCRegistry registry);
  }
}
