/*
 * Log entry that carries both an exception and a message, with the shared fields passed on to
 * CoreLoggingEntry. Session id, event, exception and message are typed non-nullable, yet the
 * constructor performs no null checks and stores whatever the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal sealed class CoreLoggingExceptionMessageEntry : CoreLoggingEntry, ICoreLoggingExceptionMessageEntry
    {
        public Exception Exception { get; }

        public string Message { get; }


        internal CoreLoggingExceptionMessageEntry(
            string sessionId,
            ICoreLoggingEvent loggingEvent,
            CoreLoggingTime loggingTime,
            Exception exception,
            string message,
            ICoreLoggingCallerInfo? callerInfo,
            string[]? tags,
            byte[][]? data,
            IReadOnlyDictionary<string, string>? properties,
            CultureInfo cultureInfo)
            : base(sessionId, loggingEvent, loggingTime, callerInfo, tags, data, properties, cultureInfo)
        {
            Exception = exception;

            Message = message;
        }
    }
}
