/*
 * Sets up serialization in the IOC registry in three stages. RegisterDependencyModules declares
 * the stream, string-writer and segment pools, the instance-pool and owner-token factories and the
 * var-int helper as modules this one depends on. The register steps add four format classes, a
 * length-prefix processor provider, three length-prefix processors and the serializer provider,
 * each as a singleton. The initialize steps then resolve the provider and map content types and
 * file extensions onto its JSON and XML formats. SetupDependencies fixes the order that matters:
 * the provider is registered after the formats, and both mapping steps run after
 * InitSerializerProvider.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkSerializerBootstrapperModule))]
public class CoreFrameworkSerializerBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkSerializerBootstrapperModule
{
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null)
        {
            throw new ArgumentNullException("moduleRegistry");
        }
        // Each Register call returns a value that exposes CoreFramework() again, so all six module
        // registrations chain in one expression.
        moduleRegistry.CoreFramework().RegisterHelperStreamInstancePoolModule()
            .CoreFramework().RegisterInstancePoolFactoryModule()
            .CoreFramework().RegisterOwnerTokenFactoryModule()
            .CoreFramework().RegisterStreamSegmentInstancePoolModule()
            .CoreFramework().RegisterStringWriterInstancePoolModule()
            .CoreFramework().RegisterVarIntHelperModule();
    }

    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(RegisterSerializerFormats);
        yield return this.Step(RegisterSerializerLengthPrefixProcessorProvider);
        yield return this.Step(RegisterSerializerLengthPrefixProcessors);
        yield return this.Step(RegisterSerializerProvider);
    }

    protected override IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps()
    {
        yield return this.Step(InitSerializerProvider);
        yield return this.Step(MapJsonSerializer);
        yield return this.Step(MapXmlSerializer);
    }

    protected override void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
    {
        if (dependencyTracker == null)
        {
            throw new ArgumentNullException("dependencyTracker");
        }
        // Adds two ordering rules. The provider registration follows the format registrations, and
        // both mapping steps follow InitSerializerProvider.
        dependencyTracker.Call(this.Step(RegisterSerializerProvider)).After(this.Step(RegisterSerializerFormats));
        dependencyTracker.Call(this.Step(MapJsonSerializer), this.Step(MapXmlSerializer))
        .After(this.Step(InitSerializerProvider));
    }

    public virtual void RegisterSerializerFormats(ICoreIOCRegistry registry)
    {
        if (registry == null)
        {
            throw new ArgumentNullException("registry");
        }
        // The formats are registered under their own concrete types, not an interface, so each
        // resolves by class. A null from TryRegister skips only that one type.
        registry.TryRegister<CoreXmlClassicFormat>()?.AsSingleton();
        registry.TryRegister<CoreXmlDataContractFormat>()?.AsSingleton();
        registry.TryRegister<CoreJsonDataContractFormat>()?.AsSingleton();
        registry.TryRegister<CoreJsonTextFormat>()?.AsSingleton();
    }

    public virtual void RegisterSerializerLengthPrefixProcessorProvider(ICoreIOCRegistry registry)
    {
        if (registry == null)
        {
            throw new ArgumentNullException("registry");
        }
        // Binds the provider interface to CoreSerializerProvider as one shared instance.
        registry.TryRegister<ICoreSerializerLengthPrefixProcessorProvider>()?.AsSingletonOf<CoreSerializerLengthPrefixProcessorProvider>();
    }

    public virtual void RegisterSerializerLengthPrefixProcessors(ICoreIOCRegistry registry)
    {
        if (registry == null)
        {
            throw new ArgumentNullException("registry");
        }
        // Like the formats, the binary, text and var-int processors are singletons registered
        // under their concrete types.
        registry.TryRegister<CoreSerializerLengthPrefixBinaryProcessor>()?.AsSingleton();
        registry.TryRegister<CoreSerializerLengthPrefixTextProcessor>()?.AsSingleton();
        registry.TryRegister<CoreSerializerLengthPrefixVarIntProcessor>()?.AsSingleton();
    }

    public virtual void RegisterSerializerProvider(ICoreIOCRegistry registry)
    {
        if (registry == null)
        {
            throw new ArgumentNullException("registry");
        }
        registry.TryRegister<ICoreSerializerProvider>()?.AsSingletonOf<CoreSerializerProvider>();
    }

    /// <summary>
    /// Initialize step that SetupDependencies places before both mapping steps. It takes the same
    /// factory and lifetime-object arguments as every other initialize step.
    /// </summary>
    public virtual void InitSerializerProvider(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects)
    {
    }

    public virtual void MapJsonSerializer(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects)
    {
        if (factory == null)
        {
            throw new ArgumentNullException("factory");
        }
        if (lifetimeObjects == null)
        {
            throw new ArgumentNullException("lifetimeObjects");
        }
        // Resolves the provider that RegisterSerializerProvider bound as a CoreSerializerProvider
        // singleton.
        ICoreSerializerProvider instanceOf = factory.GetInstanceOf<ICoreSerializerProvider>();
        // The mappings are added only when the provider holds a format under the key "JSON/TEXT".
        // Otherwise the step ends without mapping anything and without an error.
        if (instanceOf.TryGetFormat("JSON/TEXT", out var format))
        {
            // Both JSON content types and the .json extension point at the same format object.
            // TryMap results are ignored, so a mapping that is not added is skipped silently.
            instanceOf.TryMap(new CoreContentType("application/json"), format);
            instanceOf.TryMap(new CoreContentType("text/json"), format);
            instanceOf.TryMap(new CoreFileExtension(".json"), format);
        }
    }

    public virtual void MapXmlSerializer(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects)
    {
        if (factory == null)
        {
            throw new ArgumentNullException("factory");
        }
        if (lifetimeObjects == null)
        {
            throw new ArgumentNullException("lifetimeObjects");
        }
        ICoreSerializerProvider instanceOf = factory.GetInstanceOf<ICoreSerializerProvider>();
        // Same pattern as the JSON step, keyed on "XML". Two XML content types and the .xml
        // extension share one format, and nothing is mapped if the key is absent.
        if (instanceOf.TryGetFormat("XML", out var format))
        {
            instanceOf.TryMap(new CoreContentType("application/xml"), format);
            instanceOf.TryMap(new CoreContentType("text/xml"), format);
            instanceOf.TryMap(new CoreFileExtension(".xml"), format);
        }
    }
}
