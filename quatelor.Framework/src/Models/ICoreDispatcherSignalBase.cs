using System;
using System.Collections.Generic;
using System.Reflection;

using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignalBase.
    /// </summary>
    public interface ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Gets the ParameterCount.
        /// </summary>
        Int32 ParameterCount { get; }

        /// <summary>
        /// Gets the ParameterTypes.
        /// </summary>
        IReadOnlyList<Type> ParameterTypes { get; }

        /// <summary>
        /// Gets the ParameterTypeInfos.
        /// </summary>
        IReadOnlyList<TypeInfo> ParameterTypeInfos { get; }

        /// <summary>
        /// Gets a value indicating whether CoalescingSignals.
        /// </summary>
        bool IsCoalescingSignals { get; }

        /// <summary>
        /// Gets the CoalesceMode.
        /// </summary>
        eCoreDispatcherCoalesceMode CoalesceMode { get; }

        /// <summary>
        /// Invokes the generic delegate with parameters.
        /// </summary>
        /// <param name="parameter">Array of Parameter</param>
        void DynamicInvoke(params Object?[] parameter);
    }
}
