using System;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Gives the month of a date as an index.
	/// </summary>
	public interface ICoreDateTimeMonthIndexConverter : ICoreValueConverter<DateTime, int>
	{
	}
}
