using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Interfaces;
using JetBrains.Annotations;

namespace quatelor.Framework.Models;

/// <summary>
///   Defines a segment of a stream. Reads and writes should be confined to the definition of the segment.
/// </summary>
[PublicAPI, Implements(typeof(ICoreStreamSegment), typeof(IDisposable))]
public sealed class CoreStreamSegment : Stream, ICoreStreamSegment
{
  /// <summary>
  /// The initial flags are kept so that ClearSegment can restore them and SetSegment can fall back
  /// to them when a tri-state argument gives no value.
  /// </summary>
  private readonly bool _initialCanRead;
  private readonly bool _initialCanWrite;

  /// <summary>
  ///   <inheritdoc cref="Stream.CanRead" path="/summary" />
  /// </summary>
  private bool _canRead;

  /// <summary>
  ///   <inheritdoc cref="Stream.CanWrite" path="/summary" />
  /// </summary>
  private bool _canWrite;

  /// <summary>
  ///   The specified base stream. <c>null</c> if the segment has been cleared.
  /// </summary>
  [
    SuppressMessage(
      "Minor Code Smell",
      "S3604:Member initializer values should not be redundant",
      Justification = "Leave it that way"
    ),
  ]
  public Stream? BaseStream { get; private set; }

  /// <summary>
  ///   <inheritdoc cref="ICoreStreamSegment.Offset" path="/summary" />
  /// </summary>
  public long SegmentOffset { get; private set; }

  // => Interface implementation
  long ICoreStreamSegment.Offset => SegmentOffset;

  /// <summary>
  ///   <inheritdoc cref="ICoreStreamSegment.Length" path="/summary" />
  /// </summary>
  public long SegmentLength { get; private set; }

  // => Interface implementation
  long ICoreStreamSegment.Length => SegmentLength;

  // => Interface implementation
  Stream ICoreStreamSegment.SegmentStream => this;

  /// <summary>
  ///   Gets a value indicating whether the current stream supports reading.
  ///   <br />
  ///   This value is reflected by <see cref="Stream.CanRead" />.
  /// </summary>
  /// <returns><c>true</c> if the stream supports reading; otherwise, <c>false</c>.</returns>
  public override bool CanRead => _canRead;

  /// <summary>
  ///   Returns <c>true</c>.
  /// </summary>
  /// <returns>Always <c>true</c>.</returns>
  public override bool CanSeek => true;

  /// <summary>
  ///   Gets a value indicating whether the current stream supports writing.
  ///   <br />
  ///   This value is reflected by <see cref="Stream.CanWrite" />.
  /// </summary>
  /// <returns><c>true</c> if the stream supports writing; otherwise, <c>false</c>.</returns>
  public override bool CanWrite => _canWrite;

  /// <summary>
  ///   <inheritdoc cref="Stream.Length" path="/summary" />
  /// </summary>
  /// <returns>
  ///   A long value representing the length of the stream in bytes or <c>0</c>
  ///   if the segment has been cleared - i.e.,
  ///   <see cref="CoreStreamSegment.BaseStream">CoreStreamSegment.BaseStream</see>
  ///   is <c>null</c>.
  /// </returns>
  public override long Length {
    get {
      // A non-negative SegmentLength is a fixed bound; -1 means the segment runs to the end of the
      // base stream and follows its current length.
      if (SegmentLength >= 0) {
        return SegmentLength;
      }

      Stream? baseStream = BaseStream;
      if (baseStream == null) {
        return 0;
      }

      // Clamped at zero because the base stream may have been shortened below SegmentOffset after
      // construction; with offset 100 and base length 80 the result is 0, not -20.
      return Math.Max(0, baseStream.Length - SegmentOffset);
    }
  }

