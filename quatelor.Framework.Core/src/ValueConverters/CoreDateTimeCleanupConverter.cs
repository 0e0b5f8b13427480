/*
 * Converts a DateTime by passing it to a time provider's Cleanup together with the converter's
 * UseUtc setting. The injected constructor requires a provider, and the parameterless one builds a
 * system provider over a process-start provider.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Normalizes a date through the time provider, honoring UseUtc.
    /// </summary>
    public sealed class CoreDateTimeCleanupConverter : CoreValueConverter<DateTime, DateTime>, ICoreDateTimeCleanupConverter
    {
        #region Fields

        private readonly ICoreTimeProvider _timeProvider;

        #endregion

        #region Constructors

        [CoreIOCConstructor]
        public CoreDateTimeCleanupConverter(ICoreTimeProvider timeProvider)
        {
            // Rejecting null here means Convert can always call the provider.
            if (timeProvider == null)
                throw new ArgumentNullException(nameof(timeProvider));
            _timeProvider = timeProvider;
            // UseUtc starts as FALSE, not as an unset state.
            UseUtc = eCoreTriState.False; // Recommended default
        }
        /// <summary>
        /// Used when no provider is supplied.
        /// </summary>
        public CoreDateTimeCleanupConverter() : this(new CoreSystemTimeProvider(new CoreProcessStartTimeProvider()))
        {
        }

        #endregion

        #region ICoreDateTimeCleanupConverter members

        /// <summary>
        /// Read on every Convert call, so changing it affects later conversions.
        /// </summary>
        public eCoreTriState UseUtc { get; set; }

        #endregion

        /// <summary>
        /// The culture and parameter arguments are ignored.
        /// </summary>
        public override DateTime Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            return _timeProvider.Cleanup(value, NCObject.Null, UseUtc);
        }
    }
}
