/*
 * Defines the bootstrapper module hook that registers the data size helper in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkDataSizeHelperBootstrapperModule
  {
    void RegisterDataSizeHelper(ICoreIOCRegistry registry);
  }
}
