using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Gives the culture's name of a month from its number, 1 to 12 (or 13 where the calendar has
    /// one).
    /// </summary>
    public sealed class CoreMonthValueToMonthNameConverter : CoreValueConverter<int, string>, ICoreMonthValueToMonthNameConverter
    {
        public bool UseAbbreviatedNames { get; set; }

        public override string Convert(int value, CultureInfo culture = null, object parameter = null)
        {
            var format = (culture ?? CurrentCulture()).DateTimeFormat;
            return UseAbbreviatedNames ? format.GetAbbreviatedMonthName(value) : format.GetMonthName(value);
        }
    }
}
