/*
 * Bootstrapper module contract with three hooks registering the hash processor provider, the hash
 * processors and a default hash processor in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkHashProcessorProviderBootstrapperModule
  {
    void RegisterHashProcessorProvider(ICoreIOCRegistry registry);
    void RegisterHashProcessors(ICoreIOCRegistry registry);
    void RegisterDefaultHashProcessor(ICoreIOCRegistry registry);
  }
}
