using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides a <i>quatelor Framework CORE</i> text file implementation of a <i>CORE logging</i> target.
/// </summary>
[ExcludeFromCodeCoverage]
public sealed class CoreLoggingTextFileTarget : CoreLoggingAsyncTextTarget
{
  /// <summary>
  /// The default file name pattern.
  /// </summary>
  public const string DefaultBackupFilenamePattern = "{0} ({1}){2}";

  /// <summary>
  /// Path of the active log file; rotation renames it to a numbered backup and a fresh file takes
  /// its place.
  /// </summary>
  private readonly string _filePath;
  private readonly ICoreSystemTimeProvider _systemTimeProvider;
  private readonly string _backupFilenamePattern;
  private readonly int? _maxBackupFiles;
  private readonly long? _maxFileSize;
  private readonly TimeSpan? _flushInterval;
  private readonly Encoding _encoding;
  private readonly byte[] _newLineBytes;
  private readonly int _bufferSize;
  private FileStream? _fileStream;
  /// <summary>
  /// Bytes written to the open file, or -1 while no stream is open. Zero means the file is empty,
  /// so no newline separator is written before the first entry.
  /// </summary>
  private long _length;
  /// <summary>
  /// Encoding scratch buffer reused across writes; it only ever grows, to the next power of two.
  /// </summary>
  private byte[]? _buffer;
  private CoreTimeStamp _lastFlush;

