/*
 * Declares Try-pattern lookups of a single ICoreIOCRegistration for a runtime Type. Overloads
 * combine an optional instance name and an optional eCoreIOCMappingFilter, and a name-resolving
 * mode appears only together with a name, giving six forms. A true result sets the registration;
 * on false it may be null.
 */
using quatelor.Framework.Enums;

using quatelor.Framework.Models;

using System;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetRegistrationMethods {
        bool TryGetRegistration(Type typeOfInstance, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistration(Type typeOfInstance, eCoreIOCMappingFilter filter, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistration(Type typeOfInstance, string instanceName, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistration(Type typeOfInstance, string instanceName, eCoreIOCMappingFilter filter, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistration(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
        bool TryGetRegistration(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter, [MaybeNullWhen(false)] out ICoreIOCRegistration registration);
    }
}
