/*
 * Resolves an ICoreIOCRegistration to an instance, either as object or as TInstance.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCResolveRegistrationMethods {
        object ResolveRegistration(ICoreIOCRegistration registration);
    }

    public interface ICoreIOCResolveRegistrationMethods<out TInstance> : ICoreIOCResolveRegistrationMethods where TInstance : class {
        /// <summary>
        /// The new modifier hides the base member that returns object, so callers get TInstance
        /// without a cast.
        /// </summary>
        new TInstance ResolveRegistration(ICoreIOCRegistration registration);
    }
}
