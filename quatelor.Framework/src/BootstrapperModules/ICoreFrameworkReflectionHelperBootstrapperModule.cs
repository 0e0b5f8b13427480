/*
 * Defines the bootstrapper module hook that registers the reflection helper in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkReflectionHelperBootstrapperModule
  {
    void RegisterReflectionHelper(ICoreIOCRegistry registry);
  }
}
