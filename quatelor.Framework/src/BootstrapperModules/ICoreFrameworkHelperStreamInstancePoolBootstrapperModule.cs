/*
 * Defines the bootstrapper module hook that registers the helper stream instance pool in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkHelperStreamInstancePoolBootstrapperModule
  {
    void RegisterHelperStreamInstancePool(ICoreIOCRegistry registry);
  }
}
