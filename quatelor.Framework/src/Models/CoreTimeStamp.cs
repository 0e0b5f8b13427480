/*
 * Time stamp made of a raw counter Value tagged with the SourceId of the clock that produced it. A
 * static table maps each source to its counts per second and its counts per TimeSpan tick. Source
 * 1 is the Stopwatch, and GetNewSourceId registers further sources. Arithmetic with a TimeSpan
 * converts through that ratio. Ordering and subtraction between stamps throw
 * CoreTimeSourceException when the sources differ, while equality simply reports false. The text
 * form is the 16-digit hex Value alone, so Parse needs the source id supplied separately.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
/// Represents a time stamp from a specified source.
/// </summary>
public readonly struct CoreTimeStamp
    : IComparable<CoreTimeStamp>,
      IComparable,
      IEquatable<CoreTimeStamp>
{
    public const int InvalidSourceId = 0;
    public const int StopwatchSourceId = 1;

    private static int _lastSourceId = StopwatchSourceId;

    /// <summary>
    /// The second element is counts per TimeSpan tick; for example, a 1000 Hz source gives 1000 /
    /// 10,000,000 = 0.0001.
    /// </summary>
    private static readonly ConcurrentDictionary<int, (long Frequency, double Ticks)> _frequencyBySourceId
        = new()
          {
              [StopwatchSourceId] = (Stopwatch.Frequency, Stopwatch.Frequency / (double) TimeSpan.TicksPerSecond)
          };

    /// <summary>
    /// Returns a new source identifier for the specified frequency.
    /// </summary>
    /// <param name="frequency">Frequency in seconds.</param>
    /// <returns>A source identifier.</returns>
    public static int GetNewSourceId(long frequency)
    {
        int sourceId;
        do
        {
            // Ids start at 2 because the counter begins at StopwatchSourceId. The loop skips
            // InvalidSourceId if the counter wraps through zero.
            sourceId = Interlocked.Increment(ref _lastSourceId);
        } while (sourceId == InvalidSourceId);

        // TryAdd fails only when the id is already registered, which happens if the counter wraps
        // back onto an existing id.
        if (!_frequencyBySourceId.TryAdd(sourceId, (frequency, frequency / (double) TimeSpan.TicksPerSecond)))
        {
            throw new CoreInvalidOperationException(
                typeof(CoreTimeStamp), nameof(GetNewSourceId));
        }

        return sourceId;
    }

    /// <summary>
    /// Returns the frequency in seconds associated with the specified identifier.
    /// </summary>
    public static long GetFrequencyInSeconds(int sourceId)
        => _frequencyBySourceId[sourceId].Frequency;

    /// <summary>
    /// Like GetFrequencyInSeconds, this throws KeyNotFoundException for an id that was never
    /// registered, such as InvalidSourceId.
    /// </summary>
    public static double GetFrequencyInTicks(int sourceId)
        => _frequencyBySourceId[sourceId].Ticks;

    /// <summary>
    /// Equality never throws: stamps from different sources are simply unequal, unlike the ordering
    /// operators below.
    /// </summary>
    public static bool operator ==(CoreTimeStamp a, CoreTimeStamp b)
        => a.SourceId == b.SourceId && a.Value == b.Value;

    public static bool operator !=(CoreTimeStamp a, CoreTimeStamp b)
        => a.SourceId != b.SourceId || a.Value != b.Value;

    public static bool operator >=(CoreTimeStamp a, CoreTimeStamp b)
    {
        if (a.SourceId != b.SourceId)
            throw new CoreTimeSourceException();

        return a.Value >= b.Value;
    }

    public static bool operator <=(CoreTimeStamp a, CoreTimeStamp b)
    {
        if (a.SourceId != b.SourceId)
            throw new CoreTimeSourceException();

        return a.Value <= b.Value;
    }

    public static bool operator >(CoreTimeStamp a, CoreTimeStamp b)
    {
        if (a.SourceId != b.SourceId)
            throw new CoreTimeSourceException();

        return a.Value > b.Value;
    }

    public static bool operator <(CoreTimeStamp a, CoreTimeStamp b)
    {
        if (a.SourceId != b.SourceId)
            throw new CoreTimeSourceException();

        return a.Value < b.Value;
    }

    public static CoreTimeStamp operator +(CoreTimeStamp a, TimeSpan b)
    {
        var frequencyInTicks = GetFrequencyInTicks(a.SourceId);

        // Multiplies TimeSpan ticks by counts per tick and rounds; one second on a 1000 Hz source
        // is 10,000,000 × 0.0001 = 1000 counts. The source is not checked here, so an unregistered
        // id throws from GetFrequencyInTicks.
        return new CoreTimeStamp(a.Value + (long) Math.Round(b.Ticks * frequencyInTicks, 0), a.SourceId);
    }

    public static CoreTimeStamp operator -(CoreTimeStamp a, TimeSpan b)
    {
        var frequencyInTicks = GetFrequencyInTicks(a.SourceId);

        return new CoreTimeStamp(a.Value - (long) Math.Round(b.Ticks * frequencyInTicks, 0), a.SourceId);
    }

    public static TimeSpan operator -(CoreTimeStamp a, CoreTimeStamp b)
    {
        if (a.SourceId != b.SourceId)
            throw new CoreTimeSourceException();

        var frequencyInTicks = GetFrequencyInTicks(a.SourceId);

        // Dividing counts by counts per tick gives TimeSpan ticks; 500 counts at 1000 Hz is 500 /
        // 0.0001 = 5,000,000 ticks, which is half a second.
        return TimeSpan.FromTicks((long) Math.Round((a.Value - b.Value) / frequencyInTicks, 0));
    }

    private static bool TryParse(string text, int sourceId, out CoreTimeStamp value, [MaybeNullWhen(true)] out Exception ex)
    {
        try
        {
            // Reads base-16 text in the form ToString writes it. Any exception from the
            // conversion, such as for non-hex or overlong text, is caught and returned instead of
            // thrown.
            value = new CoreTimeStamp(Convert.ToInt64(text, 16), sourceId);
            ex = null;
            return true;
        }
        catch (Exception exception)
        {
            value = default;
            ex = exception;
            return false;
        }
    }

    public static bool TryParse(string text, int sourceId, out CoreTimeStamp value) 
        => TryParse(text, sourceId, out value, out _);

    public static CoreTimeStamp Parse(string text, int sourceId)
    {
        if (!TryParse(text, sourceId, out var value, out var ex))
            throw ex;

        return value;
    }

    public long Value { get; }

    public int SourceId { get; }

    public CoreTimeStamp(long value, int sourceId)
    {
        Value = value;
        SourceId = sourceId;
    }

    public override string ToString()
    {
        // Negative values come out as 16-digit two's-complement hex, which Parse reads back to the
        // same long, so ToString and Parse round-trip.
        return Convert.ToString(Value, 16).PadLeft(16, '0');
    }

    public int CompareTo(CoreTimeStamp other)
    {
        if (SourceId != other.SourceId)
            throw new CoreTimeSourceException();

        return Value.CompareTo(other.Value);
    }

    public int CompareTo(object obj)
    {
        if (obj is null)
            throw new ArgumentNullException(nameof(obj));

        // Only boxed CoreTimeStamp values can be compared; any other type throws
        // CoreTypeNotSupportedException instead of returning a result.
        if (obj is not CoreTimeStamp other)
            throw new CoreTypeNotSupportedException(obj.GetType(), typeof(CoreTimeStamp));

        return CompareTo(other);
    }

    public bool Equals(CoreTimeStamp other)
        => SourceId == other.SourceId && other.Value == Value;

    public override bool Equals(object obj)
    {
        if (obj is CoreTimeStamp other)
            return Equals(other);

        return false;
    }

    public override int GetHashCode()
        => HashCode.Combine(SourceId, Value);
}
