/*
 * Defines the bootstrapper module hook that registers the event handler interrupt registry in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkEventHandlerInterruptRegistryBootstrapperModule
  {
    void RegisterEventHandlerInterruptRegistry(ICoreIOCRegistry registry);
  }
}
