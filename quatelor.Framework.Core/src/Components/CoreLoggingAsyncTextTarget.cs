/*
 * Turns each queued entry into text: the formatter writes into one shared StringBuilder through a
 * StringWriter, the accumulated string is handed to the subclass's WriteAsync, and the buffer is
 * cleared afterwards. The single buffer serves one entry at a time because the base class writes
 * entries sequentially within its one drain loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public abstract class CoreLoggingAsyncTextTarget : CoreLoggingAsyncTarget
{
    #region Fields

    private readonly ICoreLoggingEntryTextFormatter _formatter;
    private readonly StringBuilder _buffer;
    /// <summary>
    /// Wraps _buffer, so everything the formatter writes ends up in the builder.
    /// </summary>
    private readonly StringWriter _writer;

    #endregion



    #region Constructors

    protected CoreLoggingAsyncTextTarget(ICoreLockFactory lockFactory, ICoreLoggingEntryTextFormatter formatter, params string[] roles)
        : base(lockFactory, roles)
    {
        if (formatter is null)
        {
            throw new ArgumentNullException(nameof(formatter));
        }

        _formatter = formatter;
        _buffer = new StringBuilder();
        _writer = new StringWriter(_buffer);
    }

    protected CoreLoggingAsyncTextTarget(ICoreLockFactory lockFactory, ICoreLoggingEntryTextFormatter formatter, IEnumerable<string> roles)
        : base(lockFactory, roles)
    {
        if (formatter is null)
        {
            throw new ArgumentNullException(nameof(formatter));
        }

        _formatter = formatter;
        _buffer = new StringBuilder();
        _writer = new StringWriter(_buffer);
    }

    /// <summary>
    /// Disposes the writer before letting the base class dispose its wait handle.
    /// </summary>
    protected override void SecureDispose()
    {
        _writer.Dispose();

        base.SecureDispose();
    }

    #endregion



    #region Methods

    protected sealed override async Task AppendAsync(ICoreLoggingMessageEntry entry)
    {
        try
        {
            _formatter.Append(_writer, entry);
            await _writer.FlushAsync().ConfigureAwait(false);

            await WriteAsync(entry, _buffer.ToString()).ConfigureAwait(false);
        }
        finally
        {
            CleanupBuffer();
        }
    }

    protected sealed override async Task AppendAsync(ICoreLoggingExceptionEntry entry)
    {
        try
        {
            _formatter.Append(_writer, entry);
            await _writer.FlushAsync().ConfigureAwait(false);

            await WriteAsync(entry, _buffer.ToString()).ConfigureAwait(false);
        }
        finally
        {
            CleanupBuffer();
        }
    }

    /// <summary>
    /// Unlike the other two overloads, this one stays overridable, so subclasses can handle
    /// exception-message entries differently.
    /// </summary>
    protected override async Task AppendAsync(ICoreLoggingExceptionMessageEntry entry)
    {
        try
        {
            _formatter.Append(_writer, entry);
            await _writer.FlushAsync().ConfigureAwait(false);

            await WriteAsync(entry, _buffer.ToString()).ConfigureAwait(false);
        }
        finally
        {
            CleanupBuffer();
        }
    }

    protected abstract Task WriteAsync(ICoreLoggingEntry originalEntry, string text);

    /// <summary>
    /// Runs in a finally block, so text from an entry whose formatting or writing failed never
    /// leaks into the next entry's output.
    /// </summary>
    private void CleanupBuffer()
    {
        _writer.Flush();
        _buffer.Clear();
    }
            
    #endregion
}
