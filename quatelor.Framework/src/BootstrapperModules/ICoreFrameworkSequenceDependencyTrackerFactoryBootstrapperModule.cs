/*
 * Defines the bootstrapper module hook that registers the sequence dependency tracker factory in
 * an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule
  {
    void RegisterSequenceDependencyTrackerFactory(ICoreIOCRegistry registry);
  }
}
