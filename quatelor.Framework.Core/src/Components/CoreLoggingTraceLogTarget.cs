using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides a <i>.NET</i> <i>System.Diagnostics</i> logging implementation of a <i>CORE logging</i> target.
/// </summary>
[ExcludeFromCodeCoverage]
public class CoreLoggingTraceLogTarget : CoreLoggingAsyncTextTarget
{
  /// <summary>
  /// Creates a new <see cref="CoreLoggingTraceLogTarget" /> instance.
  /// </summary>
  /// <param name="lockFactory">
  /// The <i>CORE lock</i> factory with which to create locks.
  /// </param>
  /// <param name="formatter">
  /// The <i>CORE logging</i> entry formatter.
  /// </param>
  public CoreLoggingTraceLogTarget(ICoreLockFactory lockFactory, ICoreLoggingEntryTextFormatter formatter) :
    base(lockFactory, formatter, "TRACE")
  {
  }

  /// <summary>
  /// A template method being called covered by method <see cref="CoreLoggingAsyncTextTarget.WriteAsync" /> whenever
  /// meaningful text output was generated. If possible, the <see cref="ICoreLoggingEntry" /> instance <paramref
  /// name="originalEntry" /> is passed (<c>null</c> if not available). <paramref name="text" /> can be an empty string.
  /// </summary>
  /// <remarks>
  /// Implementation write the <i>CORE logging</i> entry <i>payload</i> using <see cref="Trace.WriteLine(string)" />.
  /// </remarks>
  protected override Task WriteAsync(ICoreLoggingEntry originalEntry, string text)
  {
    // Every text is forwarded, including empty strings. Output goes to whatever trace listeners
    // are configured.
    Trace.WriteLine(text);
    return Task.CompletedTask;
  }
}
