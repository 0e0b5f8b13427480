using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Helpers
{
    /// <summary>
    ///     Static helper class for the fluent bootstrapper syntax.
    /// </summary>
    [PublicAPI]
    public static class CoreFrameworkBootstrapperModuleExtensions
    {
        /// <summary>
        ///     Registers the <see cref="quatelor.Framework.BootstrapperModules.ICoreFrameworkCollectionFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterCollectionFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // The result of RegisterModule is returned so calls can be chained.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkCollectionFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkCollectionFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the <see cref="Framework.BootstrapperModules.ICoreFrameworkCollectionHelperBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterCollectionHelperModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // The implementation type comes first and the interface second. Swapping the two type
            // arguments would register the module under the wrong key, and lookups by the
            // interface would not find it.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkCollectionHelperBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkCollectionHelperBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkCollectionObserverFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterCollectionObserverFactoryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This follows the same register pattern as the other methods. The returned
            // registry is what RegisterModule yields, so a chained call keeps working on that same
            // registry instance.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkCollectionObserverFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkCollectionObserverFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterCollectionSortSpecificationFactoryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers CoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule as
            // the ICoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule service.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the <see cref="BootstrapperModules.ICoreFrameworkBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterBaseModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // The base module uses the unprefixed ICoreFrameworkBootstrapperModule interface as
            // its key. That keeps it separate from the more specific module interfaces registered
            // by the other methods.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkBinaryOperationsHelperBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterBinaryOperationsHelperModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // The registration pairs CoreFrameworkBinaryOperationsHelperBootstrapperModule with
            // its own interface. A null selector gives a NullReferenceException when
            // ModuleRegistry is read, because extension methods do not guard their this argument.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkBinaryOperationsHelperBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkBinaryOperationsHelperBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="BootstrapperModules.ICoreFrameworkBootstrapperHostProviderBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterBootstrapperHostProviderModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // The host provider module is registered like the rest. Nothing here checks whether it
            // was registered before, so how a repeated call behaves depends entirely on
            // RegisterModule.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkBootstrapperHostProviderBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkBootstrapperHostProviderBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkCommandFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterCommandFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the command factory module under
            // ICoreFrameworkCommandFactoryBootstrapperModule and hands back the registry so the
            // fluent chain can go on.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkCommandFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkCommandFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkDataSizeHelperBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterDataSizeHelperModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This pairs CoreFrameworkDataSizeHelperBootstrapperModule with its interface key. If
            // a module name changes, both generic arguments must be kept in step.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkDataSizeHelperBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkDataSizeHelperBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkEmbeddedResourceAccessorBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterEmbeddedResourceAccessorModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the embedded resource accessor module.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkEmbeddedResourceAccessorBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkEmbeddedResourceAccessorBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkEventFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterEventFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the event factory module and returns the RegisterModule result for
            // chaining.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkEventFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkEventFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkEventHandlerInterruptRegistryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterEventHandlerInterruptRegistryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the event handler interrupt registry module under its interface,
            // the same way as the other methods.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkEventHandlerInterruptRegistryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkEventHandlerInterruptRegistryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkExpressionHelperBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterExpressionHelperModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the expression helper module. The interface type argument is the key
            // later used to find the module.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkExpressionHelperBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkExpressionHelperBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkHashProcessorProviderBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterHashProcessorProviderModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the hash processor provider module and returns the registry for
            // further fluent calls.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkHashProcessorProviderBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkHashProcessorProviderBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkHelperStreamInstancePoolBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterHelperStreamInstancePoolModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the helper stream instance pool module, using the implementation type
            // first and the interface type second.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkHelperStreamInstancePoolBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkHelperStreamInstancePoolBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkInstancePoolFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterInstancePoolFactoryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the instance pool factory module, following the same pattern as the
            // other pool registrations in this class.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkInstancePoolFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkInstancePoolFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkNativeLibraryLoaderBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <param name="startParameters">
        ///     Optional start parameters as a <see cref="NCObject" />.
        /// </param>
        /// <param name="autoDetect">When True the current platform will be detected and the corresponding module used.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterNativeLibraryLoaderModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector,
            NCObject? startParameters = null,
            bool autoDetect = true)
        {
            // Both branches register under ICoreFrameworkNativeLibraryLoaderBootstrapperModule, so
            // only one loader implementation takes that key per call. With autoDetect true the
            // auto-detecting module is chosen; with false the dummy module is chosen.
            if (autoDetect)
            {
                moduleSelector.ModuleRegistry
                    .RegisterModule<BootstrapperModules.CoreFrameworkAutoDetectNativeLibraryLoaderBootstrapperModule,
                        BootstrapperModules.ICoreFrameworkNativeLibraryLoaderBootstrapperModule>();
            }
            else
            {
                moduleSelector.ModuleRegistry
                    .RegisterModule<BootstrapperModules.CoreFrameworkDummyNativeLibraryLoaderBootstrapperModule,
                        BootstrapperModules.ICoreFrameworkNativeLibraryLoaderBootstrapperModule>();
            }

            // Unlike the other methods, this one discards RegisterModule's result and returns
            // moduleSelector.ModuleRegistry directly, because the registration happens inside a
            // branch.
            return moduleSelector.ModuleRegistry;
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkObserverFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterObserverFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the observer factory module, with the implementation type paired to
            // its interface key.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkObserverFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkObserverFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkOwnerTokenFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterOwnerTokenFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the owner token factory module and returns the registry so more calls
            // can be chained.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkOwnerTokenFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkOwnerTokenFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkProcessStartTimeProviderBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterProcessStartTimeProviderModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the process start time provider module.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkProcessStartTimeProviderBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkProcessStartTimeProviderBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkPropertyObserverFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterPropertyObserverFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the property observer factory module. Any failure from
            // RegisterModule propagates to the caller.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkPropertyObserverFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkPropertyObserverFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkRandomDataProviderBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterRandomDataProviderModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the random data provider module under its own interface key.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkRandomDataProviderBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkRandomDataProviderBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkReflectionHelperBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterReflectionHelperModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the reflection helper module, with the two type arguments kept in
            // implementation-then-interface order.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkReflectionHelperBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkReflectionHelperBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterSequenceDependencyTrackerFactoryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the sequence dependency tracker factory module and returns the
            // RegisterModule result.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkStreamFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterStreamFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the stream factory module under
            // ICoreFrameworkStreamFactoryBootstrapperModule.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkStreamFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkStreamFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkStreamSegmentInstancePoolBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterStreamSegmentInstancePoolModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the stream segment instance pool module, following the same pattern
            // as the other instance pool methods.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkStreamSegmentInstancePoolBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkStreamSegmentInstancePoolBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkStringPatternPredicateFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterStringPatternPredicateFactoryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the string pattern predicate factory module and returns the registry
            // for chaining.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkStringPatternPredicateFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkStringPatternPredicateFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkStringWriterInstancePoolBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterStringWriterInstancePoolModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the string writer instance pool module with its matching interface.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkStringWriterInstancePoolBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkStringWriterInstancePoolBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkSuspendableRelayFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterSuspendableRelayFactoryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the suspendable relay factory module.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkSuspendableRelayFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkSuspendableRelayFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkTimeFormatProviderBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterTimeFormatProviderModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the time format provider module. It is a separate interface key from
            // the time provider module registered below.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkTimeFormatProviderBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkTimeFormatProviderBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkTimeProviderBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterTimeProviderModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the time provider module, which is distinct from the time format
            // provider module registered above.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkTimeProviderBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkTimeProviderBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkTupleComparerFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterTupleComparerFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the tuple comparer factory module under its interface key.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkTupleComparerFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkTupleComparerFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkValueConverterBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterValueConverterModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the value converter module. The value converter factory module has
            // its own, separate registration below.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkValueConverterBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkValueConverterBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkValueConverterFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterValueConverterFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the value converter factory module. It is independent of
            // RegisterValueConverterModule, so each must be called if both are needed.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkValueConverterFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkValueConverterFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkVarIntHelperBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterVarIntHelperModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the VarInt helper module and returns the RegisterModule result.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkVarIntHelperBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkVarIntHelperBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkIocBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterIocModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the IoC module under ICoreFrameworkIocBootstrapperModule, like every
            // other method here.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkIocBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkIocBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkLoggingBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterLoggingModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the logging module and returns the registry for the fluent chain.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkLoggingBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkLoggingBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkSerializerBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterSerializerModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the serializer module. The HTTP content serializer module is
            // registered by a separate method.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkSerializerBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkSerializerBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkHttpContentSerializerBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterHttpContentSerializerModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the HTTP content serializer module, independently of
            // RegisterSerializerModule.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkHttpContentSerializerBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkHttpContentSerializerBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkDebouncerFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterDebouncerFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the debouncer factory module under its interface key.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkDebouncerFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkDebouncerFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkDispatcherFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterDispatcherFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the dispatcher factory module. The dispatcher signal factory module
            // is registered separately below.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkDispatcherFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkDispatcherFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkDispatcherSignalFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterDispatcherSignalFactoryModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the dispatcher signal factory module, independently of the dispatcher
            // factory module.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkDispatcherSignalFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkDispatcherSignalFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry
            RegisterIsThreadPoolThreadTrackerModule(
                this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the thread pool thread tracker module.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkLockFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterLockFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the lock factory module and returns the registry for chaining.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkLockFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkLockFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkTaskFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterTaskFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the task factory module. The task scheduler module has its own
            // registration method.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkTaskFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkTaskFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkTaskSchedulerBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterTaskSchedulerModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the task scheduler module under
            // ICoreFrameworkTaskSchedulerBootstrapperModule.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkTaskSchedulerBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkTaskSchedulerBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkThreadFactoryBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterThreadFactoryModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the thread factory module, with the implementation type paired to its
            // interface.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkThreadFactoryBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkThreadFactoryBootstrapperModule>();
        }

        /// <summary>
        ///     Registers the
        ///     <see cref="Framework.BootstrapperModules.ICoreFrameworkThreadPoolBootstrapperModule" />
        /// </summary>
        /// <param name="moduleSelector">A <see cref="quatelor.Framework.Fluent.CoreFrameworkBootstrapperModuleSelector" /> instance.</param>
        /// <returns>A <see cref="quatelor.Framework.Components.ICoreBootstrapperModuleRegistry" /> instance.</returns>
        public static Framework.Components.ICoreBootstrapperModuleRegistry RegisterThreadPoolModule(
            this Framework.Fluent.CoreFrameworkBootstrapperModuleSelector moduleSelector)
        {
            // This registers the thread pool module and returns the RegisterModule result.
            return moduleSelector.ModuleRegistry
                .RegisterModule<BootstrapperModules.CoreFrameworkThreadPoolBootstrapperModule,
                    BootstrapperModules.ICoreFrameworkThreadPoolBootstrapperModule>();
        }
    }
}
