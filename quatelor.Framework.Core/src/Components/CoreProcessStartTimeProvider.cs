using System;
using System.Diagnostics;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides a way for optimized access to <see cref="Process.StartTime"/>.
/// </summary>
public sealed class CoreProcessStartTimeProvider : ICoreProcessStartTimeProvider
{
    /// <summary>
    /// Set once per process, when the static constructor runs; it is the fallback value when the
    /// real process start time cannot be read.
    /// </summary>
    private static readonly DateTime _typeLoadDate;
    private readonly Lazy<DateTime> _startTime;

    static CoreProcessStartTimeProvider()
    {
        // This is the first use of the type, not the process start, so on fallback platforms
        // StartTime can be later than the real start.
        _typeLoadDate = DateTime.UtcNow;
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreProcessStartTimeProvider"/>.
    /// </summary>
    public CoreProcessStartTimeProvider()
    {
        // Lazy<DateTime> uses its default thread-safe mode, so GetStartTime runs at most once per
        // provider even if several threads read StartTime together.
        _startTime = new Lazy<DateTime>(GetStartTime);
    }

    private static DateTime GetStartTime()
    {
        // On WebAssembly the process API is skipped completely and the type load time is returned
        // directly.
        if (CoreRuntimeInformation.IsWebAssembly())
        {
            return _typeLoadDate;
        }

        DateTime startTime;

        try
        {
            // Converted to UTC so the result matches the UTC fallback value; without this, the two
            // paths would give times in different kinds.
            startTime = Process
                .GetCurrentProcess()
                .StartTime.ToUniversalTime();
        }
        catch (PlatformNotSupportedException)
        {
            // Only PlatformNotSupportedException is caught; any other exception escapes, and Lazy
            // caches it and throws it again on every later read.
            startTime = _typeLoadDate;
        }

        return startTime;
    }

    /// <summary>
    /// Gets <see cref="Process.StartTime"/>.
    /// </summary>
    /// <remarks>
    /// This property gets lazily evaluated.
    /// </remarks>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DateTime StartTime { get => _startTime.Value; }

    /// <summary>
    /// Initializes this instance eagerly.
    /// <see cref="StartTime"/> wouldn't need to wait until <see cref="Process.StartTime"/> was fully evaluated, when this property would be read.
    /// </summary>
    /// <remarks>
    /// This method is automatically invoked as part of <see cref="NCFramework"/> initialization.
    /// </remarks>
    public void Initialize()
    {
        // Reading Value forces the lazy evaluation now, so the cost of reading the process data is
        // paid here and not on the first read of StartTime.
        var _ = _startTime.Value;
    }
}
