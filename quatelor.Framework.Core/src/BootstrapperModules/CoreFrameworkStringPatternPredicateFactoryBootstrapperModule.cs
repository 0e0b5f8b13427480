/*
 * Registers the string pattern services with the IOC registry: two converters that turn LIKE and
 * glob patterns into regular expression patterns, and a factory for string pattern predicates.
 * GetRegisterSteps yields one step per virtual Register method, in this order. Each method first
 * rejects a null registry, then binds its interfaces as singletons only where TryRegister returns
 * a non-null result.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkStringPatternPredicateFactoryBootstrapperModule))]
    public class CoreFrameworkStringPatternPredicateFactoryBootstrapperModule : CoreBootstrapperModule,
        ICoreFrameworkStringPatternPredicateFactoryBootstrapperModule
    {
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            // The steps are built from virtual method groups, so when a subclass overrides one of
            // the Register methods, the step runs that override.
            yield return this.Step(RegisterLikePatternToRegExPatternConverter);
            yield return this.Step(RegisterGlobPatternToRegExPatternConverter);
            yield return this.Step(RegisterStringPatternPredicateFactory);
        }

        public virtual void RegisterLikePatternToRegExPatternConverter(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            registry.TryRegister<ICoreLikePatternToRegExPatternConverter>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreLikePatternToRegExPatternConverter>();
        }

        public virtual void RegisterGlobPatternToRegExPatternConverter(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            registry.TryRegister<ICoreGlobPatternToRegExPatternConverter>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreGlobPatternToRegExPatternConverter>();
        }

        public virtual void RegisterStringPatternPredicateFactory(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            // The generic interface closed over CoreStringPatternPredicate gets the singleton, and
            // the non-generic interface below is routed to it instead of being bound to a class of
            // its own.
            registry
                .TryRegister<ICoreStringPatternPredicateFactory<CoreStringPatternPredicate>>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreStringPatternPredicateFactory>();

            registry.TryRegister<ICoreStringPatternPredicateFactory>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsRouteTo<ICoreStringPatternPredicateFactory<CoreStringPatternPredicate>>();
        }
    }
}
