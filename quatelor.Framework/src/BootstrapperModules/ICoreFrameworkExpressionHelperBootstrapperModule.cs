/*
 * Defines the bootstrapper module hook that registers the expressions helper in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkExpressionHelperBootstrapperModule
  {
    void RegisterExpressionsHelper(ICoreIOCRegistry registry);
  }
}
