/*
 * Returns the time elapsed since midnight of a DateTime, ignoring its date, its Kind and the
 * culture argument.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeTimeOfDayConverter : CoreValueConverter<DateTime, TimeSpan>, ICoreDateTimeTimeOfDayConverter
    {
        public override TimeSpan Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            return value.TimeOfDay;
        }
    }
}
