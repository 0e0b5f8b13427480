/*
 * Base for log entries that holds the fields every entry kind shares: session id, event, time,
 * caller info, tags, binary data, properties and culture. The constructor only stores what it is
 * given, with no null checks. The arrays and dictionary are reference types stored as passed, so
 * the entry shares them with the caller.
 */
using System.Collections.Generic;
using System.Globalization;
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal abstract class CoreLoggingEntry : ICoreLoggingEntry, ICoreLoggingSessionIdProperty
    {
        public string? SessionId { get; }

        public ICoreLoggingEvent? LoggingEvent { get; }

        public CoreLoggingTime LoggingTime { get; }

        public ICoreLoggingCallerInfo? CallerInfo { get; }


        public string[]? Tags { get; }

        public byte[][]? Data { get; }


        public CultureInfo CultureInfo { get; }


        public IReadOnlyDictionary<string, string>? Properties { get; }


        protected CoreLoggingEntry(
            string? sessionId,
            ICoreLoggingEvent? loggingEvent,
            CoreLoggingTime loggingTime,
            ICoreLoggingCallerInfo? callerInfo,
            string[]? tags,
            byte[][]? data,
            IReadOnlyDictionary<string, string>? properties,
            CultureInfo cultureInfo)
        {
            SessionId = sessionId;

            LoggingEvent = loggingEvent;

            LoggingTime = loggingTime;

            CallerInfo = callerInfo;

            Tags = tags;

            Data = data;

            CultureInfo = cultureInfo;

            Properties = properties;
        }
    }
}
