using System;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Gives the day of the week of a date.
	/// </summary>
	public interface ICoreDateTimeDayOfWeekConverter : ICoreValueConverter<DateTime, DayOfWeek>
	{
	}
}
