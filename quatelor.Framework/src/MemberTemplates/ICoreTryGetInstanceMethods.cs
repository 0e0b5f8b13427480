/*
 * Base Try lookup by runtime Type; on false the out instance may be null.
 */
using System;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTryGetInstanceMethods {
        bool TryGetInstance(Type typeOfInstance, [MaybeNullWhen(false)] out object instance);
    }
}
