/*
 * Immutable record of one log entry's timing: a counter, the wall-clock time, and the elapsed
 * spans since logging began and since the previous entry, all stored as given.
 */
using System.Runtime.CompilerServices;
using System;

namespace quatelor.Framework.Models;

public readonly struct CoreLoggingTime
{
    public long Counter { get; }

    public DateTime Time { get; }

    public TimeSpan TimeSinceLoggingStart { get; }

    public TimeSpan TimeSinceLastEntry { get; }

    public CoreLoggingTime(
        long counter, DateTime time,
        TimeSpan timeSinceLoggingStart, TimeSpan timeSinceLastEntry)
    {
        Counter = counter;
        Time = time;
        TimeSinceLoggingStart = timeSinceLoggingStart;
        TimeSinceLastEntry = timeSinceLastEntry;
    }
}
