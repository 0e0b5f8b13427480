/*
 * Tries to resolve an ICoreIOCRegistration to an instance, as object or, through a separate
 * generic interface that does not extend the non-generic one, as TInstance. On false the out value
 * may be null.
 */
using quatelor.Framework.Models;


using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {
    public interface ICoreIOCTryResolveRegistrationMethods {
        bool TryResolveRegistration(ICoreIOCRegistration registration, [MaybeNullWhen(false)] out object instance);
    }

    public interface ICoreIOCTryResolveRegistrationMethods<TInstance> where TInstance : class {
        bool TryResolveRegistration(ICoreIOCRegistration registration, [MaybeNullWhen(false)] out TInstance instance);
    }
}
