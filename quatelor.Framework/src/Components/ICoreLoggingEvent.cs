using System;
using System.Runtime.CompilerServices;

using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreLoggingEvent
    /// </summary>
    public interface ICoreLoggingEvent : ICoreLoggingEventParameters, ICoreLoggingLogMethods, ICoreLoggingWithPropertyMethods
    {

        /// <summary>
        /// Product
        /// </summary>
        ICoreLoggingProduct Product { get; }

        /// <summary>
        /// IfEnabled
        /// </summary>
        ICoreLoggingEvent IfEnabled { get; }

        /// <summary>
        /// UseStackTrace
        /// </summary>
        ICoreLoggingLogMethods UseStackTrace { get; }

        /// <summary>
        /// UseSpecificCaller
        /// </summary>
        ICoreLoggingLogMethods UseSpecificCaller(object callerReference, [CallerMemberName] string? callerMemberName = null);

        /// <summary>
        /// Override
        /// </summary>
        ICoreLoggingEvent Override(Action<ICoreLoggingEventParametersOverride> parametersOverride);

    }

}
