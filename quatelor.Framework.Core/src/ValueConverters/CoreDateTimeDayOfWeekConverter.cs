/*
 * Returns a DateTime's day of week from the Calendar of the given culture, falling back to
 * CurrentCulture() when none is passed.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeDayOfWeekConverter : CoreValueConverter<DateTime, DayOfWeek>, ICoreDateTimeDayOfWeekConverter
    {
        public override DayOfWeek Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            return (culture ?? CurrentCulture()).Calendar.GetDayOfWeek(value);
        }
    }
}
