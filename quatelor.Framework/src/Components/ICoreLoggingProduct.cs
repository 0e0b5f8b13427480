using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreLoggingProduct
    /// </summary>
    public interface ICoreLoggingProduct : ICoreLoggingProductParameters, ICoreLoggingContextProperty
    {

        /// <summary>
        /// Events
        /// </summary>
        IReadOnlyList<ICoreLoggingEvent> Events { get; }

        /// <summary>
        /// RegisterEvent
        /// </summary>
        public ICoreLoggingEvent RegisterEvent(string eventName, eCoreLoggingLevel level, NCObject? eventInfo = null, int? eventCode = null, eCorePriority5? priority = null, Uri? eventLink = null, bool? isEnabled = null, bool throwErrorIfDuplicateAndDifferent = true);

        /// <summary>
        /// RegisterEvent
        /// </summary>
        public ICoreLoggingEvent RegisterEvent(CoreLoggingEventOptions options, bool throwErrorIfDuplicateAndDifferent = true);

        /// <summary>
        /// RegisterMissingEvents
        /// </summary>
        int RegisterMissingEvents<TEntry>(IEnumerable<TEntry> entries, Func<TEntry, string> eventName, Func<TEntry, eCoreLoggingLevel> level, NCObject? eventInfo = null, Func<TEntry, int>? eventCode = null, Func<TEntry, eCorePriority5>? priority = null, Func<TEntry, Uri?>? eventLink = null, Func<TEntry, bool>? isEnabled = null);

        /// <summary>
        /// RegisterMissingEvents
        /// </summary>
        public int RegisterMissingEvents<TEntry>(IEnumerable<TEntry> entries, Func<TEntry, CoreLoggingEventOptions> options);

        /// <summary>
        /// TryGetEvent
        /// </summary>
        bool TryGetEvent(int eventCode, [MaybeNullWhen(false)] out ICoreLoggingEvent loggingEvent);
        
        /// <summary>
        /// TryGetEvent
        /// </summary>
        bool TryGetEvent(string eventName, [MaybeNullWhen(false)] out ICoreLoggingEvent loggingEvent);

        /// <summary>
        /// Override
        /// </summary>
        ICoreLoggingProduct Override(NCObject? info = null, int? productCode = null, string? productName = null);

    }

}
