/*
 * Declares a value converter from a TimeSpan to a double.
 */
using System;

namespace quatelor.Framework.ValueConverters
{
	public interface ICoreTimeSpanTotalSecondsConverter : ICoreValueConverter<TimeSpan, double>
	{
	}
}
