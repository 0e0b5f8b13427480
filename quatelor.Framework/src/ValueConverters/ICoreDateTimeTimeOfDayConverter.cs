using System;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Gives the time of day of a date.
	/// </summary>
	public interface ICoreDateTimeTimeOfDayConverter : ICoreValueConverter<DateTime, TimeSpan>
	{
	}
}
