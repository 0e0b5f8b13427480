/*
 * Declares Try-pattern lookups of an ICoreIOCInstanceFactory for a runtime Type. A lookup can be
 * narrowed by an instance name, by an eCoreIOCNameResolving mode, or by both. A true result means
 * the out factory is set; on false it may be null.
 */
using quatelor.Framework.Components;

using quatelor.Framework.Enums;

using System;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetInstanceFactoryMethods {
        bool TryGetInstanceFactory(Type typeOfInstance, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory instanceFactory);
        bool TryGetInstanceFactory(Type typeOfInstance, string instanceName, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory instanceFactory);
        bool TryGetInstanceFactory(Type typeOfInstance, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory instanceFactory);
        bool TryGetInstanceFactory(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory instanceFactory);
    }
}
