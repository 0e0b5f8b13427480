/*
 * Declares a DayOfWeek-to-string converter with a bool UseAbbreviatedNames and an integer Offset.
 */
namespace quatelor.Framework.ValueConverters
{
    using System;

	public interface ICoreDayOfWeekToDayNameConverter : ICoreValueConverter<DayOfWeek, string>
    {
        bool UseAbbreviatedNames
        {
            get;
            set;
        }

        int Offset
        {
            get;
            set;
        }
    }
}
