/*
 * Bootstrapper module contract for serialization. Four Register methods add the serializer
 * formats, the length prefix processor provider, its processors and the serializer provider to an
 * ICoreIOCRegistry, and three factory-based methods initialize the provider and map JSON and XML
 * serializers.
 */
using System;

using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkSerializerBootstrapperModule
  {
    void RegisterSerializerFormats(ICoreIOCRegistry registry);
    void RegisterSerializerLengthPrefixProcessorProvider(ICoreIOCRegistry registry);
    void RegisterSerializerLengthPrefixProcessors(ICoreIOCRegistry registry);
    void RegisterSerializerProvider(ICoreIOCRegistry registry);
    void InitSerializerProvider(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);
    /// <summary>
    /// The two Map methods share InitSerializerProvider's signature: an ICoreIOCFactory plus an
    /// ICorePushOne&lt;IDisposable&gt; for lifetime objects.
    /// </summary>
    void MapJsonSerializer(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);
    void MapXmlSerializer(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);
  }
}
