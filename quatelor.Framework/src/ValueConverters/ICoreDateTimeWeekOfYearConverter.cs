using System;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Gives the week of the year of a date.
	/// </summary>
	public interface ICoreDateTimeWeekOfYearConverter : ICoreValueConverter<DateTime, int>
	{
	}
}
