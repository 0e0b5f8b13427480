using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Gives the calendar week a date falls in.
	/// </summary>
	public interface ICoreDateTimeCalendarWeekConverter : ICoreValueConverter<DateTime, CoreCalendarWeek>
	{
	}
}
