/*
 * Log entry that carries only a message alongside the shared fields from CoreLoggingEntry. Unlike
 * in the exception entries, its session id parameter is nullable, and the message is stored
 * without a null check.
 */
using System.Collections.Generic;
using System.Globalization;
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal sealed class CoreLoggingMessageEntry : CoreLoggingEntry, ICoreLoggingMessageEntry
    {
        public string Message { get; }


        internal CoreLoggingMessageEntry(
            string? sessionId,
            ICoreLoggingEvent loggingEvent,
            CoreLoggingTime loggingTime,
            string message,
            ICoreLoggingCallerInfo? callerInfo,
            string[]? tags,
            byte[][]? data,
            IReadOnlyDictionary<string, string>? properties,
            CultureInfo cultureInfo)
            : base(sessionId, loggingEvent, loggingTime, callerInfo, tags, data, properties, cultureInfo) => Message = message;
    }
}
