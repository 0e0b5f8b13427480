/*
 * Defines the bootstrapper module hook that registers the var int helper in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkVarIntHelperBootstrapperModule
  {
    void RegisterVarIntHelper(ICoreIOCRegistry registry);
  }
}
