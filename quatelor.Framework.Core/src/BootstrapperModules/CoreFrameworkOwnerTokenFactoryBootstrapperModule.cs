/*
 * Registers three owner token components as singletons of their default classes: an adapter, an
 * initiator and the factory itself. GetRegisterSteps yields one step per registration method. Each
 * method follows the same pattern: it rejects a null registry, tries to register the interface
 * with ancestor registries included in the search, and binds the default implementation only when
 * that attempt returns a registration. All three methods are virtual, so a subclass can swap one
 * binding without touching the others.
 */
#nullable enable

using System;
using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    /// <summary>
    /// Represents a default implementation of <see cref="ICoreFrameworkOwnerTokenFactoryBootstrapperModule"/>.
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkOwnerTokenFactoryBootstrapperModule))]
    public class CoreFrameworkOwnerTokenFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkOwnerTokenFactoryBootstrapperModule
    {
        #region CoreBootstrapperModule Members

        /// <inheritdoc cref="CoreBootstrapperModule.GetRegisterSteps()"/>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            // Steps are yielded as adapter, then initiator, then factory. The three methods share
            // no state, so this sequence is the only thing that orders them.
            yield return Step(RegisterOwnerTokenFactoryAdapter);
            yield return Step(RegisterOwnerTokenFactoryInitiator);
            yield return Step(RegisterOwnerTokenFactory);
        }

        #endregion
        #region ICoreFrameworkOwnerTokenFactoryBootstrapperModule Members

        /// <summary>
        /// Registers the owner token factory adapter.
        /// </summary>
        /// <param name="registry">The registry.</param>
        public virtual void RegisterOwnerTokenFactoryAdapter(ICoreIOCRegistry registry)
        {
            if (registry is null)
                throw new ArgumentNullException(nameof(registry));

            // When TryRegister returns null, the null-conditional skips AsSingletonOf and no
            // adapter binding is added.
            registry.TryRegister<ICoreOwnerTokenFactoryAdapter>(eCoreIOCSearchScope.IncludeAncestors)?.AsSingletonOf<CoreOwnerTokenFactoryAdapter>();
        }

        /// <summary>
        /// Registers the owner token factory initiator.
        /// </summary>
        /// <param name="registry">The registry.</param>
        public virtual void RegisterOwnerTokenFactoryInitiator(ICoreIOCRegistry registry)
        {
            if(registry is null)
                throw new ArgumentNullException(nameof(registry));

            registry.TryRegister<ICoreOwnerTokenFactoryInitiator>(eCoreIOCSearchScope.IncludeAncestors)?.AsSingletonOf<CoreOwnerTokenFactoryInitiator>();
        }

        /// <summary>
        /// Registers the owner token factory.
        /// </summary>
        /// <param name="registry">The registry.</param>
        public virtual void RegisterOwnerTokenFactory(ICoreIOCRegistry registry)
        {
            if (registry is null)
                throw new ArgumentNullException(nameof(registry));

            registry.TryRegister<ICoreOwnerTokenFactory>(eCoreIOCSearchScope.IncludeAncestors)?.AsSingletonOf<CoreOwnerTokenFactory>();
        }

        #endregion
    }
}
