/*
 * Defines the bootstrapper module hook that registers the stream segment instance pool in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkStreamSegmentInstancePoolBootstrapperModule
  {
    void RegisterStreamSegmentInstancePool(ICoreIOCRegistry registry);
  }
}
