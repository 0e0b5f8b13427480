/*
 * Returns the month number of a DateTime as the Calendar of the given culture, or of
 * CurrentCulture(), reports it, so non-Gregorian calendars can give other numbers than
 * DateTime.Month.
 */
using quatelor.Framework.Attributes;
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeMonthValueConverter : CoreValueConverter<DateTime, Int32>, ICoreDateTimeMonthValueConverter
    {
        #region ICoreDateTimeMonthValueConverter members

        public override Int32 Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            return (culture ?? CurrentCulture()).Calendar.GetMonth(value);
        }

        #endregion
    }
}
