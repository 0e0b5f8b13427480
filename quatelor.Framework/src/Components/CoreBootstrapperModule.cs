/*
 * Base class for bootstrapper modules. It implements the module interface explicitly, checks
 * arguments for null and forwards each call to a protected virtual method that derived modules
 * override. The defaults register no dependency modules, yield no register or initialize steps and
 * set up no dependencies, so a module overrides only what it needs. The obsolete members build a
 * methods detector lazily, on the first read of AutoDetect, from a generic detector closed over
 * the module's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;


namespace quatelor.Framework.Components
{
    public abstract class CoreBootstrapperModule : ICoreBootstrapperModule
    {
        protected virtual void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
        }


        /// <summary>
        /// Yields nothing by default; overrides can build the steps they return with Step.
        /// </summary>
        protected virtual IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {

            yield break;
        }


        protected virtual IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps()
        {

            yield break;
        }

        [Obsolete("Will be removed in a future release.")]
        protected virtual IEnumerable<procBootstrapperRegister> GetRegisterMethods()
        {

            yield break;
        }

        [Obsolete("Will be removed in a future release.")]
        protected virtual IEnumerable<procBootstrapperInitialize> GetInitializeMethods()
        {

            yield break;
        }


        /// <summary>
        /// Created in the constructor but evaluated only on the first AutoDetect read.
        /// CreateMethodsDetector therefore runs at most once per module, and never if AutoDetect is
        /// not used.
        /// </summary>
        [Obsolete("Will be removed in a future release.")]
        private readonly Lazy<ICoreBootstrapperModuleMethodsDetector> _methodsDetector;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Obsolete("Will be removed in a future release.")]
        protected ICoreBootstrapperModuleMethodsDetector AutoDetect
        {
            get
            {
                return _methodsDetector.Value;
            }
        }


        [Obsolete("Will be removed in a future release.")]
        protected virtual ICoreBootstrapperModuleMethodsDetector CreateMethodsDetector()
        {
            // Closes the generic detector over GetType(), the concrete derived type, not
            // CoreBootstrapperModule. For example, a module MyModule gets
            // CoreBootstrapperModuleMethodsDetector<MyModule>, and this is passed to
            // CreateInstance.
            Type type = typeof(CoreBootstrapperModuleMethodsDetector<>).MakeGenericType(GetType());

            return (ICoreBootstrapperModuleMethodsDetector)type.CreateInstance(this);
        }


        protected CoreBootstrapperModule()
        {
            // The factory is a virtual method, and Lazy defers calling it, so it does not run
            // while the derived class's constructor has not yet run.
            _methodsDetector = new Lazy<ICoreBootstrapperModuleMethodsDetector>(CreateMethodsDetector);
        }


        void ICoreBootstrapperModule.RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {

            if (moduleRegistry is null)
            {
                throw new ArgumentNullException(nameof(moduleRegistry));
            }


            RegisterDependencyModules(moduleRegistry);
        }


        IEnumerable<ICoreIOCRegisterStep> ICoreBootstrapperModule.GetRegisterSteps()
        {

            return GetRegisterSteps();
        }


        IEnumerable<ICoreIOCInitializeStep> ICoreBootstrapperModule.GetInitializeSteps()
        {

            return GetInitializeSteps();
        }


        [Obsolete("Will be removed in a future release.")]
        IEnumerable<procBootstrapperRegister> ICoreBootstrapperModule.GetRegisterMethods()
        {

            return GetRegisterMethods();
        }


        [Obsolete("Will be removed in a future release.")]
        IEnumerable<procBootstrapperInitialize> ICoreBootstrapperModule.GetInitializeMethods()
        {

            return GetInitializeMethods();
        }


        /// <summary>
        /// Wraps a method of the module into a step; steps of the same method are equal.
        /// </summary>
        protected ICoreIOCRegisterStep Step(procBootstrapperRegister register) => new CoreIOCRegisterStep(register);

        /// <summary>
        /// Both initialize delegate shapes are wrapped into the same step type.
        /// </summary>
        protected ICoreIOCInitializeStep Step(procBootstrapperInitialize initialize) => new CoreIOCInitializeStep(initialize);

        protected ICoreIOCInitializeStep Step(procBootstrapperInitialize2 initialize) => new CoreIOCInitializeStep(initialize);


        protected virtual void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
        {
        }


        void ICoreBootstrapperModule.SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
        {

            if (dependencyTracker is null)
            {
                throw new ArgumentNullException(nameof(dependencyTracker));
            }


            SetupDependencies(dependencyTracker);
        }
    }
}
