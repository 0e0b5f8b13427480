/*
 * Defines the bootstrapper module hook that registers the HTTP content serializer provider in an
 * ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkHttpContentSerializerBootstrapperModule
  {
    void RegisterHttpContentSerializerProvider(ICoreIOCRegistry registry);
  }
}
