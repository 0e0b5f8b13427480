/*
 * Turns a DateTime into a CoreCalendarWeek by delegating to an ICoreTimeProvider with the given
 * culture or the current one.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeCalendarWeekConverter : CoreValueConverter<DateTime, CoreCalendarWeek>, ICoreDateTimeCalendarWeekConverter
    {
        #region Fields

        private readonly ICoreTimeProvider _timeProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// The injected provider is required; a null argument throws here at construction rather
        /// than on the first Convert.
        /// </summary>
        [CoreIOCConstructor]
        public CoreDateTimeCalendarWeekConverter(ICoreTimeProvider timeProvider)
        {
            if (timeProvider == null)
                throw new ArgumentNullException(nameof(timeProvider));
            _timeProvider = timeProvider;
        }
        /// <summary>
        /// Without injection, this constructor creates a system time provider built on a
        /// process-start provider, so each instance made this way gets its own provider.
        /// </summary>
        public CoreDateTimeCalendarWeekConverter() : this(new CoreSystemTimeProvider(new CoreProcessStartTimeProvider()))
        {
        }

        #endregion

        public override CoreCalendarWeek Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            return _timeProvider.GetWeekOfYear(value, culture ?? CurrentCulture());
        }
    }
}
