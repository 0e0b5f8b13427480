/*
 * Defines an umbrella framework module and a native library loader module. The umbrella module
 * declares no register steps of its own. It pulls in the core framework modules as dependencies,
 * grouped into separate chained statements: collections, general helpers and factories, IOC,
 * logging, serialization, and threading. The loader module derives from
 * CoreFrameworkNativeLibraryLoaderBootstrapperModule and overrides both its dependency list and
 * its register method. It picks a loader implementation by operating system at the time the
 * register method runs.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Helpers;

#endregion

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Adding this module requests every core framework module listed below through its dependency
/// list.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkBootstrapperModule))]
public class CoreFrameworkBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkBootstrapperModule
{
    /// <summary>
    /// The null check throws ArgumentNullException before any module is requested.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if(moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));
        // These are the four collection modules. The observer and sort specification modules in
        // Collections.cs also request some of these, so the same module can be requested along
        // more than one path.
        _ = moduleRegistry.CoreFramework()
                          .RegisterCollectionFactoryModule().CoreFramework()
                          .RegisterCollectionHelperModule().CoreFramework()
                          .RegisterCollectionObserverFactoryModule().CoreFramework()
                          .RegisterCollectionSortSpecificationFactoryModule();
        // These thirty helper, factory, instance pool and provider modules are listed
        // alphabetically. Both RegisterValueConverterModule and
        // RegisterValueConverterFactoryModule are requested, as separate entries.
        _ = moduleRegistry.CoreFramework()
                          .RegisterBinaryOperationsHelperModule().CoreFramework()
                          .RegisterBootstrapperHostProviderModule().CoreFramework()
                          .RegisterCommandFactoryModule().CoreFramework()
                          .RegisterDataSizeHelperModule().CoreFramework()
                          .RegisterEmbeddedResourceAccessorModule().CoreFramework()
                          .RegisterEventFactoryModule().CoreFramework()
                          .RegisterEventHandlerInterruptRegistryModule().CoreFramework()
                          .RegisterExpressionHelperModule().CoreFramework()
                          .RegisterHashProcessorProviderModule().CoreFramework()
                          .RegisterHelperStreamInstancePoolModule().CoreFramework()
                          .RegisterInstancePoolFactoryModule().CoreFramework()
                          .RegisterNativeLibraryLoaderModule().CoreFramework()
                          .RegisterObserverFactoryModule().CoreFramework()
                          .RegisterOwnerTokenFactoryModule().CoreFramework()
                          .RegisterProcessStartTimeProviderModule().CoreFramework()
                          .RegisterPropertyObserverFactoryModule().CoreFramework()
                          .RegisterRandomDataProviderModule().CoreFramework()
                          .RegisterReflectionHelperModule().CoreFramework()
                          .RegisterSequenceDependencyTrackerFactoryModule().CoreFramework()
                          .RegisterStreamFactoryModule().CoreFramework()
                          .RegisterStreamSegmentInstancePoolModule().CoreFramework()
                          .RegisterStringPatternPredicateFactoryModule().CoreFramework()
                          .RegisterStringWriterInstancePoolModule().CoreFramework()
                          .RegisterSuspendableRelayFactoryModule().CoreFramework()
                          .RegisterTimeFormatProviderModule().CoreFramework()
                          .RegisterTimeProviderModule().CoreFramework()
                          .RegisterTupleComparerFactoryModule().CoreFramework()
                          .RegisterValueConverterModule().CoreFramework()
                          .RegisterValueConverterFactoryModule().CoreFramework()
                          .RegisterVarIntHelperModule();
        // IOC and logging are each requested in a single-call statement of their own.
        _ = moduleRegistry.CoreFramework()
                          .RegisterIocModule();
        _ = moduleRegistry.CoreFramework()
                          .RegisterLoggingModule();
        // The serializer module is requested first, then the HTTP content serializer module in the
        // same chain.
        _ = moduleRegistry.CoreFramework()
                          .RegisterSerializerModule().CoreFramework()
                          .RegisterHttpContentSerializerModule();
        // Threading and scheduling modules: debouncer, dispatchers and signals, thread pool thread
        // tracking, locks, tasks, task scheduler, threads and the thread pool.
        _ = moduleRegistry.CoreFramework()
                          .RegisterDebouncerFactoryModule().CoreFramework()
                          .RegisterDispatcherFactoryModule().CoreFramework()
                          .RegisterDispatcherSignalFactoryModule().CoreFramework()
                          .RegisterIsThreadPoolThreadTrackerModule().CoreFramework()
                          .RegisterLockFactoryModule().CoreFramework()
                          .RegisterTaskFactoryModule().CoreFramework()
                          .RegisterTaskSchedulerModule().CoreFramework()
                          .RegisterThreadFactoryModule().CoreFramework()
                          .RegisterThreadPoolModule();
    }
}

/// <summary>
/// The attribute ties this class to ICoreFrameworkNativeLibraryLoaderBootstrapperModule. It keeps
/// the base loader module's members except the two overridden below.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkNativeLibraryLoaderBootstrapperModule))]
public class CoreFrameworkAutoDetectNativeLibraryLoaderBootstrapperModule : CoreFrameworkNativeLibraryLoaderBootstrapperModule
{
    /// <summary>
    /// base.RegisterDependencyModules is not called. Only the owner token factory module is
    /// requested through this override, and nothing the base lists is added here.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if(moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));
        _ = moduleRegistry.CoreFramework()
                          .RegisterOwnerTokenFactoryModule();
    }

    /// <summary>
    /// The loader is chosen when this register step runs, by asking RuntimeInformation for the
    /// current OS, and that choice is bound as a singleton.
    /// </summary>
    public override void RegisterNativeLibraryLoader(ICoreIOCRegistry registry)
    {
        if(registry == null) throw new ArgumentNullException(nameof(registry));
        var registration = registry.TryRegister<ICoreNativeLibraryLoader>();
        // When TryRegister returns null, the method returns without binding any loader, so neither
        // platform branch runs.
        if(registration == null) return;
        // Windows gets CoreWindowsNativeLibraryLoader. Linux, macOS and every other platform
        // get CoreNativeLibraryLoader, which loads through the runtime.
        if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) registration.AsSingletonOf<CoreWindowsNativeLibraryLoader>();else registration.AsSingletonOf<CoreNativeLibraryLoader>();
    }
}
