/*
 * Declares a value converter from a TimeSpan to a long.
 */
using System;

namespace quatelor.Framework.ValueConverters
{
	public interface ICoreTimeSpanTicksConverter : ICoreValueConverter<TimeSpan, long>
	{
	}
}
