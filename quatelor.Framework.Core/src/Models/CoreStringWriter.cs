using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Interfaces;
using quatelor.Framework.MemberTemplates;
using JetBrains.Annotations;

namespace quatelor.Framework.Models;

/// <summary>
///   A TextWriter that writes into a StringBuilder.
///   Upon disposal, its <see cref="TextWriter" /> is disposed as well.
/// </summary>
[PublicAPI, Implements(typeof(ICoreStringWriter), typeof(IDisposable), typeof(ICoreCapacity), typeof(ICoreClear))]
public sealed class CoreStringWriter : CoreDisposable, ICoreStringWriter
{
  /// <summary>
  /// The shared pools are used for the temporary buffers of CopyTo, so each rented array must be
  /// returned exactly once.
  /// </summary>
  private static readonly ArrayPool<byte> SharedByteArrayPool = ArrayPool<byte>.Shared;
  private static readonly ArrayPool<char> SharedCharArrayPool = ArrayPool<char>.Shared;

  public int Capacity { get => StringBuilder.Capacity; set => StringBuilder.Capacity = value; }

  /// <summary>
  ///   The StringBuilder being written to.
  /// </summary>
  public StringBuilder StringBuilder { get; }

  /// <summary>
  ///   The TextWriter that writes into the <see cref="StringBuilder" />.
  /// </summary>
  public StringWriter TextWriter { get; }

  /// <summary>
  ///   Instantiates the inner TextWriter with a StringBuilder of capacity <paramref name="initialCapacity">initialCapacity</paramref>.
  /// </summary>
  /// <param name="initialCapacity">The initial capacity of the underlying StringBuilder.</param>
  /// <exception cref="ArgumentOutOfRangeException"><paramref name="initialCapacity">initialCapacity</paramref> is negative.</exception>
  public CoreStringWriter(int initialCapacity)
  {
    StringBuilder = new StringBuilder(initialCapacity);
    TextWriter = new StringWriter(StringBuilder, CultureInfo.InvariantCulture);
  }

  [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
  ~CoreStringWriter()
  {
    try {
      // Exceptions are swallowed because an exception escaping a finalizer would end the process.
      TryDispose();
    }
    catch {
      // do nothing
    }
  }

  /// <summary>
  ///   <inheritdoc cref="object.ToString" path="/summary" />
  /// </summary>
  public override string ToString() => StringBuilder.ToString();

  /// <summary>
  ///   <inheritdoc cref="CoreDisposable.SecureDispose" path="/summary" />
  /// </summary>
  protected override void SecureDispose() => TextWriter.Dispose();

  /// <summary>
  ///   Clears the underlying <see cref="StringBuilder">StringBuilder</see>.
  /// </summary>
  public void Clear() => StringBuilder.Clear();

  /// <summary>
  ///   Copies the entire contents of the writer to the specified stream with the encoding.
  /// </summary>
  public void CopyTo(Stream stream, Encoding encoding)
  {
    if (stream == null) {
      throw new ArgumentNullException(nameof(stream));
    }

    if (encoding == null) {
      throw new ArgumentNullException(nameof(encoding));
    }

    (int bytesNeeded, var byteBuffer) = GetBytes(encoding);

    try {
      stream.Write(byteBuffer, 0, bytesNeeded);
    }
    finally {
      // The buffer is returned even when the write fails, so a failing stream does not leak pooled
      // arrays.
      SharedByteArrayPool.Return(byteBuffer);
    }
  }

  /// <summary>
  ///   Copies the entire contents of the writer to the specified stream with the encoding.
  /// </summary>
  public async Task CopyToAsync(Stream stream, Encoding encoding, CancellationToken cancellationToken)
  {
    if (stream == null) {
      throw new ArgumentNullException(nameof(stream));
    }

    if (encoding == null) {
      throw new ArgumentNullException(nameof(encoding));
    }

    int bytesNeeded;
    byte[] bytes;

    (bytesNeeded, bytes) = GetBytes(encoding);

    try {
      await stream.WriteAsync(bytes, 0, bytesNeeded, cancellationToken).ConfigureAwait(false);
    }
    finally {
      SharedByteArrayPool.Return(bytes);
    }
  }

  private (int BytesNeeded, byte[] Bytes) GetBytes(Encoding encoding)
  {
    int count = StringBuilder.Length;

    // Copying into a rented array avoids allocating the string that StringBuilder.ToString would
    // create.
    char[] chars = SharedCharArrayPool.Rent(count);

    try {
      StringBuilder.CopyTo(0, chars, 0, count);

      int bytesNeeded = encoding.GetByteCount(chars, 0, count);

      var bytes = SharedByteArrayPool.Rent(bytesNeeded);

      try {
        // The count returned by GetBytes replaces the estimate, so the caller writes exactly the
        // produced bytes.
        bytesNeeded = encoding.GetBytes(chars, 0, count, bytes, 0);
      }
      catch {
        // On failure the byte buffer is returned here, because the caller only takes ownership on
        // success.
        SharedByteArrayPool.Return(bytes);
        throw;
      }

      return (bytesNeeded, bytes);
    }
    finally {
      SharedCharArrayPool.Return(chars);
    }
  }
}
