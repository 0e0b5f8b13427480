/*
 * Formats DateTime and TimeSpan values as text with a configurable number of fractional second
 * digits, and parses such text back. Every public formatting overload funnels into the private
 * ToString for dates or ToStringInternal for spans. Each of these resolves the culture and the
 * decimal places through GetDecimalPlaces; for dates, the kind is also settled through CleanupDate
 * and UseUtc. The parsing overloads funnel into two TryParseInternal methods, which report failure
 * through an exception that ParseDate and ParseTime throw and TryParse discards. The four settable
 * Default properties are read on every call, so changing them affects only later calls.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace quatelor.Framework.Components;

public sealed class CoreTimeFormatProvider : ICoreTimeFormatProvider
{
    /// <summary>
    /// Contains no fractional part. ToString appends fractional seconds after formatting, which is
    /// why the pattern ends in whole seconds.
    /// </summary>
    private const string IsoFormat = "yyyy-MM-dd HH:mm:ss";
    private const string IsoFormatDate = "yyyy-MM-dd";
    private const string IsoFormatTime = "HH:mm:ss";


    /// <summary>
    /// Determines the effective decimal places by applying defaults where negative values are given and ensuring that
    /// fixed decimal places do not exceed maximum decimal places.
    /// </summary>
    /// <param name="maxDecimalPlaces">Is the maximum allowed decimal places; use a negative value to apply the default.</param>
    /// <param name="fixedDecimalPlaces">Is the fixed decimal places; use a negative value to apply the default.</param>
    /// <param name="defaultMaxDecimalPlaces">Is the default maximum decimal places to use when <paramref name="maxDecimalPlaces" /> is negative.</param>
    /// <param name="defaultFixedDecimalPlaces">Is the default fixed decimal places to use when <paramref name="fixedDecimalPlaces" /> is negative.</param>
    /// <returns>Returns a tuple containing the resolved max decimal places, resolved fixed decimal places, and a flag indicating whether no decimal places should be used.</returns>
    private static (int, int, bool) GetDecimalPlaces(
        int maxDecimalPlaces, int fixedDecimalPlaces, int defaultMaxDecimalPlaces, int defaultFixedDecimalPlaces
        )
    {
        // A negative fixed count falls back to the default and is then raised to at least 0.
        fixedDecimalPlaces = Math.Max(0, fixedDecimalPlaces < 0
            ? defaultFixedDecimalPlaces
            : fixedDecimalPlaces);
        // A negative max falls back to the default and is kept at -1 or above. A value of -1 then
        // means max sets no upper limit.
        if (maxDecimalPlaces < 0)
            maxDecimalPlaces = Math.Max(-1, defaultMaxDecimalPlaces);
        // A non-negative max below fixed lowers fixed. For example, max 2 with fixed 5 gives (2,
        // 2, false).
        if (maxDecimalPlaces >= 0 && maxDecimalPlaces < fixedDecimalPlaces)
            fixedDecimalPlaces = maxDecimalPlaces;
        // noDecimals is true when no digit is fixed and max is 0 or -1. With both properties at
        // their initial -1 and -1 passed in, the result is (-1, 0, true), so no fraction is
        // written. With max -1 and fixed 2 the result is (-1, 2, false), and callers then raise
        // max to 2.
        return (
            Math.Min(maxDecimalPlaces, 16),
            Math.Min(fixedDecimalPlaces, 16),
            fixedDecimalPlaces == 0 && !(maxDecimalPlaces > 0)
        );
    }


    /// <inheritdoc />
    public bool UseUtcAsDefault { get; set; }

    /// <inheritdoc />
    public int DefaultMaxDecimalPlaces { get; set; }

    /// <inheritdoc />
    public int DefaultFixedDecimalPlaces { get; set; }

    /// <inheritdoc />
    public CultureInfo? DefaultCulture { get; set; }


    public CoreTimeFormatProvider()
    {
        UseUtcAsDefault = false;
        // These initial values of -1 resolve through GetDecimalPlaces to whole seconds only.
        DefaultMaxDecimalPlaces = -1;
        DefaultFixedDecimalPlaces = -1;
        // null makes each call use the culture that is current at the time of that call.
        DefaultCulture = null;
    }


    private bool UseUtc(eCoreTriState useUtc)
    {
        if (useUtc == eCoreTriState.True)
            return true;
        if (useUtc == eCoreTriState.False)
            return false;
        // UseDefault, and any other value, falls back to UseUtcAsDefault.
        return UseUtcAsDefault;
    }

    private DateTime CleanupDate(DateTime date, eCoreTriState useUtc)
    {
        // Only Unspecified dates get a kind assigned; Utc and Local dates keep theirs.
        if (date.Kind != DateTimeKind.Unspecified)
            return date;
        var useUtcKind = UseUtc(useUtc) ? DateTimeKind.Utc : DateTimeKind.Local;
        return DateTime.SpecifyKind(date, useUtcKind);
    }


    /// <inheritdoc />
    public string ToString(DateTime date)
    {
        return ToString(date, eCoreTriState.UseDefault, -1, -1, null, null);
    }

    /// <inheritdoc />
    public string ToString(
        DateTime date, NCObject? id = null, eCoreTriState useUtc = eCoreTriState.UseDefault,
        int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo? cultureInfo = null,
        string? customFormat = null
    )
    {
        return ToString(date, useUtc, maxDecimalPlaces, fixedDecimalPlaces, cultureInfo, customFormat);
    }

    /// <inheritdoc />
    public string ToStringIso(DateTime date)
    {
        return ToString(date, eCoreTriState.UseDefault, -1, -1, null, IsoFormat);
    }

    /// <inheritdoc />
    public string ToStringIso(
        DateTime date, NCObject? id = null, eCoreTriState useUtc = eCoreTriState.UseDefault,
        int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo? cultureInfo = null
    )
    {
        return ToString(date, useUtc, maxDecimalPlaces, fixedDecimalPlaces, cultureInfo, IsoFormat);
    }

    /// <inheritdoc />
    public string ToStringIsoDate(DateTime date)
    {
        // Passing 0 and 0 makes GetDecimalPlaces report noDecimals, so the date-only form never
        // carries a fraction, whatever the defaults are.
        return ToString(date, eCoreTriState.UseDefault, 0, 0, null, IsoFormatDate);
    }

    /// <inheritdoc />
    public string ToStringIsoDate(
        DateTime date, NCObject? id = null, eCoreTriState useUtc = eCoreTriState.UseDefault, CultureInfo? cultureInfo = null
    )
    {
        return ToString(date, useUtc, 0, 0, cultureInfo, IsoFormatDate);
    }

    /// <inheritdoc />
    public string ToStringIsoTime(DateTime date)
    {
        return ToString(date, eCoreTriState.UseDefault, -1, -1, null, IsoFormatTime);
    }

    /// <inheritdoc />
    public string ToStringIsoTime(
        DateTime date, NCObject? id = null, eCoreTriState useUtc = eCoreTriState.UseDefault,
        int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo? cultureInfo = null
    )
    {
        return ToString(date, useUtc, maxDecimalPlaces, fixedDecimalPlaces, cultureInfo, IsoFormatTime);
    }

    private string ToString(
        DateTime date, eCoreTriState asUtc, int maxDecimalPlaces, int fixedDecimalPlaces,
        CultureInfo? cultureInfo, string? customFormat
    )
    {
        if (cultureInfo is null)
            cultureInfo = DefaultCulture ?? CultureInfo.CurrentCulture;
        // A null customFormat means the full date and time pattern.
        var format = customFormat ?? IsoFormat;
        (maxDecimalPlaces, fixedDecimalPlaces, var noDecimals) = GetDecimalPlaces(
            maxDecimalPlaces, fixedDecimalPlaces, DefaultMaxDecimalPlaces, DefaultFixedDecimalPlaces
        );

        // The kind must be settled before the zone conversion below, because ToUniversalTime and
        // ToLocalTime act according to the kind.
        date = CleanupDate(date, asUtc);
        var tDate = date.Date;
        var totalSeconds = date.TimeOfDay.TotalSeconds;
        // The time is split into whole seconds, which go through the pattern, and a fraction,
        // which is appended separately. As a result the pattern itself never rounds.
        var totalSecondsInt = Math.Floor(totalSeconds);
        // The whole-second value is converted to the requested zone. A Local date formatted as UTC
        // is shifted to UTC, while a date whose kind already matches is left as it is.
        var outDate = UseUtc(asUtc)
            ? tDate.AddSeconds(totalSecondsInt).ToUniversalTime()
            : tDate.AddSeconds(totalSecondsInt).ToLocalTime();
        if (noDecimals)
            return outDate.ToString(format, cultureInfo);
        // A max of -1 is raised to the fixed count, so the fraction then has exactly the fixed
        // number of digits.
        maxDecimalPlaces = Math.Max(fixedDecimalPlaces, maxDecimalPlaces);
        // The fixed digits are mandatory and the remaining ones optional. For example, fixed 1 and
        // max 3 give "0.0##".
        var secondsFormat =
            "0." + new string('0', fixedDecimalPlaces) + new string('#', Math.Max(0, maxDecimalPlaces - fixedDecimalPlaces));
        var seconds = Math.Round(totalSeconds - totalSecondsInt, maxDecimalPlaces);
        // Rounding can reach a whole second; for example, 0.9996 rounded to 3 places gives 1. The
        // value is held at 0.999 instead, so it does not contradict the seconds that were already
        // formatted.
        if (seconds >= 1)
            seconds = 1 - 1 / Math.Pow(10, maxDecimalPlaces);
        // The slice drops the leading "0", leaving the culture's decimal separator and the digits.
        // For example, 0.5 with "0.00" gives ".50". A fraction of 0 with only optional digits
        // formats as "0", so nothing is appended.
        return outDate.ToString(format, cultureInfo) + seconds.ToString(secondsFormat, cultureInfo)[1..];
    }

    /// <inheritdoc />
    public bool TryParse(string text, out DateTime date)
    {
        // Null text fails without an exception, because TryParseInternal reads the text directly.
        if (text is null)
        {
            date = default;
            return false;
        }

        return TryParseInternal(text, out date, out _, eCoreTriState.UseDefault, null);
    }

    /// <inheritdoc />
    public bool TryParse(
        string? text, out DateTime date, NCObject? id = null,
        eCoreTriState expectUtc = eCoreTriState.UseDefault, CultureInfo? cultureInfo = null
    )
    {
        if (text is null)
        {
            date = default;
            return false;
        }

        return TryParseInternal(text, out date, out _, expectUtc, cultureInfo);
    }

    /// <inheritdoc />
    public DateTime ParseDate(string text)
    {
        if (text is null)
            throw new ArgumentNullException(nameof(text));
        // A failed parse throws the CoreDateFormatException that TryParseInternal built.
        if (!TryParseInternal(text, out var value, out var ex, eCoreTriState.UseDefault, null))
            throw ex;
        return value;
    }

    /// <inheritdoc />
    public DateTime ParseDate(
        string text, NCObject? id = null, eCoreTriState expectUtc = eCoreTriState.UseDefault,
        CultureInfo? cultureInfo = null
    )
    {
        if (text is null)
            throw new ArgumentNullException(nameof(text));
        if (!TryParseInternal(text, out var value, out var ex, expectUtc, cultureInfo))
            throw ex;
        return value;
    }

    private bool TryParseInternal(
        string text, out DateTime value, [NotNullWhen(false)] out Exception? ex,
        eCoreTriState expectUtc, CultureInfo? cultureInfo
    )
    {
        if (cultureInfo is null)
            cultureInfo = DefaultCulture ?? CultureInfo.CurrentCulture;

        // The last occurrence of the culture's number decimal separator marks the fraction of
        // seconds. Any text containing that separator is split there, including separators inside
        // the date part. Text without the separator goes to DateTime.TryParse whole.
        var x = text.LastIndexOf(cultureInfo.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
        // Prefixing "0" turns the tail into a number, e.g. ".25" into "0.25". Both the fraction
        // and the trimmed date part must parse, or the call fails.
        if (x != -1)
        {
            // decimal points found
            if (!double.TryParse("0" + text[x..], NumberStyles.Any, cultureInfo, out var seconds) ||
                !DateTime.TryParse(text[..x].Trim(), cultureInfo, DateTimeStyles.AllowWhiteSpaces, out var date))
            {
                value = default;
                ex = new CoreDateFormatException(text);
                return false;
            }

            // The kind is settled first and AddTicks keeps it. A fraction of 0.25 seconds becomes
            // 2,500,000 ticks.
            value = CleanupDate(date, expectUtc).AddTicks((long)Math.Round(seconds * TimeSpan.TicksPerSecond, 0));
            ex = null;
            return true;
        }

        if (DateTime.TryParse(text, cultureInfo, DateTimeStyles.AllowWhiteSpaces, out var tmpValue))
        {
            value = CleanupDate(tmpValue, expectUtc);
            ex = null;
            return true;
        }

        value = default;
        ex = new CoreDateFormatException(text);
        return false;
    }


    /// <inheritdoc />
    public string ToString(TimeSpan time)
    {
        // First group unpadded, days and hours shown only when nonzero, minutes always shown. With
        // the default places and a ":" separator, 4.5 seconds prints as "0:04".
        return ToStringInternal(time, -1, -1, null, false, false, false, true);
    }

    /// <inheritdoc />
    public string ToString(
        TimeSpan time, NCObject? id = null, int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1,
        CultureInfo? cultureInfo = null, bool twoDigitsInFirstGroup = false, bool forceDays = false,
        bool forceHours = false, bool forceMinutes = true
    )
    {
        return ToStringInternal(
            time, maxDecimalPlaces, fixedDecimalPlaces, cultureInfo, twoDigitsInFirstGroup, forceDays, forceHours,
            forceMinutes
        );
    }

    /// <inheritdoc />
    public string ToStringIsoTime(TimeSpan time)
    {
        // Hours are always shown and padded to two digits, so 4.5 seconds prints as "00:00:04"
        // with the default places.
        return ToStringInternal(time, -1, -1, null, true, false, true, true);
    }

    /// <inheritdoc />
    public string ToStringIsoTime(
        TimeSpan time, NCObject? id = null, int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1,
        CultureInfo? cultureInfo = null
    )
    {
        return ToStringInternal(time, maxDecimalPlaces, fixedDecimalPlaces, cultureInfo, true, false, true, true);
    }


    private string ToStringInternal(
        TimeSpan time, int maxDecimalPlaces, int fixedDecimalPlaces, CultureInfo? cultureInfo,
        bool twoDigitsInFirstGroup, bool forceDays, bool forceHours, bool forceMinutes
    )
    {
        if (cultureInfo is null)
            cultureInfo = DefaultCulture ?? CultureInfo.CurrentCulture;
        var timeSeparator = cultureInfo.DateTimeFormat.TimeSeparator;

        (maxDecimalPlaces, fixedDecimalPlaces, var noDecimals) =
            GetDecimalPlaces(maxDecimalPlaces, fixedDecimalPlaces, DefaultMaxDecimalPlaces, DefaultFixedDecimalPlaces);

        // The components are taken from the absolute value, and the sign is written once in front.
        // The seconds keep their fraction.
        var ts = time.TotalSeconds;
        var tss = Math.Abs(ts);
        var s = tss % 60;
        // Example: 93,784.5 seconds give s = 4.5 and 1,563 minutes, then 26 hours, then finally 1
        // day, 2 hours and 3 minutes.
        var m = (int)(tss - s) / 60;
        var h = m / 60;
        m -= h * 60;
        var d = h / 24;
        h -= d * 24;

        var result = new StringBuilder();
        if (ts < 0)
            result.Append(cultureInfo.NumberFormat.NegativeSign);

        // Only the first printed group may use a single digit. After any group is written, later
        // groups are padded to two digits.
        var intFormat = twoDigitsInFirstGroup ? "00" : "0";
        if (forceDays || d != 0)
        {
            result.Append(d.ToString(intFormat, cultureInfo));
            result.Append(timeSeparator);
            intFormat = "00";
            // Showing a group forces the next smaller one, so no group is skipped between the
            // first printed group and the seconds. For example, 1 day and 5 seconds prints as
            // "1:00:00:05".
            forceHours = true;
        }

        if (forceHours || h != 0)
        {
            result.Append(h.ToString(intFormat, cultureInfo));
            result.Append(timeSeparator);
            intFormat = "00";
            forceMinutes = true;
        }

        if (forceMinutes || m != 0)
        {
            result.Append(m.ToString(intFormat, cultureInfo));
            result.Append(timeSeparator);
            intFormat = "00";
        }

        if (noDecimals)
        {
            // Without decimals the fraction is cut off, not rounded, so 4.9 seconds print as 4
            // seconds.
            result.Append(Math.Floor(s).ToString(intFormat, cultureInfo));
            return result.ToString();
        }

        maxDecimalPlaces = Math.Max(fixedDecimalPlaces, maxDecimalPlaces);
        var si = Math.Floor(s);
        // The same clamp as for dates: a fraction that rounds up to 1 is held just below it, so
        // 59.9996 with 3 places prints as 59.999 rather than 60.000.
        var sDecimal = Math.Round(s - si, maxDecimalPlaces);
        if (sDecimal >= 1)
            sDecimal = 1 - 1 / Math.Pow(10, maxDecimalPlaces);
        s = si + sDecimal;
        // The seconds pattern keeps the padding of intFormat. For example, fixed 1 and max 3 after
        // a minutes group give "00.0##".
        intFormat += "." + new string('0', fixedDecimalPlaces) +
                     new string('#', Math.Max(0, maxDecimalPlaces - fixedDecimalPlaces));
        result.Append(s.ToString(intFormat, cultureInfo));
        return result.ToString();
    }

    /// <inheritdoc />
    public bool TryParse(string text, out TimeSpan time)
    {
        if (text is null)
        {
            time = TimeSpan.Zero;
            return false;
        }

        return TryParseInternal(text, out time, out _, null);
    }

    /// <inheritdoc />
    public bool TryParse(string? text, out TimeSpan time, NCObject? id = null, CultureInfo? cultureInfo = null)
    {
        if (text is null)
        {
            time = TimeSpan.Zero;
            return false;
        }

        return TryParseInternal(text, out time, out _, cultureInfo);
    }

    /// <inheritdoc />
    public TimeSpan ParseTime(string text)
    {
        if (text is null)
            throw new ArgumentNullException(nameof(text));
        if (!TryParseInternal(text, out var value, out var ex, null))
            throw ex;
        return value;
    }

    /// <inheritdoc />
    public TimeSpan ParseTime(string text, NCObject? id = null, CultureInfo? cultureInfo = null)
    {
        if (text is null)
            throw new ArgumentNullException(nameof(text));
        if (!TryParseInternal(text, out var value, out var ex, cultureInfo))
            throw ex;
        return value;
    }


    private bool TryParseInternal(string text, out TimeSpan value, [NotNullWhen(false)] out Exception? ex, CultureInfo? cultureInfo)
    {
        try
        {
            if (cultureInfo is null)
                cultureInfo = DefaultCulture ?? CultureInfo.CurrentCulture;
            var recSep = new[] { cultureInfo.DateTimeFormat.TimeSeparator };
            // With a count of 4, any further separators stay inside the last group. That group is
            // read as the seconds and then fails to parse.
            var split = text.Split(recSep, 4, StringSplitOptions.None);
            double d, h, m, s;
            h = d = m = s = 0;
            var slen = split.Length;
            if (slen > 0)
            {
                // Groups are read from the end: seconds, then minutes, hours and days. Both "90"
                // and "1:30" mean 90 seconds. Each group is parsed as a double, so "1.5:00" under
                // a "." decimal separator is also 90 seconds. Empty text gives a single empty
                // group, which fails here.
                if (!double.TryParse(split[slen - 1], NumberStyles.Any, cultureInfo, out s))
                {
                    ex = new CoreTimeFormatException(text);
                    value = TimeSpan.Zero;
                    return false;
                }

                if (slen > 1)
                {
                    if (!double.TryParse(split[slen - 2], NumberStyles.Any, cultureInfo, out m))
                    {
                        ex = new CoreTimeFormatException(text);
                        value = TimeSpan.Zero;
                        return false;
                    }

                    if (slen > 2)
                    {
                        if (!double.TryParse(split[slen - 3], NumberStyles.Any, cultureInfo, out h))
                        {
                            ex = new CoreTimeFormatException(text);
                            value = TimeSpan.Zero;
                            return false;
                        }

                        if (slen > 3 && !double.TryParse(split[slen - 4], NumberStyles.Any, cultureInfo, out d))
                        {
                            ex = new CoreTimeFormatException(text);
                            value = TimeSpan.Zero;
                            return false;
                        }
                    }
                }
            }

            // If any group is negative, including a negative zero such as the "-0" in "-0:30", the
            // whole value is built from the absolute parts and negated. So "-1:30" is -90 seconds,
            // matching the single leading sign that ToStringInternal writes.
            if (!double.IsNegative(d) && !double.IsNegative(h) && !double.IsNegative(m) && !double.IsNegative(s))
            {
                value = new TimeSpan(
                    (long)(d * TimeSpan.TicksPerDay) + (long)(h * TimeSpan.TicksPerHour)
                                                    + (long)(m * TimeSpan.TicksPerMinute)
                                                    + (long)(s * TimeSpan.TicksPerSecond)
                );
            }
            else
            {
                value = new TimeSpan(
                    -((long)(Math.Abs(d) * TimeSpan.TicksPerDay) + (long)(Math.Abs(h) * TimeSpan.TicksPerHour)
                                                                   + (long)(Math.Abs(m) * TimeSpan.TicksPerMinute)
                                                                   + (long)(Math.Abs(s) * TimeSpan.TicksPerSecond))
                );
            }

            ex = null;
        }
        catch (Exception ex0)
        {
            // Any exception raised while parsing is returned through ex instead of being thrown,
            // so TryParse does not throw for non-null text.
            ex = ex0;
            value = TimeSpan.Zero;
            return false;
        }

        return true;
    }
}
