/*
 * Registers a single step that binds ICoreEmbeddedResourceAccessor to a
 * CoreEmbeddedResourceAccessor singleton; the module declares no dependency modules.
 */
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    /// <summary>
    /// The empty primary-constructor list adds no parameters or state, so construction behaves as
    /// for a parameterless class.
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkEmbeddedResourceAccessorBootstrapperModule))]
    public class CoreFrameworkEmbeddedResourceAccessorBootstrapperModule() : CoreBootstrapperModule, ICoreFrameworkEmbeddedResourceAccessorBootstrapperModule
    {
    #region ICoreBootstrapperModule Members

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterEmbeddedResourceAccessor);
        }

    #endregion

    #region ICoreFrameworkEmbeddedResourceAccessorBootstrapperModule Members

        /// <summary>
        /// Public and virtual, so a subclass can override the bound type; a null registry throws
        /// ArgumentNullException.
        /// </summary>
        public virtual void RegisterEmbeddedResourceAccessor(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            // A null result from TryRegister makes the null-conditional skip AsSingletonOf, so
            // nothing is bound.
            registry.TryRegister<ICoreEmbeddedResourceAccessor>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreEmbeddedResourceAccessor>();
        }

    #endregion
    }
}
