/*
 * Encodes a DateTime as Year * 12 + Month - 1 and decodes that count back to midnight on the first
 * of the month, dropping the day and the time.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeMonthIndexConverter : CoreValueConverter<DateTime, Int32>, ICoreDateTimeMonthIndexConverter
    {
        #region ICoreDateTimeMonthIndexConverter members

        public override Boolean CanConvertBack => true;

        public override Int32 Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            return value.Month - 1 + (value.Year * 12);
        }

        public override DateTime ConvertBack(Int32 value, CultureInfo? culture = null, Object? parameter = null)
        {
            // DivRem yields the year, with the zero-based month as the remainder: 62 gives year 5
            // and remainder 2, so month 3.
            return new DateTime(Math.DivRem(value, 12, out Int32 month), month + 1, 1, 0, 0, 0);
        }

        #endregion

    }
}
