/*
 * Extends the time provider contract with CoreTimeStamp arithmetic: reading the current stamp,
 * converting between stamps and DateTime, and adding or subtracting spans. Array and params
 * overloads apply one operand across many values.
 */
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
    public interface ICoreSystemTimeProvider : ICoreTimeProvider
    {
		CoreTimeStamp GetCurrentTimeStamp();
		CoreTimeStamp GetCurrentTimeStamp(TimeSpan offset);
		CoreTimeStamp ToTimeStamp(DateTime date);
		DateTime ToDate(CoreTimeStamp timeStamp);
		TimeSpan GetTimeSince(CoreTimeStamp timeStamp);
		TimeSpan GetTimeUntil(CoreTimeStamp timeStamp);

		CoreTimeStamp Add(CoreTimeStamp a, TimeSpan b);
		CoreTimeStamp[] Add(CoreTimeStamp[] a, TimeSpan b);
		CoreTimeStamp[] Add(CoreTimeStamp a, params TimeSpan[] b);

		CoreTimeStamp Subtract(CoreTimeStamp a, TimeSpan b);
		/// <summary>
		/// The result type depends on the operands: stamp minus span gives a stamp, and stamp minus
		/// stamp gives a TimeSpan.
		/// </summary>
		TimeSpan Subtract(CoreTimeStamp a, CoreTimeStamp b);
		TimeSpan[] Subtract(CoreTimeStamp[] a, CoreTimeStamp b);
		TimeSpan[] Subtract(CoreTimeStamp a, params CoreTimeStamp[] b);
	}
}
