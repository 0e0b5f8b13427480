/*
 * Computes the week number of a DateTime from the culture's calendar, week rule and first day of
 * week, so the same date can get different numbers in different cultures.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeWeekOfYearConverter : CoreValueConverter<DateTime, Int32>, ICoreDateTimeWeekOfYearConverter
    {
        public override Int32 Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            culture ??= CurrentCulture();
            Calendar calendar = culture.Calendar;
            DateTimeFormatInfo dtFormat = culture.DateTimeFormat;
            return calendar.GetWeekOfYear(value, dtFormat.CalendarWeekRule, dtFormat.FirstDayOfWeek);
        }
    }
}
