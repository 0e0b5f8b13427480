/*
 * Returns a DateTime's year as counted by the Calendar of the given or current culture, which can
 * differ from DateTime.Year for non-Gregorian calendars.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeYearConverter : CoreValueConverter<DateTime, Int32>, ICoreDateTimeYearConverter
    {
        public override Int32 Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            return (culture ?? CurrentCulture()).Calendar.GetYear(value);
        }
    }
}
