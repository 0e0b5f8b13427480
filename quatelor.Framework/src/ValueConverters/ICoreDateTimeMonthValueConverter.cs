using System;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Gives a value that counts the months of a date.
	/// </summary>
	public interface ICoreDateTimeMonthValueConverter : ICoreValueConverter<DateTime, int>
	{
	}
}
