/*
 * A text target with the "CONSOLE" role that writes each formatted entry as one line to standard
 * output from the drain loop.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

[ExcludeFromCodeCoverage]
public class CoreLoggingConsoleLogTarget : CoreLoggingAsyncTextTarget
{
    public CoreLoggingConsoleLogTarget(ICoreLockFactory lockFactory, ICoreLoggingEntryTextFormatter formatter)
        : base(lockFactory, formatter, "CONSOLE")
    {
    }

    /// <summary>
    /// The write is synchronous, so an already completed task is returned.
    /// </summary>
    protected override Task WriteAsync(ICoreLoggingEntry originalEntry, string text)
    {
        Console.WriteLine(text);

        return Task.CompletedTask;
    }
}
