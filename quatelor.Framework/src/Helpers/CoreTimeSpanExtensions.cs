/*
 * Microsecond helpers over TimeSpan ticks: one tick is 100 nanoseconds, so one microsecond is 10
 * ticks.
 */
using JetBrains.Annotations;
using System;

namespace quatelor.Framework.Helpers
{
    [PublicAPI]
    public static class CoreTimeSpanExtensions
    {
        public static TimeSpan AddMicroseconds(this TimeSpan time, double microseconds) => time.AddTicks( microseconds * 10d );

        /// <summary>
        /// Math.Round rounds halves to even: adding 0.25 microseconds is 2.5 ticks, which rounds to
        /// 2.
        /// </summary>
        public static TimeSpan AddTicks(this TimeSpan time, double ticks) => new(time.Ticks + (long)Math.Round( ticks, 0 ));

        public static double TotalMicroseconds(this TimeSpan time) => ( (double)time.Ticks ) / 10d;

        public static double? TotalMicroseconds(this TimeSpan? time) => time != null ? ( (double)time.Value.Ticks ) / 10d : (double?)null;
    }
}
