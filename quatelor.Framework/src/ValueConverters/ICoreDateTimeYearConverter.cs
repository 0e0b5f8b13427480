using System;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Gives the year of a date.
	/// </summary>
	public interface ICoreDateTimeYearConverter : ICoreValueConverter<DateTime, int>
	{
	}
}
