/*
 * Declares Try-pattern overloads that create an instance of a runtime Type. A true result means
 * the out object is set; MaybeNullWhen(false) marks it as possibly null when false is returned.
 * Overloads can add an instance name, then a name-resolving mode, and end with a params array of
 * CoreIOCParameter values.
 */
using quatelor.Framework.Enums;

using quatelor.Framework.Models;

using System;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryCreateInstanceMethods {
        bool TryCreateInstance(Type typeOfInstance, [MaybeNullWhen(false)] out object instance);
        bool TryCreateInstance(Type typeOfInstance, [MaybeNullWhen(false)] out object instance, params CoreIOCParameter[] parameters);
        bool TryCreateInstance(Type typeOfInstance, string instanceName, [MaybeNullWhen(false)] out object instance);
        bool TryCreateInstance(Type typeOfInstance, string instanceName, [MaybeNullWhen(false)] out object instance, params CoreIOCParameter[] parameters);
        bool TryCreateInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out object instance);
        bool TryCreateInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out object instance, params CoreIOCParameter[] parameters);
    }
}
