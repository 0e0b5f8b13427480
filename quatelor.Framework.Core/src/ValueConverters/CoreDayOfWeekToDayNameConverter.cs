using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Gives the culture's name of a day; Offset moves the day first, so 1 turns Sunday into
    /// Monday.
    /// </summary>
    public sealed class CoreDayOfWeekToDayNameConverter : CoreValueConverter<DayOfWeek, string>, ICoreDayOfWeekToDayNameConverter
    {
        public bool UseAbbreviatedNames { get; set; }

        public int Offset { get; set; }

        public override string Convert(DayOfWeek value, CultureInfo culture = null, object parameter = null)
        {
            var day = (DayOfWeek)((((int)value + Offset) % 7 + 7) % 7);
            var format = (culture ?? CurrentCulture()).DateTimeFormat;
            return UseAbbreviatedNames ? format.GetAbbreviatedDayName(day) : format.GetDayName(day);
        }
    }
}
