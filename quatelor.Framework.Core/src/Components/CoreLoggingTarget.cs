using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  /// <summary>
  /// Class CoreLoggingTarget.
  /// Implements the <see cref="ICoreLoggingTarget" />
  /// Implements the <see cref="CoreDisposable" />
  /// </summary>
  /// <seealso cref="CoreDisposable" />
  /// <seealso cref="ICoreLoggingTarget" />
  public abstract class CoreLoggingTarget
    : CoreDisposable, ICoreLoggingTarget
  {
    /// <summary>
    /// Gets the roles of the target.
    /// </summary>
    public IReadOnlyList<string> Roles { get; }

    /// <summary>
    /// Gets the number attached contexts (count of contexts which use the <see cref="CoreLoggingTarget"/>).
    /// </summary>
    /// <value>The number of attached contexts.</value>
    public abstract int NumberOfAttachedContexts { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreLoggingTarget"/> class.
    /// </summary>
    /// <param name="roles">The roles of the target.</param>
    /// <exception cref="ArgumentNullException"><paramref name="roles"/>== <see langword="null" />.</exception>
    protected CoreLoggingTarget(params string?[] roles)
    {
      if (roles is null)
        throw new ArgumentNullException(nameof(roles));
      // Null entries in roles are kept as they are; the ! only silences the nullability warning.
      Roles = roles.AsReadOnly()!;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreLoggingTarget"/> class.
    /// </summary>
    /// <param name="roles">The roles of the target.</param>
    /// <exception cref="ArgumentNullException"><paramref name="roles"/>== <see langword="null" />.</exception>
    protected CoreLoggingTarget(IEnumerable<string?> roles)
    {
      if (roles is null)
        throw new ArgumentNullException(nameof(roles));
      Roles = roles.AsReadOnly()!;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreLoggingTarget" /> class.
    /// </summary>
    protected CoreLoggingTarget()
    {
      Roles = [];
    }

    /// <summary>
    /// Falls back to disposal when the object is collected without being disposed; exceptions are
    /// swallowed so the finalizer cannot fail.
    /// </summary>
    ~CoreLoggingTarget()
    {
      try
      {
        TryDispose();
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Called if the <see cref="ICoreLoggingTarget"/> was attached to a <see cref="ICoreLoggingContext"/>.
    /// </summary>
    public abstract void Attached();

    /// <summary>
    /// Called if the <see cref="ICoreLoggingTarget"/> was detached from a <see cref="ICoreLoggingContext"/>.
    /// </summary>
    public abstract void Detached();

    /// <summary>
    /// Flushes the logging target (synchronously).
    /// Implements the <see cref="ICoreFlush.Flush" />
    /// </summary>
    public abstract void Flush();

    /// <summary>
    /// Flushes the logging target (asynchronously).
    /// Implements the <see cref="ICoreFlushAsync.FlushAsync" />
    /// </summary>
    public abstract Task FlushAsync();

    /// <summary>
    /// Appends the specified regular event message entry to the target.
    /// Implements the <see cref="ICoreLoggingTarget.Append(ICoreLoggingMessageEntry)" />
    /// </summary>
    /// <param name="entry">The event entry.</param>
    public abstract void Append(ICoreLoggingMessageEntry entry);

    /// <summary>
    /// Appends the specified event exception entry to the target.
    /// Implements the <see cref="ICoreLoggingTarget.Append(ICoreLoggingExceptionEntry)" />
    /// </summary>
    /// <param name="entry">The event entry.</param>
    public abstract void Append(ICoreLoggingExceptionEntry entry);

    /// <summary>
    /// Appends the specified entry to the target.
    /// Implements the <see cref="ICoreLoggingTarget.Append(ICoreLoggingExceptionMessageEntry)" />
    /// </summary>
    /// <param name="entry">The entry.</param>
    public abstract void Append(ICoreLoggingExceptionMessageEntry entry);
  }
}
