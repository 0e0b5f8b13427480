/*
 * Supplies the current time from the system clock or the Stopwatch, and converts between DateTime
 * values and CoreTimeStamp values counted in Stopwatch ticks. The conversion rests on _baseValue,
 * a Stopwatch reading and a UTC clock reading taken together at construction and again on
 * ResetHighPrecisionTimer. ToTimeStamp and ToDate offset from that pair, so after a reset the same
 * timestamp can map to a slightly different date. Every timestamp created here carries source id
 * 1, and the public methods that take a timestamp reject any other id with
 * CoreArgumentOutOfRangeException. The class also normalizes DateTimeKind and computes calendar
 * weeks with an ISO-style adjustment.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime;

namespace quatelor.Framework.Components;

public sealed class CoreSystemTimeProvider : ICoreSystemTimeProvider
{
    /// <summary>
    /// Converts TimeSpan ticks (10,000,000 per second) into Stopwatch ticks. With a
    /// Stopwatch.Frequency of 1,000,000,000 it is 100, so one TimeSpan tick spans 100 timestamp
    /// units.
    /// </summary>
    private static readonly double _frequencyMultiplier;
    /// <summary>
    /// Reverse of _frequencyMultiplier, turning a Stopwatch tick difference into TimeSpan ticks.
    /// Both multipliers are 1.0 when Frequency is 10,000,000.
    /// </summary>
    private static readonly double _ticksMultiplier;

    private readonly ICoreProcessStartTimeProvider _processStartTimeProvider;
    /// <summary>
    /// Reference pair linking the two time domains: Value is a Stopwatch reading and Base is the
    /// UTC clock read right after it. ToTimeStamp and ToDate measure from this pair, and
    /// ResetHighPrecisionTimer replaces it.
    /// </summary>
    private (CoreTimeStamp Value, DateTime Base) _baseValue;
    /// <summary>
    /// Built on the first read of StartDate, so the process start time provider is queried at most
    /// once and not in the constructor.
    /// </summary>
    private readonly Lazy<DateTime> _startDate;


    static CoreSystemTimeProvider()
    {
        _frequencyMultiplier = Stopwatch.Frequency / 10000000.0;
        _ticksMultiplier = 10000000.0 / Stopwatch.Frequency;
    }


    private static (CoreTimeStamp, DateTime) GetTimeSnapshot()
    {
        // The two readings are taken back to back so the gap between them stays small. Any gap
        // becomes a fixed offset in every later conversion.
        var timeStamp = new CoreTimeStamp(Stopwatch.GetTimestamp(), 1);
        var timeDate = DateTime.UtcNow;
        return (timeStamp, timeDate);
    }

    private static CoreTimeStamp AddInternal(CoreTimeStamp a, TimeSpan b)
    {
        // The TimeSpan is scaled into Stopwatch ticks and rounded to the nearest whole unit before
        // it is added.
        return new CoreTimeStamp(a.Value + (long)Math.Round(b.Ticks * _frequencyMultiplier), 1);
    }

    private static CoreTimeStamp SubtractInternal(CoreTimeStamp a, TimeSpan b)
    {
        return new CoreTimeStamp(a.Value - (long)Math.Round(b.Ticks * _frequencyMultiplier), 1);
    }

    private static TimeSpan SubtractInternal(CoreTimeStamp a, CoreTimeStamp b)
    {
        // Unlike AddInternal, the scaled difference is truncated toward zero by the cast, not
        // rounded.
        return new TimeSpan((long)((a.Value - b.Value) * _ticksMultiplier));
    }


    /// <inheritdoc />
    public DateTimeKind PrimaryKind => DateTimeKind.Utc;

    /// <inheritdoc />
    public DateTime StartDate => _startDate.Value;


    /// <summary>
    /// Instantiates a new instance of the <see cref="CoreSystemTimeProvider" /> class.
    /// </summary>
    /// <param name="processStartTimeProvider">Is the <see cref="ICoreProcessStartTimeProvider" /> implementation, which should be used.</param>
    public CoreSystemTimeProvider(ICoreProcessStartTimeProvider processStartTimeProvider)
    {
        if (processStartTimeProvider is null)
            throw new ArgumentNullException(nameof(processStartTimeProvider));
        _processStartTimeProvider = processStartTimeProvider;
        // Captures the initial reference pair; ToTimeStamp and ToDate depend on it.
        _baseValue = GetTimeSnapshot();
        _startDate = new Lazy<DateTime>(GetStartDate);
    }


    private DateTime GetStartDate()
    {
        // Cleanup reads an Unspecified start time as UTC. ToUniversalTime then converts a Local
        // start time and leaves a UTC one unchanged.
        return Cleanup(_processStartTimeProvider.StartTime).ToUniversalTime();
    }

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    public void ResetHighPrecisionTimer()
    {
        // will not reset the process start time
        _baseValue = GetTimeSnapshot();
    }


    /// <inheritdoc />
    public DateTime Cleanup(DateTime value)
    {
        // Only Unspecified values are changed; Utc and Local dates pass through with their kind
        // intact.
        if (value.Kind != DateTimeKind.Unspecified)
            return value;
        // Default: DateTimeKind.Utc
        return DateTime.SpecifyKind(value, DateTimeKind.Utc);
    }

    /// <inheritdoc />
    public DateTime Cleanup(DateTime value, NCObject? id = null, eCoreTriState useUtc = eCoreTriState.UseDefault)
    {
        // Known kinds are returned first, so useUtc only decides the kind of Unspecified values.
        // UseDefault resolves to PrimaryKind, which is Utc.
        if (value.Kind != DateTimeKind.Unspecified)
            return value;
        if (useUtc == eCoreTriState.False)
            // Explicitly set: DateTimeKind.Local
            return DateTime.SpecifyKind(value, DateTimeKind.Local);
        if (useUtc == eCoreTriState.True)
            // Explicitly set: DateTimeKind.Utc
            return DateTime.SpecifyKind(value, DateTimeKind.Utc);
        // Auto: PrimaryKind
        return DateTime.SpecifyKind(value, PrimaryKind);
    }


    /// <inheritdoc />
    public DateTime GetCurrentDate()
    {
        return DateTime.UtcNow;
    }

    /// <inheritdoc />
    public DateTime GetCurrentDate(eCoreTimeSource source)
    {
        // HighPrecisionTimer builds the date from the Stopwatch time elapsed since the last
        // reference pair. It therefore follows the Stopwatch rather than any later adjustment of
        // the system clock.
        return source switch
        {
            eCoreTimeSource.SystemClock => GetCurrentDate(),
            eCoreTimeSource.HighPrecisionTimer => ToDate(GetCurrentTimeStamp()),
            _ => throw new CoreArgumentOutOfRangeException(nameof(source), source)
        };
    }

    /// <inheritdoc />
    public CoreTimeStamp GetCurrentTimeStamp()
    {
        return new CoreTimeStamp(Stopwatch.GetTimestamp(), 1);
    }

    /// <inheritdoc />
    public CoreTimeStamp GetCurrentTimeStamp(TimeSpan offset)
    {
        // The offset is converted and rounded as in AddInternal, so a positive offset gives a
        // timestamp in the future.
        return new CoreTimeStamp(Stopwatch.GetTimestamp() + (long)Math.Round(offset.Ticks * _frequencyMultiplier), 1);
    }


    /// <inheritdoc />
    public CoreTimeStamp ToTimeStamp(DateTime date)
    {
        // Example with a Frequency of 10,000,000: a base pair of (5,000,000, 12:00:00) and a date
        // of 12:00:01 give a difference of 10,000,000 TimeSpan ticks, so the timestamp is
        // 15,000,000. Only the ticks of date are used; its Kind is not examined.
        var (ts, td) = _baseValue;
        return AddInternal(ts, date - td);
    }

    /// <inheritdoc />
    public DateTime ToDate(CoreTimeStamp timeStamp)
    {
        // A timestamp with another source id cannot be mapped through this provider's reference
        // pair, so it is rejected here.
        if (timeStamp.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(timeStamp), timeStamp, new CoreTimeSourceException()
                );
        // Inverse of ToTimeStamp. The tick distance from the base timestamp is converted to
        // TimeSpan ticks and added to the base UTC date, so the result has Utc kind.
        var (ts, td) = _baseValue;
        return td + SubtractInternal(timeStamp, ts);
    }


    /// <inheritdoc />
    public TimeSpan GetTimeSince(DateTime date)
    {
        return GetCurrentDate() - date;
    }

    /// <inheritdoc />
    public TimeSpan GetTimeSince(DateTime date, eCoreTimeSource source)
    {
        return GetCurrentDate(source) - date;
    }

    /// <inheritdoc />
    public TimeSpan GetTimeSince(CoreTimeStamp timeStamp)
    {
        if (timeStamp.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(timeStamp), timeStamp, new CoreTimeSourceException()
                );
        // Positive when the timestamp lies in the past. The difference is truncated, as in
        // SubtractInternal.
        return new TimeSpan((long)((Stopwatch.GetTimestamp() - timeStamp.Value) * _ticksMultiplier));
    }

    /// <inheritdoc />
    public TimeSpan GetTimeUntil(DateTime date)
    {
        return date - GetCurrentDate();
    }

    /// <inheritdoc />
    public TimeSpan GetTimeUntil(DateTime date, eCoreTimeSource source)
    {
        return date - GetCurrentDate(source);
    }

    /// <inheritdoc />
    public TimeSpan GetTimeUntil(CoreTimeStamp timeStamp)
    {
        if (timeStamp.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(timeStamp), timeStamp, new CoreTimeSourceException()
                );
        // Mirror of GetTimeSince: positive when the timestamp lies in the future.
        return new TimeSpan((long)((timeStamp.Value - Stopwatch.GetTimestamp()) * _ticksMultiplier));
    }


    /// <inheritdoc />
    public CoreTimeStamp Add(CoreTimeStamp a, TimeSpan b)
    {
        if (a.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(a), a, new CoreTimeSourceException()
                );
        return AddInternal(a, b);
    }

    /// <inheritdoc />
    public CoreTimeStamp[] Add(CoreTimeStamp[]? a, TimeSpan b)
    {
        // A null array yields an empty array rather than an exception.
        if (a is null)
            return Array.Empty<CoreTimeStamp>();
        var alen = a.Length;
        var result = new CoreTimeStamp[alen];
        for (var i = 0; i < alen; ++i)
        {
            // Each element is checked when it is reached, so a single foreign timestamp anywhere
            // fails the whole call and no partial result is returned.
            if (a[i].SourceId != 1)
                throw new CoreArgumentOutOfRangeException(
                    nameof(a), a, new CoreTimeSourceException()
                    );
            result[i] = AddInternal(a[i], b);
        }

        return result;
    }

    /// <inheritdoc />
    public CoreTimeStamp[] Add(CoreTimeStamp a, params TimeSpan[]? b)
    {
        // a is validated before b, so a foreign a throws even when b is null.
        if (a.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(a), a, new CoreTimeSourceException()
                );
        if (b is null)
            return Array.Empty<CoreTimeStamp>();
        var blen = b.Length;
        var result = new CoreTimeStamp[blen];
        for (var i = 0; i < blen; ++i)
            result[i] = AddInternal(a, b[i]);
        return result;
    }


    /// <inheritdoc />
    public CoreTimeStamp Subtract(CoreTimeStamp a, TimeSpan b)

    {
        if (a.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(a), a, new CoreTimeSourceException()
                );
        return SubtractInternal(a, b);
    }

    /// <inheritdoc />
    public TimeSpan Subtract(CoreTimeStamp a, CoreTimeStamp b)
    {
        if (a.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(a), a, new CoreTimeSourceException()
                );
        if (b.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(b), b, new CoreTimeSourceException()
                );
        return SubtractInternal(a, b);
    }

    /// <inheritdoc />
    public TimeSpan[] Subtract(CoreTimeStamp[]? a, CoreTimeStamp b)
    {
        // b is validated first, so a foreign b throws even when a is null.
        if (b.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(b), b, new CoreTimeSourceException()
                );
        if (a is null)
            return Array.Empty<TimeSpan>();
        var alen = a.Length;
        var result = new TimeSpan[alen];
        for (var i = 0; i < alen; ++i)
        {
            if (a[i].SourceId != 1)
                throw new CoreArgumentOutOfRangeException(
                    nameof(a), a, new CoreTimeSourceException()
                    );
            result[i] = SubtractInternal(a[i], b);
        }

        return result;
    }

    /// <inheritdoc />
    public TimeSpan[] Subtract(CoreTimeStamp a, params CoreTimeStamp[]? b)
    {
        if (a.SourceId != 1)
            throw new CoreArgumentOutOfRangeException(
                nameof(a), a, new CoreTimeSourceException()
                );
        if (b is null)
            return Array.Empty<TimeSpan>();
        var blen = b.Length;
        var result = new TimeSpan[blen];
        for (var i = 0; i < blen; ++i)
        {
            if (b[i].SourceId != 1)
                throw new CoreArgumentOutOfRangeException(
                    nameof(b), b, new CoreTimeSourceException()
                    );
            result[i] = SubtractInternal(a, b[i]);
        }

        return result;
    }


    /// <inheritdoc />
    public CoreCalendarWeek GetWeekOfYear(DateTime date, CultureInfo? cultureInfo = null)
    {
        if (cultureInfo is null)
            cultureInfo = CultureInfo.CurrentCulture;
        var weekRule = cultureInfo.DateTimeFormat.CalendarWeekRule;
        var firstDayOfWeek = cultureInfo.DateTimeFormat.FirstDayOfWeek;
        // Under a Monday start with the first-four-day-week rule, a date belongs to the week that
        // contains its Thursday, and that Thursday's year is the week's year. The date is
        // therefore moved to that Thursday before the calendar is asked.
        if (weekRule == CalendarWeekRule.FirstFourDayWeek && firstDayOfWeek == DayOfWeek.Monday)
        {
            var dow = date.DayOfWeek;
            // Both branches land on the Thursday of the Monday-based week: Monday +3, Wednesday
            // +1, Thursday +0, Saturday −2 and Sunday −3. Sunday (0) closes the preceding week.
            if (dow is DayOfWeek.Monday or DayOfWeek.Tuesday or DayOfWeek.Wednesday)
                date = date.AddDays(4 - (int)dow);
            else
                date = date.AddDays(3 - ((int)dow + 6) % 7);
        }

        var week = cultureInfo.Calendar.GetWeekOfYear(date, weekRule, firstDayOfWeek);
        // The year comes from the shifted date. A Monday on 30 December whose Thursday falls on 2
        // January is reported as week 1 of the next year. For other cultures the date is not
        // shifted, so the year is the plain calendar year.
        return new CoreCalendarWeek(date.Year, week);
    }

    /// <inheritdoc />
    public int GetWeekOfYear(DateTime date, out int year, CultureInfo? cultureInfo = null)
    {
        var result = GetWeekOfYear(date, cultureInfo);
        year = result.Year;
        return result.Week;
    }
}
