/*
 * Replaces its base module's native library loader binding with CoreDummyNativeLibraryLoader and
 * carries the same implicit module interface as that base. Everything else is inherited unchanged.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkNativeLibraryLoaderBootstrapperModule))]
    public class CoreFrameworkDummyNativeLibraryLoaderBootstrapperModule : CoreFrameworkNativeLibraryLoaderBootstrapperModule
    {
    #region ICoreFrameworkNativeLibraryLoaderBootstrapperModule Members

        public override void RegisterNativeLibraryLoader(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            // Same null-conditional pattern as elsewhere: a null from TryRegister leaves no
            // binding.
            registry.TryRegister<ICoreNativeLibraryLoader>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreDummyNativeLibraryLoader>();
        }

    #endregion
    }
}
