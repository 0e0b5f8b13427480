/*
 * Defines the bootstrapper module hook that registers the embedded resource accessor in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkEmbeddedResourceAccessorBootstrapperModule
  {
    void RegisterEmbeddedResourceAccessor(ICoreIOCRegistry registry);
  }
}
