/*
 * Defines the bootstrapper module hook that registers the native library loader in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkNativeLibraryLoaderBootstrapperModule
  {
    void RegisterNativeLibraryLoader(ICoreIOCRegistry registry);
  }
}
