using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreLoggingTarget
    /// </summary>
    public interface ICoreLoggingTarget : IDisposable, ICoreFlush, ICoreFlushAsync
    {

        /// <summary>
        /// Roles
        /// </summary>
        IReadOnlyList<string> Roles { get; }

        /// <summary>
        /// NumberOfAttachedContexts
        /// </summary>
        int NumberOfAttachedContexts { get; }

        /// <summary>
        /// Attached
        /// </summary>
        void Attached();

        /// <summary>
        /// Detached
        /// </summary>
        void Detached();

        /// <summary>
        /// Append
        /// </summary>
        void Append(ICoreLoggingMessageEntry entry);

        /// <summary>
        /// Append
        /// </summary>
        void Append(ICoreLoggingExceptionEntry entry);

        /// <summary>
        /// Append
        /// </summary>
        void Append(ICoreLoggingExceptionMessageEntry entry);

    }

}
