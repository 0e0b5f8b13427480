/*
 * Defines the single bootstrapper module hook that registers the event factory in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkEventFactoryBootstrapperModule
  {
    void RegisterEventFactory(ICoreIOCRegistry registry);
  }
}
