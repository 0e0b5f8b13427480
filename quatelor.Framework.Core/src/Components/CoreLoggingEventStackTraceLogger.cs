namespace quatelor.Framework.Components;

using System.Diagnostics;

using quatelor.Framework.Models;

/// <summary>
/// This class provides functions for logging an <see cref="CoreLoggingEvent"/> with
/// the caller information added through a <see cref="StackTrace"/>.
/// </summary>
internal sealed class CoreLoggingEventStackTraceLogger : CoreLoggingEventLogger
{
    private readonly bool _isMutable;

    /// <summary>
    /// Instances built here always start not mutable; only AsMutable creates mutable ones.
    /// </summary>
    internal CoreLoggingEventStackTraceLogger(CoreLoggingEvent loggingEvent) :
        this(loggingEvent, false)
    { }

    private CoreLoggingEventStackTraceLogger(CoreLoggingEvent loggingEvent, bool isMutable) :
        base(loggingEvent)
    {
        _isMutable = isMutable;
    }

    protected override CoreLoggingCallerInfo GetCallerInfo() =>
        // Skip 2 levels, because we are already in the execution of one of the
        // stack traces.
        new CoreLoggingCallerInfo(new StackTrace(2));

    /// <summary>
    /// A mutable instance returns itself; otherwise a new mutable one wraps the same LoggingEvent,
    /// and this instance stays not mutable.
    /// </summary>
    protected override CoreLoggingEventLogger AsMutable() =>
        _isMutable ?
        this :
        new CoreLoggingEventStackTraceLogger(
            LoggingEvent,
            true);
}
