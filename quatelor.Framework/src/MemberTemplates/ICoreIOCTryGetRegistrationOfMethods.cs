/*
 * Generic mirror of the Type-based registration lookups, with the same six combinations of
 * instance name, name-resolving mode and mapping filter. Unlike GetRegistrationsOf, TInstance here
 * has no class constraint, so value types are accepted as type arguments. On false the out
 * registration may be null.
 */
using quatelor.Framework.Enums;

using quatelor.Framework.Models;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetRegistrationOfMethods {
        bool TryGetRegistrationOf<TInstance>([MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistrationOf<TInstance>(eCoreIOCMappingFilter filter, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistrationOf<TInstance>(string instanceName, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistrationOf<TInstance>(string instanceName, eCoreIOCMappingFilter filter, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistrationOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistrationOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
    }
}
