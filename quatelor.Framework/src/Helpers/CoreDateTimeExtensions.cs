using System;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// System.DateTime extensions
	/// </summary>
	public static class CoreDateTimeExtensions
	{
		/// <summary>
		/// Adds the microseconds.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <param name="microseconds">The microseconds.</param>
		/// <returns>The resulting date.</returns>
		public static DateTime AddMicroseconds(this DateTime date, double microseconds)
		{
			// One microsecond is ten ticks, for example 2.5 microseconds become 25 ticks.
			return AddTicks(date, microseconds * 10);
		}

		/// <summary>
		/// Adds the ticks.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <param name="ticks">The ticks.</param>
		/// <returns>The resulting date.</returns>
		public static DateTime AddTicks(this DateTime date, double ticks)
		{
			// Fractional ticks are rounded to the nearest whole tick, with midpoints to even, for
			// example 2.5 becomes 2 and 3.5 becomes 4.
			return date.AddTicks((long)Math.Round(ticks, 0));
		}
	}
}