  /// <summary>
  /// Creates a new <see cref="CoreLoggingTextFileTarget" /> instance.
  /// </summary>
  /// <param name="factory">
  /// The <i>CORE IOC</i> factory with which to create required services.
  /// </param>
  /// <param name="filePath">
  /// The path of the backing text file.
  /// </param>
  /// <param name="parent">
  /// The parent payload object or <c>null</c>.
  /// </param>
  /// <param name="bufferSize">
  /// The optional buffer size. If not specified, <see cref="CoreLoggingAsyncTextTarget.DefaultBufferSize" /> is used.
  /// </param>
  /// <param name="encoding">
  /// The message text encoding.
  /// </param>
  /// <param name="backupFilenamePattern">
  /// The name pattern to use for backed up files. If not specified, <see cref="DefaultBackupFilenamePattern" /> is used.
  /// </param>
  /// <param name="maxBackupFiles">
  /// The optional limit of backup files to keep.
  /// </param>
  /// <param name="maxFileSize">
  /// The optional maximum size of a backing file.
  /// </param>
  /// <param name="flushInterval">
  /// The maximum time period of buffering data before forcing the underlying <see cref="Stream" /> to be flushed.
  /// If not specified, <see cref="CoreLoggingAsyncTextTarget.DefaultFlushInterval" /> is used.
  /// </param>
  public static CoreLoggingTextFileTarget Create(
    ICoreIOCFactory factory,
    string filePath,
    NCObject? parent = null,
    int? bufferSize = null,
    Encoding? encoding = null,
    string backupFilenamePattern = DefaultBackupFilenamePattern,
    int? maxBackupFiles = null,
    long? maxFileSize = null,
    TimeSpan? flushInterval = null)
  {
    if (factory == null) throw new ArgumentNullException(nameof(factory));
    if (string.IsNullOrWhiteSpace(filePath)) throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(filePath));
    if (string.IsNullOrWhiteSpace(backupFilenamePattern))
      throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(backupFilenamePattern));

    var lockFactory = factory.GetInstanceOf<ICoreLockFactory>();
    var formatter = factory.GetInstanceOf<ICoreLoggingEntryTextFormatter>();
    var systemTimeProvider = factory.GetInstanceOf<ICoreSystemTimeProvider>();
    return new CoreLoggingTextFileTarget(filePath, lockFactory, formatter, systemTimeProvider, parent,
      bufferSize, encoding, backupFilenamePattern, maxBackupFiles, maxFileSize, flushInterval);
  }

  /// <summary>
  /// Creates a new <see cref="CoreLoggingTextFileTarget" /> instance.
  /// </summary>
  /// <param name="serviceProvider">
  /// The service provider with which to create required services.
  /// </param>
  /// <param name="filePath">
  /// The path of the backing text file.
  /// </param>
  /// <param name="parent">
  /// The parent payload object or <c>null</c>.
  /// </param>
  /// <param name="bufferSize">
  /// The optional buffer size. If not specified, <see cref="CoreLoggingAsyncTextTarget.DefaultBufferSize" /> is used.
  /// </param>
  /// <param name="encoding">
  /// The message text encoding.
  /// </param>
  /// <param name="backupFilenamePattern">
  /// The name pattern to use for backed up files. If not specified, <see cref="DefaultBackupFilenamePattern" /> is used.
  /// </param>
  /// <param name="maxBackupFiles">
  /// The optional limit of backup files to keep.
  /// </param>
  /// <param name="maxFileSize">
  /// The optional maximum size of a backing file.
  /// </param>
  /// <param name="flushInterval">
  /// The maximum time period of buffering data before forcing the underlying <see cref="Stream" /> to be flushed.
  /// If not specified, <see cref="CoreLoggingAsyncTextTarget.DefaultFlushInterval" /> is used.
  /// </param>
  public static CoreLoggingTextFileTarget Create(IServiceProvider serviceProvider,
    string filePath,
    NCObject? parent = null,
    int? bufferSize = null,
    Encoding? encoding = null,
    string backupFilenamePattern = DefaultBackupFilenamePattern,
    int? maxBackupFiles = null,
    long? maxFileSize = null,
    TimeSpan? flushInterval = null)
  {
    if (serviceProvider == null) throw new ArgumentNullException(nameof(serviceProvider));
    if (string.IsNullOrWhiteSpace(filePath)) throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(filePath));
    if (string.IsNullOrWhiteSpace(backupFilenamePattern))
      throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(backupFilenamePattern));

    var lockFactory = (ICoreLockFactory?)serviceProvider.GetService(typeof(ICoreLockFactory))
                      ?? throw new CoreUnknownTypeException(typeof(ICoreLockFactory));
    var formatter = (ICoreLoggingEntryTextFormatter?)serviceProvider.GetService(typeof(ICoreLoggingEntryTextFormatter))
                    ?? throw new CoreUnknownTypeException(typeof(ICoreLoggingEntryTextFormatter));
    var systemTimeProvider = (ICoreSystemTimeProvider?)serviceProvider.GetService(typeof(ICoreSystemTimeProvider))
                             ?? throw new CoreUnknownTypeException(typeof(ICoreSystemTimeProvider));
    return new CoreLoggingTextFileTarget(filePath, lockFactory, formatter, systemTimeProvider, parent,
      bufferSize, encoding, backupFilenamePattern, maxBackupFiles, maxFileSize, flushInterval);
  }

  /// <summary>
  /// Renames the current file to backup slot 1 and shifts older backups up by one. Any failure is
  /// swallowed, so writing goes on into the existing file.
  /// </summary>
  private static void BackupCurrentFile(string filePath, string backupFilenamePattern, int? maxBackupFiles)
  {
    try
    {
      var (folder, filenameWithoutExt, fileExt) = SplitFilePath(filePath);
      var renamings = GetFileRenamings(folder, filenameWithoutExt, fileExt, filePath,
        backupFilenamePattern, maxBackupFiles);
      // Renamings are popped in reverse order, highest slot first, so every target name is already
      // free when its move runs. For example, "log (2).txt" goes to "log (3).txt" before "log
      // (1).txt" goes to "log (2).txt".
      while (renamings.Pop(out var fileRenaming))
      {
        var (sourcePath, targetPath) = fileRenaming;
        // File.Move does not keep every timestamp, so the times are read before the move and
        // restored after it.
        var creationTime = File.GetCreationTimeUtc(sourcePath);
        var lastWriteTime = File.GetLastWriteTimeUtc(sourcePath);
        var lastAccessTime = File.GetLastAccessTimeUtc(sourcePath);
        File.Move(sourcePath, targetPath);
        File.SetCreationTimeUtc(targetPath, creationTime);
        File.SetLastWriteTimeUtc(targetPath, lastWriteTime);
        File.SetLastAccessTimeUtc(targetPath, lastAccessTime);
      }
    }
    catch
    {
      // Backups are best-effort; failing to rotate is not fatal.
    }
  }

  private static (string folder, string filenameWithoutExt, string fileExt) SplitFilePath(string filePath)
  {
    var folder = Path.GetDirectoryName(filePath) ?? string.Empty;
    var filenameWithoutExt = Path.GetFileNameWithoutExtension(filePath);
    var fileExt = Path.GetExtension(filePath);
    return (folder, filenameWithoutExt, fileExt);
  }

  /// <summary>
  /// Walks the chain of existing backups, starting from the live file, until it reaches a slot name
  /// that does not exist. Once the limit is reached, the file in the next slot is deleted instead
  /// of being renamed, so the oldest backup falls off the end.
  /// </summary>
  private static CoreStack<(string sourcePath, string targetPath)> GetFileRenamings(
    string folder,
    string filenameWithoutExt,
    string fileExt,
    string filePath,
    string backupFilenamePattern,
    int? maxBackupFiles)
  {
    var renamings = new CoreStack<(string sourcePath, string targetPath)>();
    var backupIndex = 0;
    var last = filePath;
    do
    {
      var current = last;
      // The pattern gets {0} the name without extension, {1} the 1-based slot number and {2} the
      // extension. With the default pattern, "app.log" becomes "app (1).log".
      var backupFilename =
        string.Format(CultureInfo.CurrentCulture, backupFilenamePattern, filenameWithoutExt, ++backupIndex, fileExt);
      last = Path.Combine(folder, backupFilename);
      // With maxBackupFiles set to 0, the live file itself is deleted and no backup is kept.
      if (maxBackupFiles != null && renamings.Count >= maxBackupFiles.Value)
        File.Delete(current);
      else
        renamings.Push((current, last));
    } while (File.Exists(last));

    return renamings;
  }

  private static void CreateEmptyFile(string filePath)
  {
    try
    {
      EnsureFolder(Path.GetDirectoryName(filePath));
      // CreateNew fails if another process created the file in the meantime; that failure is
      // caught and ignored.
      using var fileStream = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
      fileStream.Flush(true);
      fileStream.Close();
    }
    catch
    {
      // File may exist already or folder is not writable; depends on timing
    }
  }

  /// <summary>
  /// Creates a new <see cref="CoreLoggingTextFileTarget" /> instance.
  /// </summary>
  /// <param name="filePath">
  /// The path of the backing text file.
  /// </param>
  /// <param name="lockFactory">
  /// The <i>CORE lock</i> factory with which to create locks.
  /// </param>
  /// <param name="formatter">
  /// The <i>CORE logging</i> entry formatter.
  /// </param>
  /// <param name="systemTimeProvider">
  /// The <i>CORE system</i> time provider.
  /// </param>
  /// <param name="parent">
  /// The parent payload object or <c>null</c>.
  /// </param>
  /// <param name="bufferSize">
  /// The optional buffer size. If not specified, <see cref="CoreLoggingAsyncTextTarget.DefaultBufferSize" /> is used.
  /// </param>
  /// <param name="encoding">
  /// The message text encoding.
  /// </param>
  /// <param name="backupFilenamePattern">
  /// The name pattern to use for backed up files. If not specified, <see cref="DefaultBackupFilenamePattern" /> is used.
  /// </param>
  /// <param name="maxBackupFiles">
  /// The optional limit of backup files to keep.
  /// </param>
  /// <param name="maxFileSize">
  /// The optional maximum size of a backing file.
  /// </param>
  /// <param name="flushInterval">
  /// The maximum time period of buffering data before forcing the underlying <see cref="Stream" /> to be flushed.
  /// If not specified, <see cref="CoreLoggingAsyncTextTarget.DefaultFlushInterval" /> is used.
  /// </param>
  /// <exception cref="CoreArgumentIsNullOrWhiteSpaceException">
  /// <paramref name="filePath" /> or <paramref name="backupFilenamePattern" /> is <c>null</c>,
  /// <c>""</c>, or consists only of white-space characters.
  /// </exception>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="systemTimeProvider" /> is <c>null</c>.
  /// </exception>
  public CoreLoggingTextFileTarget(string filePath,
    ICoreLockFactory lockFactory,
    ICoreLoggingEntryTextFormatter formatter,
    ICoreSystemTimeProvider systemTimeProvider,
    NCObject? parent = null,
    int? bufferSize = null,
    Encoding? encoding = null,
    string backupFilenamePattern = DefaultBackupFilenamePattern,
    int? maxBackupFiles = null,
    long? maxFileSize = null,
    TimeSpan? flushInterval = null) :
    base(lockFactory, formatter, "FILE")
  {
    if (systemTimeProvider == null) throw new ArgumentNullException(nameof(systemTimeProvider));
    if (string.IsNullOrWhiteSpace(filePath)) throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(filePath));
    if (string.IsNullOrWhiteSpace(backupFilenamePattern))
      throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(backupFilenamePattern));

    _filePath = filePath;
    _systemTimeProvider = systemTimeProvider;
    _backupFilenamePattern = backupFilenamePattern;
    _maxBackupFiles = maxBackupFiles;
    _maxFileSize = maxFileSize;
    _flushInterval = flushInterval;
    _encoding = encoding ?? Encoding.UTF8;
    _newLineBytes = _encoding.GetBytes(Environment.NewLine);
    // A missing or non-positive size falls back to 512 KiB, which is used as the FileStream buffer
    // size.
    _bufferSize = bufferSize is > 0 ? bufferSize.Value : 524288;
    _fileStream = null;
    _length = -1;
    _lastFlush = default;

    // An existing non-empty file is rotated away at construction, so each instance starts with an
    // empty file. An empty file is reused as it is.
    var file = new FileInfo(filePath);
    if (File.Exists(filePath) && file.Length != 0)
      BackupCurrentFile(filePath, backupFilenamePattern, maxBackupFiles);

    if (!File.Exists(filePath))
      CreateEmptyFile(filePath);
  }

  /// <summary>
  /// Releases managed resources held by this instance.
  /// </summary>
  protected override void SecureDispose()
  {
    _fileStream?.Dispose();
    _fileStream = null;
    base.SecureDispose();
  }

  /// <summary>
  /// A template method being called covered by method <see cref="CoreLoggingAsyncTextTarget.PrepareAsync" />.
  /// </summary>
  protected override Task PrepareAsync()
  {
    EnsureFolder(Path.GetDirectoryName(_filePath));
    // OpenOrCreate followed by seeking to the end appends. FileShare.Read lets readers look at the
    // log while it is being written.
    _fileStream = new FileStream(_filePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read, _bufferSize);
    try
    {
      // _length is the starting point for the size check on later writes. If seeking fails, the
      // stream is dropped and the error is rethrown, leaving the state unopened.
      _fileStream.Position = _length = _fileStream.Length;
      _lastFlush = _systemTimeProvider.GetCurrentTimeStamp();
    }
    catch
    {
      try
      {
        _fileStream.Dispose();
      }
      catch
      {
        // just try...
      }

      _fileStream = null;
      _lastFlush = default;
      throw;
    }

    return Task.CompletedTask;
  }

  /// <summary>
  /// A template method being called covered by method <see cref="CoreLoggingAsyncTextTarget.CleanupAsync" />.
  /// </summary>
  protected override async Task CleanupAsync()
  {
    if (_fileStream != null)
    {
      try
      {
        // Flush, close and dispose are each tried separately, so a failure in one step does not
        // skip the release that follows.
        await _fileStream.FlushAsync().ConfigureAwait(false);
      }
      catch
      {
        // just try...
      }

      try
      {
        _fileStream.Close();
      }
      catch
      {
        // just try...
      }

      try
      {
        _fileStream.Dispose();
      }
      catch
      {
        // just try...
      }

      _fileStream = null;
    }

    // Setting _length back to -1 marks the target as closed. Because it is not 0, the next write
    // into a reopened file sets _length from the real file length.
    _length = -1;
    _lastFlush = default;
  }

  /// <summary>
  /// A template method being called covered by method <see cref="CoreLoggingAsyncTextTarget.WriteAsync" /> whenever
  /// meaningful text output was generated. If possible, the <see cref="ICoreLoggingEntry" /> instance <paramref
  /// name="originalEntry" /> is passed (<c>null</c> if not available). <paramref name="text" /> can be an empty string.
  /// </summary>
  protected override async Task WriteAsync(ICoreLoggingEntry originalEntry,
    string text)
  {
    // An empty text produces no output at all, not even a newline separator.
    if (text.Length == 0) return;

    // The byte count is taken first to size the reused buffer. GetBytes then returns the actual
    // encoded length, which is the number of bytes written.
    var textLength = _encoding.GetByteCount(text);
    var buffer = GetBuffer(textLength);
    textLength = _encoding.GetBytes(text, 0, text.Length, buffer, 0);
    var fileStream = _fileStream;
    // The file is opened lazily on first write. If it cannot be opened, the entry is silently
    // dropped.
    if (fileStream == null)
    {
      try
      {
        await PrepareAsync().ConfigureAwait(false);
      }
      catch
      {
        return;
      }

      fileStream = _fileStream ?? throw new CoreInvalidOperationException(this, nameof(WriteAsync));
    }

    // The size check is skipped for an empty file, so a single entry larger than _maxFileSize is
    // still written and never triggers an endless rotation.
    if (_length != 0)
    {
      // The projected size counts the separator newline plus the entry. For example, with a limit
      // of 1000, a current length of 990, a 2-byte newline and a 9-byte entry, the total is 1001,
      // so the file rotates first.
      if (_maxFileSize != null && _length + _newLineBytes.Length + textLength > _maxFileSize.Value)
      {
        try
        {
          await CleanupAsync().ConfigureAwait(false);
          BackupCurrentFile(_filePath, _backupFilenamePattern, _maxBackupFiles);
          // Once rotated, the reopened file is empty, so the check below skips the separator. Any
          // failure in this sequence drops the entry.
          await PrepareAsync().ConfigureAwait(false);
        }
        catch
        {
          return;
        }

        fileStream = _fileStream ?? throw new CoreInvalidOperationException(this, nameof(WriteAsync));
      }

      // Entries are separated by a leading newline, never a trailing one, so the file does not end
      // with a newline.
      if (_length != 0)
      {
        await fileStream.WriteAsync(_newLineBytes, 0, _newLineBytes.Length).ConfigureAwait(false);
        _length += _newLineBytes.Length;
      }
    }

    await fileStream.WriteAsync(buffer, 0, textLength).ConfigureAwait(false);
    _length += textLength;
    // With no interval set, flushing is left to the FileStream buffer and cleanup. The time of the
    // last flush is recorded only after a successful flush.
    if (_flushInterval != null && _systemTimeProvider.GetTimeSince(_lastFlush) >= _flushInterval.Value)
    {
      await fileStream.FlushAsync().ConfigureAwait(false);
      _lastFlush = _systemTimeProvider.GetCurrentTimeStamp();
    }
  }

  private static void EnsureFolder(string? path)
  {
    if (path == null) return;

    try
    {
      if (!Directory.Exists(path)) Directory.CreateDirectory(path);
    }
    catch
    {
      // folder will be re-created later
    }
  }

  /// <summary>
  /// Rounds up to a power of two, so 300 bytes gives a 512-byte buffer. A length of 0 never reaches
  /// here because WriteAsync returns early.
  /// </summary>
  private byte[] GetBuffer(int length)
  {
    if (_buffer != null && length <= _buffer.Length) return _buffer;

    var pow = (int)Math.Pow(2, Math.Ceiling(Math.Log(length, 2)));
    return _buffer = new byte[pow];
  }
}
