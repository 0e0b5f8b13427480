/*
 * Log entry for an exception without a separate message; it adds the exception to the shared
 * fields passed to CoreLoggingEntry. Its session id and event parameters are non-nullable, unlike
 * the base's, but nothing here checks them or the exception for null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal sealed class CoreLoggingExceptionEntry : CoreLoggingEntry, ICoreLoggingExceptionEntry
    {
        public Exception Exception { get; }


        internal CoreLoggingExceptionEntry(
            string sessionId,
            ICoreLoggingEvent loggingEvent,
            CoreLoggingTime loggingTime,
            Exception exception,
            ICoreLoggingCallerInfo? callerInfo,
            string[]? tags,
            byte[][]? data,
            IReadOnlyDictionary<string, string>? properties,
            CultureInfo cultureInfo)
            : base(sessionId, loggingEvent, loggingTime, callerInfo, tags, data, properties, cultureInfo) => Exception = exception;
    }
}
