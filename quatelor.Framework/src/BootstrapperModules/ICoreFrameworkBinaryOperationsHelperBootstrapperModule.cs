/*
 * Defines the bootstrapper module hook that registers the binary operations helper in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkBinaryOperationsHelperBootstrapperModule
  {
    void RegisterBinaryOperationsHelper(ICoreIOCRegistry registry);
  }
}
