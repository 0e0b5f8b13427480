using System;
using quatelor.Framework.BootstrapperModules;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components {
    internal sealed partial class CoreCodeGeneratorContext {
        #region Initialization
        /// <summary>
        /// Starts the framework with <see cref="CoreCodeGeneratorBootstrapperModule"/> and takes the
        /// generator's services from its container, which lives until the finalizer disposes the
        /// startup token.
        /// </summary>
        private CoreCodeGeneratorContext()
        {
            try
            {
                var bootstrapper = new CoreBootstrapper();
                bootstrapper.ModuleRegistry.RegisterModule<CoreCodeGeneratorBootstrapperModule>();
                var registry = new CoreIOCRegistry();
                _lifetimeToken = bootstrapper.Startup(registry);
                var factory = registry.Factory;

                _tokenFactory = factory.GetInstanceOf<ICoreOwnerTokenFactory>();
                _codeGeneratorStatePool = new Lazy<ICoreInstancePool<CoreCodeGeneratorState>>(() => factory.GetInstanceOf<ICoreInstancePool<CoreCodeGeneratorState>>());
                _declarationAnalyzerProvider = factory.GetInstanceProviderOf<ICoreDeclarationAnalyzer>();
                _sourceOutputGenerator = new Lazy<ICoreSourceOutputGenerator>(() => factory.GetInstanceOf<ICoreSourceOutputGenerator>());
            }
            catch
            {
                // A context that failed to start has no startup token for the finalizer to dispose.
                GC.SuppressFinalize(this);
                throw;
            }
        }
        #endregion
    }
}
