/*
 * Supplies the base time contract: a primary DateTimeKind, a StartDate, normalization of DateTime
 * values, current-time reads and elapsed or remaining spans. The time-reading methods each have an
 * overload that picks an eCoreTimeSource. It also computes week-of-year numbers under an optional
 * culture.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using System;
using System.Globalization;

namespace quatelor.Framework.Components
{
    public interface ICoreTimeProvider
    {
		DateTimeKind PrimaryKind { get; }
		DateTime StartDate { get; }

		DateTime Cleanup(DateTime value);
		DateTime Cleanup(DateTime value, NCObject p1 = null, eCoreTriState useUtc = eCoreTriState.UseDefault);

		DateTime GetCurrentDate();
		DateTime GetCurrentDate(eCoreTimeSource source);

		TimeSpan GetTimeSince(DateTime date);
		TimeSpan GetTimeSince(DateTime date, eCoreTimeSource source);

		TimeSpan GetTimeUntil(DateTime date);
		TimeSpan GetTimeUntil(DateTime date, eCoreTimeSource source);

		CoreCalendarWeek GetWeekOfYear(DateTime date, CultureInfo cultureInfo = null);
		/// <summary>
		/// Returns the week number as an int and the owning year through the out argument, instead
		/// of a CoreCalendarWeek.
		/// </summary>
		int GetWeekOfYear(DateTime date, out int year, CultureInfo cultureInfo = null);
	}
}
