/*
 * Declares a bootstrapper module that contributes one registration step and leaves the actual
 * registration to a derived class. GetRegisterSteps wraps the abstract RegisterNativeLibraryLoader
 * as its only step, so each concrete subclass decides what goes into the registry.
 */
#nullable enable

using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    /// <summary>
    /// Represents an abstract default implementation of <see cref="ICoreFrameworkNativeLibraryLoaderBootstrapperModule"/>.
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkNativeLibraryLoaderBootstrapperModule))]
    public abstract class CoreFrameworkNativeLibraryLoaderBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkNativeLibraryLoaderBootstrapperModule
    {
        #region ICoreFrameworkNativeLibraryLoaderBootstrapperModule Members

        /// <inheritdoc cref="ICoreFrameworkNativeLibraryLoaderBootstrapperModule.RegisterNativeLibraryLoader(ICoreIOCRegistry)"/>
        public abstract void RegisterNativeLibraryLoader(ICoreIOCRegistry registry);

        #endregion
        #region CoreBootstrapperModule Members

        /// <inheritdoc cref="CoreBootstrapperModule.GetRegisterSteps()"/>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            // The method group is passed rather than called here, so the derived override runs
            // only when the bootstrapper executes this step with a registry.
            yield return this.Step(RegisterNativeLibraryLoader);
        }

        #endregion
    }
}
