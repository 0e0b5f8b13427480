/*
 * Declares a value converter from a TimeSpan to a double.
 */
using System;

namespace quatelor.Framework.ValueConverters
{
	public interface ICoreTimeSpanTotalDaysConverter : ICoreValueConverter<TimeSpan, double>
	{
	}
}