  /// <summary>
  ///   <inheritdoc cref="Stream.Position" path="/summary" />
  /// </summary>
  /// <returns>The current position within the stream or <c>0</c> if the segment has been cleared.</returns>
  /// <exception cref="IOException">An I/O error occurs.</exception>
  /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
  /// <exception cref="NotSupportedException">The stream does not support seeking.</exception>
  /// <exception cref="CoreArgumentValueTooLowException">
  ///   Value is negative.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   Value is greater than <see cref="Length" />.
  /// </exception>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  public override long Position {
    get {
      Stream? baseStream = BaseStream;
      // The base position is translated into segment coordinates and clamped into 0..Length, so a
      // base stream moved outside the segment by other code still reports a position inside it.
      return baseStream == null ? 0 : Math.Min(Math.Max(0, baseStream.Position - SegmentOffset), Length);
    }
    set {
      if (value < 0) {
        throw new CoreArgumentValueTooLowException(nameof(value), value, 0L);
      }

      // Length is read once so the check and the exception report the same bound even if the base
      // stream length changes.
      long length = Length;
      if (value > length) {
        throw new CoreArgumentValueTooHighException(nameof(value), value, length);
      }

      Stream? baseStream = BaseStream;
      if (baseStream == null) {
        throw new CoreInvalidOperationException(this, nameof(Position));
      }

      // Setting a position equal to Length is allowed, which places the base stream just past the
      // last byte of the segment.
      baseStream.Position = value + SegmentOffset;
    }
  }

  /// <summary>
  ///   Creates a new instance of <see cref="CoreStreamSegment">CoreStreamSegment</see> referring to a section of a
  ///   specified stream.
  /// </summary>
  /// <param name="baseStream">The base stream of this segment.</param>
  /// <param name="segmentOffset">The value of the <see cref="SegmentOffset" /> property.</param>
  /// <param name="segmentLength">The value of the <see cref="SegmentLength" /> property.</param>
  /// <param name="canRead">Indicates whether the <see cref="CoreStreamSegment" /> shall be readable.</param>
  /// <param name="canWrite">Indicates whether the <see cref="CoreStreamSegment" /> shall be writable.</param>
  /// <exception cref="CoreInvalidOperationException">
  ///   <paramref name="canRead">canRead</paramref> and <paramref name="canWrite">canWrite</paramref> are both
  ///   <c>false</c>.
  /// </exception>
  /// <exception cref="ArgumentNullException"><paramref name="baseStream">baseStream</paramref> is <c>null</c>.</exception>
  /// <exception cref="CoreStreamCanNotReadException">
  ///   <paramref name="canRead">canRead</paramref> is <c>true</c>
  ///   and the specified <paramref name="baseStream">baseStream</paramref>
  ///   does not support reading.
  /// </exception>
  /// <exception cref="CoreStreamCanNotWriteException">
  ///   <paramref name="canWrite">canWrite</paramref> is <c>true</c>
  ///   and the specified <paramref name="baseStream">baseStream</paramref>
  ///   does not support writing.
  /// </exception>
  /// <exception cref="CoreStreamCanNotSeekException">
  ///   The specified <paramref name="baseStream">baseStream</paramref>
  ///   does not support seeking.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooLowException"><paramref name="segmentOffset">segmentOffset</paramref> is negative.</exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   <paramref name="segmentOffset">segmentOffset</paramref> is greater than
  ///   the length of the <paramref name="baseStream">baseStream</paramref>.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   <paramref name="segmentLength">segmentLength</paramref> is neither
  ///   less than <c>0</c>
  ///   nor less than or equal to <br />
  ///   the difference of the length of the <paramref name="baseStream">baseStream</paramref>
  ///   and the <paramref name="segmentOffset">segmentOffset</paramref>.
  /// </exception>
  public CoreStreamSegment(Stream baseStream, long segmentOffset, long segmentLength, bool canRead, bool canWrite)
  {
    // A segment that can neither read nor write would be useless, so this combination is rejected
    // before any other argument is checked.
    if (!canRead && !canWrite) {
      throw new CoreInvalidOperationException(this);
    }

    if (baseStream == null) {
      throw new ArgumentNullException(nameof(baseStream));
    }

    if (canRead && !baseStream.CanRead) {
      throw new CoreStreamCanNotReadException(nameof(baseStream));
    }

    if (canWrite && !baseStream.CanWrite) {
      throw new CoreStreamCanNotWriteException(nameof(baseStream));
    }

    // Seeking is always required, whatever the flags, because every read, write and position call
    // maps segment positions onto base positions.
    if (!baseStream.CanSeek) {
      throw new CoreStreamCanNotSeekException(nameof(baseStream));
    }

    if (segmentOffset < 0) {
      throw new CoreArgumentValueTooLowException(nameof(segmentOffset), segmentOffset, 0);
    }

    // An offset equal to the base length is accepted and yields an empty segment at the end of the
    // stream.
    if (segmentOffset > baseStream.Length) {
      throw new CoreArgumentValueTooHighException(nameof(segmentOffset), segmentOffset, baseStream.Length);
    }

    if (segmentLength >= 0) {
      long maxSegmentLength = baseStream.Length - segmentOffset;

      if (segmentLength > maxSegmentLength) {
        throw new CoreArgumentValueTooHighException(nameof(segmentLength), segmentLength, maxSegmentLength);
      }
    } else {
      // Every negative length is normalized to -1 so the rest of the class only has to test for >=
      // 0 to know whether the segment is bounded.
      segmentLength = -1;
    }

    _canRead = _initialCanRead = canRead;
    _canWrite = _initialCanWrite = canWrite;
    BaseStream = baseStream;
    SegmentOffset = segmentOffset;
    SegmentLength = segmentLength;
  }

  /// <summary>
  ///   Creates a new instance of <see cref="CoreStreamSegment">CoreStreamSegment</see> referring no stream.
  /// </summary>
  /// <param name="canRead">Indicates whether the <see cref="CoreStreamSegment" /> shall be readable.</param>
  /// <param name="canWrite">Indicates whether the <see cref="CoreStreamSegment" /> shall be writable.</param>
  /// <exception cref="CoreInvalidOperationException">
  ///   <paramref name="canRead">canRead</paramref> and <paramref name="canWrite">canWrite</paramref> are both
  ///   <c>false</c>.
  /// </exception>
  public CoreStreamSegment(bool canRead, bool canWrite)
  {
    if (!canRead && !canWrite) {
      throw new CoreInvalidOperationException(this);
    }

    _canRead = _initialCanRead = canRead;
    _canWrite = _initialCanWrite = canWrite;
    BaseStream = null;
    SegmentOffset = 0;
    // A zero length with no base stream makes Length return 0 without touching BaseStream.
    SegmentLength = 0;
  }

  /// <summary>
  ///   <inheritdoc cref="object.ToString" path="/summary" />
  /// </summary>
  public override string ToString()
  {
    Stream? baseStream = BaseStream;
    return baseStream == null ? base.ToString() : baseStream.ToString();
  }

  /// <summary>
  ///   <inheritdoc cref="Stream.Flush" path="/summary" />
  ///   <br />
  ///   Calls <c>Stream.Flush</c> on the <see cref="BaseStream">BaseStream</see>.
  /// </summary>
  /// <exception cref="IOException">An I/O error occurs.</exception>
  /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
  /// <exception cref="CoreStreamIsReadOnlyException">
  ///   <see cref="CanWrite">CanWrite</see> is <c>false</c>.
  /// </exception>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public override void Flush()
  {
    Stream baseStream = EnsureBaseStream();

    // The cleared check runs before the write check, so a cleared segment reports
    // CoreInvalidOperationException even when it is also read-only.
    if (!CanWrite) {
      throw new CoreStreamIsReadOnlyException();
    }


    baseStream.Flush();
  }

  /// <summary>
  ///   <inheritdoc cref="Stream.SetLength" path="/summary" />
  ///   <br />
  ///   Calls <c>Stream.SetLength</c>
  ///   on the <see cref="BaseStream">BaseStream</see>
  ///   and does not change <see cref="SegmentLength">SegmentLength</see>,
  ///   even if the segment has been "resized".
  ///   <br />
  ///   Therefore, after calling <c>SetLength</c>, <see cref="SegmentLength">SegmentLength</see> and
  ///   <c>Length</c>
  ///   may differ.
  /// </summary>
  /// <param name="value">
  ///   The new length of the current stream segment.
  ///   <br />
  ///   Will be considered as length after <see cref="SegmentOffset">SegmentOffset</see>.
  /// </param>
  /// <exception cref="IOException">An I/O error occurs.</exception>
  /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
  /// <exception cref="CoreMemberAccessNotSupportedException">
  ///   <see cref="SegmentLength">SegmentLength</see> is
  ///   <c>> -1</c>,
  ///   i.e., the segment covers only a specified section of the
  ///   <see cref="BaseStream">BaseStream</see>.
  /// </exception>
  /// <exception cref="CoreStreamIsReadOnlyException">
  ///   <see cref="CanWrite">CanWrite</see> is <c>false</c>.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooLowException">
  ///   <paramref name="value">value</paramref> is negative.
  /// </exception>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public override void SetLength(long value)
  {
    if (value < 0) {
      throw new CoreArgumentValueTooLowException(nameof(value), value, 0);
    }

    // A bounded segment cannot be resized; only an open-ended segment (-1) passes the value on to
    // the base stream.
    if (SegmentLength >= 0) {
      throw new CoreMemberAccessNotSupportedException(typeof(CoreStreamSegment), nameof(SetLength));
    }

    if (!CanWrite) {
      throw new CoreStreamIsReadOnlyException();
    }


    // The new length is relative to the segment, so with SegmentOffset 100 and value 50 the base
    // stream is set to 150 bytes.
    EnsureBaseStream().SetLength(SegmentOffset + value);
  }

  /// <summary>
  ///   <inheritdoc cref="Stream.Seek" path="/summary" />
  /// </summary>
  /// <param name="offset">
  ///   Offset regs. the segment.
  ///   <br />
  ///   So, offset form <c>0</c> does not seek the start of the <see cref="BaseStream">BaseStream</see> but the start of
  ///   the segment.
  /// </param>
  /// <param name="origin">
  ///   An <see cref="SeekOrigin">SeekOrigin</see> value of which the <paramref name="offset">offset</paramref> is regs..
  /// </param>
  /// <returns>The new position after seeking.</returns>
  /// <exception cref="IOException">An I/O error occurs.</exception>
  /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
  /// <exception cref="NotSupportedException">The stream does not support seeking.</exception>
  /// <exception cref="CoreArgumentOutOfRangeException">
  ///   <paramref name="origin">origin</paramref> is not one of the defined
  ///   <c>enum</c> values.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooLowException">
  ///   <paramref name="offset">offset</paramref> is too low with respect to the defined offset values regs.
  ///   specified seek <paramref name="origin">origin</paramref>.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   <paramref name="offset">offset</paramref> is too high with respect to the defined offset values regs.
  ///   specified seek <paramref name="origin">origin</paramref>.
  /// </exception>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  public override long Seek(long offset, SeekOrigin origin)
  {
    Stream baseStream = EnsureBaseStream();

    long seekPosition;
    long offsetMin;
    long offsetMax;
    // Length is read before the switch so every origin validates against the same value.
    long length = Length;

    switch (origin) {
      case SeekOrigin.Begin: {
        offsetMin = 0;
        offsetMax = length;

        // With SegmentOffset 100 and offset 20, Begin seeks base position 120.
        seekPosition = SegmentOffset + offset;
        break;
      }
      case SeekOrigin.Current: {
        long position = Position;
        // For Current the allowed range keeps the result inside the segment: at position 30 of a
        // 50-byte segment, offset must be in -30..20.
        offsetMin = -position;
        offsetMax = length - position;

        // The offset is passed unchanged because the base stream moves relative to its own current
        // position, which is the same relative distance.
        seekPosition = offset;
        break;
      }
      case SeekOrigin.End: {
        offsetMin = -length;
        offsetMax = 0;

        // End is converted to an offset from the base end: with SegmentOffset 100, Length 50, base
        // length 200 and offset -10, this gives -60, landing on base position 140.
        seekPosition = SegmentOffset + length - baseStream.Length + offset;
        break;
      }
      default: {
        throw new CoreArgumentOutOfRangeException(nameof(origin), origin);
      }
    }

    if (offset < offsetMin) {
      throw new CoreArgumentValueTooLowException(nameof(offset), offset, offsetMin);
    }

    if (offset > offsetMax) {
      throw new CoreArgumentValueTooHighException(nameof(offset), offset, offsetMax);
    }

    // The original origin is passed through because seekPosition was computed relative to that
    // same origin of the base stream.
    long newPosition = baseStream.Seek(seekPosition, origin);

    // The returned base position is mapped back into segment coordinates.
    return newPosition - SegmentOffset;
  }

  /// <summary>
  ///   <inheritdoc cref="Stream.Read(byte[],int,int)" path="/summary" />
  ///   <br />
  ///   Calls <c>Stream.Read(byte[],int,int)</c> on the <see cref="BaseStream">BaseStream</see>.
  /// </summary>
  /// <param name="buffer">
  ///   An array of bytes. When this method returns, the buffer contains the specified byte array
  ///   with the values from <paramref name="offset">offset</paramref>
  ///   to <paramref name="offset">
  ///     offset
  ///     <c> + </c>
  ///   </paramref>
  ///   <paramref name="count">count</paramref>
  ///   <code style="position:relative;top:-2px;">-1</code>
  ///   replaced by the values read from the <see cref="CoreStreamSegment">segment</see>.
  /// </param>
  /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the stream.</param>
  /// <param name="count">
  ///   The maximum number of bytes to read. Fewer bytes are read if the
  ///   <see cref="Length" />
  ///   of the <see cref="CoreStreamSegment">segment</see> is lower than
  ///   <paramref name="count">count</paramref>
  ///   .
  /// </param>
  /// <returns>The actual number of bytes read from the stream.</returns>
  /// <exception cref="IOException">An I/O error occurs.</exception>
  /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
  /// <exception cref="CoreStreamIsWriteOnlyException">
  ///   <see cref="CanRead">CanRead</see> is <c>false</c>.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooLowException">
  ///   One of <paramref name="offset">offset</paramref> or
  ///   <paramref name="count">count</paramref> is negative.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   <paramref name="offset">offset</paramref> is greater than the length of the
  ///   <paramref name="buffer">buffer</paramref> or<br />
  ///   <paramref name="count" /> is greater than the difference of the length of the
  ///   <paramref name="buffer">buffer</paramref>
  ///   and the <paramref name="offset">offset</paramref>.
  /// </exception>
  /// <exception cref="ArgumentNullException"><paramref name="buffer">buffer</paramref> is <c>null</c>.</exception>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  public override int Read(byte[] buffer, int offset, int count)
  {
    Stream baseStream = EnsureBaseStream();

    if (!CanRead) {
      throw new CoreStreamIsWriteOnlyException();
    }

    if (buffer == null) {
      throw new ArgumentNullException(nameof(buffer));
    }

    if (offset < 0) {
      throw new CoreArgumentValueTooLowException(nameof(offset), offset, 0);
    }

    if (offset > buffer.Length) {
      throw new CoreArgumentValueTooHighException(nameof(offset), offset, buffer.Length);
    }

    if (count < 0) {
      throw new CoreArgumentValueTooLowException(nameof(count), count, 0);
    }

    int maxCount = buffer.Length - offset;

    if (count > maxCount) {
      throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);
    }

    // Length is clamped to int.MaxValue before the cast, so segments longer than that still give
    // a valid bound.
    long length = Length;
    var lengthFromCurrentPosition = (int) Math.Min(length, int.MaxValue);
    // The count is limited to the bytes left between the base position and the segment end; with
    // SegmentOffset 100, Length 50 and base position 130, at most 20 bytes are read.
    int maxCountAllowed = (int) Math.Min(Math.Max(0, SegmentOffset + length - baseStream.Position), lengthFromCurrentPosition);

    if (count > maxCountAllowed) {
      count = maxCountAllowed;
    }

    // Returning early avoids moving the base position when nothing can be read.
    if (count == 0) {
      return 0;
    }

    // If the base stream was positioned before the segment, reading starts at the segment start
    // instead of reading bytes outside it.
    if (baseStream.Position < SegmentOffset) {
      baseStream.Position = SegmentOffset;
    }

    return baseStream.Read(buffer, offset, count);
  }

  /// <summary>
  ///   <inheritdoc cref="Stream.Write(byte[],int,int)" path="/summary" />
  ///   <br />
  ///   Calls <c>Stream.Write</c> on the <see cref="BaseStream">BaseStream</see> with the modification that the
  ///   <paramref name="count" />
  ///   is limited by the value of the value of <see cref="SegmentLength">SegmentLength</see>
  ///   if not equal to <c>-1</c> (i.e, the segment covers only a specified section of the
  ///   <see cref="BaseStream">BaseStream</see>). This applies also after calling
  ///   <see cref="SetLength">SetLength</see>,
  ///   on the <see cref="BaseStream">BaseStream</see>.
  ///   <br />
  ///   Always call <see cref="SetLength">SetLength</see> to "resize" the segment and not the
  ///   <see cref="BaseStream">BaseStream</see>.
  /// </summary>
  /// <param name="buffer">
  ///   An array of bytes. This method copies <paramref name="count">count</paramref>
  ///   bytes from <paramref name="buffer">buffer</paramref> to the segment.
  /// </param>
  /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the segment.</param>
  /// <param name="count">The number of bytes to be written to the current stream.</param>
  /// <exception cref="IOException">An I/O error occurs.</exception>
  /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
  /// <exception cref="CoreStreamIsReadOnlyException">
  ///   <see cref="CanWrite">CanWrite</see> is <c>false</c>.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooLowException">
  ///   One of <paramref name="offset">offset</paramref> or
  ///   <paramref name="count">count</paramref> is negative.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   <paramref name="offset">offset</paramref> is greater than the length of the
  ///   <paramref name="buffer">buffer</paramref> or<br />
  ///   <paramref name="count" /> is resp. greater than the difference of the length of the
  ///   <paramref name="buffer">buffer</paramref>
  ///   and the <paramref name="offset">offset</paramref>
  ///   or greater than the value of <see cref="SegmentLength">SegmentLength</see>
  ///   if not equal to <c>-1</c> (i.e, the segment covers only a specified section of the
  ///   <see cref="BaseStream">BaseStream</see>). This applies also after calling
  ///   <see cref="SetLength">SetLength</see>
  ///   on the <see cref="BaseStream">BaseStream</see>.
  /// </exception>
  /// <exception cref="ArgumentNullException"><paramref name="buffer">buffer</paramref> is <c>null</c>.</exception>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public override void Write(byte[] buffer, int offset, int count)
  {
    Stream baseStream = EnsureBaseStream();

    if (!CanWrite) {
      throw new CoreStreamIsReadOnlyException();
    }

    if (buffer == null) {
      throw new ArgumentNullException(nameof(buffer));
    }

    if (offset < 0) {
      throw new CoreArgumentValueTooLowException(nameof(offset), offset, 0);
    }

    if (offset > buffer.Length) {
      throw new CoreArgumentValueTooHighException(nameof(offset), offset, buffer.Length);
    }

    if (count < 0) {
      throw new CoreArgumentValueTooLowException(nameof(count), count, 0);
    }

    int maxCount = buffer.Length - offset;

    if (count > maxCount) {
      throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);
    }

    // Only a bounded segment limits writes; an open-ended segment lets the base stream grow.
    if (SegmentLength >= 0) {
      long length = Length;
      var lengthFromCurrentPosition = (int) Math.Min(length, int.MaxValue);
      int maxCountAllowed = (int) Math.Min(Math.Max(0, SegmentOffset + length - baseStream.Position), lengthFromCurrentPosition);

      // Unlike Read, an oversized write is rejected instead of being truncated, so no partial
      // write happens.
      if (count > maxCountAllowed) {
        throw new CoreArgumentValueTooHighException(nameof(count), count, maxCountAllowed);
      }
    }

    if (count == 0) {
      return;
    }

    // A base position before the segment is moved to the segment start so the write cannot land
    // outside it.
    if (baseStream.Position < SegmentOffset) {
      baseStream.Position = SegmentOffset;
    }

    baseStream.Write(buffer, offset, count);
  }

  #region Private methods

  /// <summary>
  ///   Returns the <see cref="BaseStream">BaseStream</see> or throws if the segment has been cleared.
  /// </summary>
  /// <returns>
  ///   A non-<c>null</c>
  ///   <see cref="BaseStream">BaseStream</see>.
  /// </returns>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  [SuppressMessage(
    "Minor Code Smell",
    "S1133:Deprecated code should be removed",
    Justification = "False positive => Not marked as deprecated"
  ),]
  private Stream EnsureBaseStream()
  {
    Stream? baseStream = BaseStream;
    return baseStream ?? throw new CoreInvalidOperationException(this,
      nameof(EnsureBaseStream));
  }

  #endregion

  #region Public methods

  /// <summary>
  ///   Removes the stream specified at construction until a segment is re-specified via any overload of
  ///   <see cref="SetSegment(Stream,long,long,NCObject,eCoreTriState,eCoreTriState)">SetSegment</see>.
  ///   <br />Resets <see cref="SegmentLength">SegmentLength</see> to <c>0</c>
  ///   and <see cref="SegmentOffset">SegmentOffset</see> to <c>0</c>.
  /// </summary>
  public void ClearSegment()
  {
    BaseStream = null;
    SegmentOffset = 0;
    SegmentLength = 0;

    // Clearing restores the flags given at construction, undoing any override passed to
    // SetSegment.
    _canRead = _initialCanRead;
    _canWrite = _initialCanWrite;
  }

  // => Interface implementation
  void ICoreStreamSegment.Clear() => ClearSegment();

  /// <summary>
  ///   Changes the bounds of the stream segment.
  ///   <br />
  ///   The value of <see cref="BaseStream">BaseStream</see> can be changed.
  /// </summary>
  /// <param name="baseStream">The new base stream.</param>
  /// <exception cref="CoreInvalidOperationException">
  ///   <paramref name="canRead">canRead</paramref> and <paramref name="canWrite">canWrite</paramref> are both
  ///   <c>false</c>.
  /// </exception>
  /// <exception cref="ArgumentNullException"><paramref name="baseStream">baseStream</paramref> is <c>null</c>.</exception>
  /// <exception cref="CoreStreamCanNotReadException">
  ///   <paramref name="canRead">canRead</paramref> is <c>true</c>
  ///   and the specified <paramref name="baseStream">baseStream</paramref>
  ///   does not support reading.
  /// </exception>
  /// <exception cref="CoreStreamCanNotWriteException">
  ///   <paramref name="canWrite">canWrite</paramref> is <c>true</c>
  ///   and the specified <paramref name="baseStream">baseStream</paramref>
  ///   does not support writing.
  /// </exception>
  /// <exception cref="CoreStreamCanNotSeekException">
  ///   The specified <paramref name="baseStream">baseStream</paramref>
  ///   does not support seeking.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooLowException"><paramref name="segmentOffset">segmentOffset</paramref> is negative.</exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   <paramref name="segmentOffset">segmentOffset</paramref> is greater than
  ///   the length of the <paramref name="baseStream">baseStream</paramref>.
  /// </exception>
  /// <exception cref="CoreArgumentValueTooHighException">
  ///   <paramref name="segmentLength">segmentLength</paramref> is neither
  ///   less than <c>0</c>
  ///   nor less than or equal to <br />
  ///   the difference of the length of the <paramref name="baseStream">baseStream</paramref>
  ///   and the <paramref name="segmentOffset">segmentOffset</paramref>.
  /// </exception>
  public void SetSegment(Stream baseStream, long segmentOffset, long segmentLength,
    NCObject? customData = null, eCoreTriState canRead = default,
    eCoreTriState canWrite = default)
  {
    // A tri-state value without a boolean meaning falls back to the flags given at construction,
    // not to the current ones.
    bool canReadNullable = CoreTriStateExtensions.ToNullableBoolean(canRead) ?? _initialCanRead;
    bool canWriteNullable = CoreTriStateExtensions.ToNullableBoolean(canWrite) ?? _initialCanWrite;

    if (!canReadNullable && !canWriteNullable) {
      throw new CoreInvalidOperationException(this, nameof(SetSegment));
    }

    if (baseStream == null) {
      throw new ArgumentNullException(nameof(baseStream));
    }

    if (canReadNullable && !baseStream.CanRead) {
      throw new CoreStreamCanNotReadException(nameof(baseStream));
    }

    if (canWriteNullable && !baseStream.CanWrite) {
      throw new CoreStreamCanNotWriteException(nameof(baseStream));
    }

    if (!baseStream.CanSeek) {
      throw new CoreStreamCanNotSeekException(nameof(baseStream));
    }

    if (segmentOffset < 0) {
      throw new CoreArgumentValueTooLowException(nameof(segmentOffset), segmentOffset, 0);
    }

    if (segmentOffset > baseStream.Length) {
      throw new CoreArgumentValueTooHighException(nameof(segmentOffset), segmentOffset, baseStream.Length);
    }

    if (segmentLength >= 0) {
      long maxSegmentLength = baseStream.Length - segmentOffset;

      if (segmentLength > maxSegmentLength) {
        throw new CoreArgumentValueTooHighException(nameof(segmentLength), segmentLength, maxSegmentLength);
      }
    } else {
      segmentLength = -1;
    }

    // All fields are assigned only after every check passes, so a failed call leaves the previous
    // segment unchanged.
    _canRead = canReadNullable;
    _canWrite = canWriteNullable;
    BaseStream = baseStream;
    SegmentOffset = segmentOffset;
    SegmentLength = segmentLength;
  }

  // => Interface implementation
  void ICoreStreamSegment.Set(Stream baseStream, long offset, long length) => SetSegment(baseStream, offset, length);

  // => Interface implementation
  void ICoreStreamSegment.Set(Stream baseStream, long offset, long length, NCObject customData, eCoreTriState canRead, eCoreTriState canWrite) => SetSegment(baseStream, offset, length, customData, canRead, canWrite);

  /// <summary>
  ///   Changes the bounds of the stream segment.
  /// </summary>
  /// <inheritdoc cref="SetSegment(Stream,long,long,NCObject,eCoreTriState,eCoreTriState)" path="/param[@name='segmentOffset']|/param[@name='segmentLength']|/exception|/remarks" />
  public void SetSegment(long segmentOffset, long segmentLength, NCObject? customData = null, eCoreTriState canRead = default, eCoreTriState canWrite = default) => SetSegment(EnsureBaseStream(), segmentOffset, segmentLength, customData, canRead, canWrite);

  /// <summary>
  ///   <inheritdoc cref="SetSegment(Stream,long,long,NCObject,eCoreTriState,eCoreTriState)" path="/summary" />.
  /// </summary>
  /// <remarks>
  ///   The value of <see cref="BaseStream">BaseStream</see> cannot be changed.
  /// </remarks>
  /// <inheritdoc cref="SetSegment(long,long,NCObject,eCoreTriState,eCoreTriState)" path="/param|/exception"/>
  /// <exception cref="CoreInvalidOperationException">The segment has been cleared.</exception>
  void ICoreStreamSegment.Set(long offset, long length) => SetSegment(offset, length);

  // => Interface implementation
  void ICoreStreamSegment.Set(long offset, long length, NCObject? customData, eCoreTriState canRead, eCoreTriState canWrite) => SetSegment(offset, length, customData, canRead, canWrite);

  #endregion
}
