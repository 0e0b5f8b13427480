/*
 * Bootstrapper module contract with three registration hooks, one each for the command factory,
 * its adapter and its initiator, all writing into the same ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkCommandFactoryBootstrapperModule
  {
    void RegisterCommandFactoryAdapter(ICoreIOCRegistry registry);
    void RegisterCommandFactoryInitiator(ICoreIOCRegistry registry);
    void RegisterCommandFactory(ICoreIOCRegistry registry);
  }
}
