/*
 * Bootstrapper module contract with three registration hooks, one each for the owner token
 * factory, its adapter and its initiator, all writing into one ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkOwnerTokenFactoryBootstrapperModule
  {
    void RegisterOwnerTokenFactoryAdapter(ICoreIOCRegistry registry);
    void RegisterOwnerTokenFactoryInitiator(ICoreIOCRegistry registry);
    void RegisterOwnerTokenFactory(ICoreIOCRegistry registry);
  }
}
