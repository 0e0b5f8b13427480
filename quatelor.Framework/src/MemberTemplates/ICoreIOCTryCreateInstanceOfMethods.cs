/*
 * Generic counterpart of the Type-based create methods. TInstance, limited to reference types,
 * fixes the type at compile time, and the out value is typed as TInstance. Each overload returns
 * true when it yields an instance; on false the out value may be null. Optional inputs are an
 * instance name, a name-resolving mode and a params array of CoreIOCParameter.
 */
using quatelor.Framework.Enums;

using quatelor.Framework.Models;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryCreateInstanceOfMethods {
        bool TryCreateInstanceOf<TInstance>([MaybeNullWhen(false)] out TInstance instance) where TInstance : class;
        /// <summary>
        /// The params array must come last, so it follows the out parameter here.
        /// </summary>
        bool TryCreateInstanceOf<TInstance>([MaybeNullWhen(false)] out TInstance instance, params CoreIOCParameter[] parameters) where TInstance : class;
        bool TryCreateInstanceOf<TInstance>(string instanceName, [MaybeNullWhen(false)] out TInstance instance) where TInstance : class;
        bool TryCreateInstanceOf<TInstance>(string instanceName, [MaybeNullWhen(false)] out TInstance instance, params CoreIOCParameter[] parameters) where TInstance : class;
        bool TryCreateInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out TInstance instance) where TInstance : class;
        bool TryCreateInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out TInstance instance, params CoreIOCParameter[] parameters) where TInstance : class;
    }
}
