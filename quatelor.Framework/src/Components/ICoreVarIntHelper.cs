/*
 * Declares a helper that writes 32-bit and 64-bit integers as base-128 variable-length integers
 * and reads them back. Each operation is offered over a byte array with offset and count, an
 * ArraySegment, a Stream, and an async Stream; reads also accept a ReadOnlySpan. Every method
 * takes an eCoreVarIntEncoding chosen per call, defaulting to its Default member. Reads return the
 * decoded value together with bytesRead, so a caller walking a buffer can advance by that amount.
 */
namespace quatelor.Framework.Components
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    using quatelor.Framework.Enums;

    public interface ICoreVarIntHelper
    {
        /// <summary>
        /// Worked bound for 32 bits: with seven payload bits per base-128 byte, a 32-bit value
        /// spans up to ceil(32/7) = 5 bytes.
        /// </summary>
        int VarIntMaxLength { get; }

        /// <summary>
        /// The same arithmetic for 64 bits gives ceil(64/7) = 10 bytes.
        /// </summary>
        int VarLongMaxLength { get; }

        /// <summary>
        /// Writes into buffer within the region given by offset and count. The ArraySegment and
        /// Stream overloads below take the same value and encoding but a different target.
        /// </summary>
        int ConvertToBase128VarInt(int value, byte[] buffer, int offset, int count,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        int ConvertToBase128VarInt(int value, System.ArraySegment<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        /// <summary>
        /// The Stream forms take no offset or count, since the stream's own position decides where
        /// the bytes go.
        /// </summary>
        int ConvertToBase128VarInt(int value, Stream stream,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        /// <summary>
        /// The CancellationToken is required and comes before encoding, because C# requires
        /// optional parameters to come last.
        /// </summary>
        Task<int> ConvertToBase128VarIntAsync(int value, Stream stream, CancellationToken cancellationToken,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        /// <summary>
        /// Long counterparts of the int writers above, with the same four kinds of target.
        /// </summary>
        int ConvertToBase128VarLong(long value, byte[] buffer, int offset, int count,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        int ConvertToBase128VarLong(long value, System.ArraySegment<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        int ConvertToBase128VarLong(long value, Stream stream,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        Task<int> ConvertToBase128VarLongAsync(long value, Stream stream, CancellationToken cancellationToken,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (int value, int bytesRead) ConvertFromBase128VarInt(byte[] buffer, int offset, int count,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(byte[] buffer, int offset, int count,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (int value, int bytesRead) ConvertFromBase128VarInt(ArraySegment<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(ArraySegment<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (int value, int bytesRead) ConvertFromBase128VarInt(ReadOnlySpan<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(ReadOnlySpan<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (int value, int bytesRead) ConvertFromBase128VarInt(Stream stream,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(Stream stream,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        /// <summary>
        /// Async reads return the tuple inside a Task because async methods cannot have out
        /// parameters. The Try form adds a success flag to the same tuple.
        /// </summary>
        Task<(int value, int bytesRead)> ConvertFromBase128VarIntAsync(Stream stream, CancellationToken cancellationToken,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        Task<(bool success, int value, int bytesRead)> TryConvertFromBase128VarIntAsync(Stream stream, CancellationToken cancellationToken,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (long value, int bytesRead) ConvertFromBase128VarLong(byte[] buffer, int offset, int count,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(byte[] buffer, int offset, int count,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (long value, int bytesRead) ConvertFromBase128VarLong(ArraySegment<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(ArraySegment<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (long value, int bytesRead) ConvertFromBase128VarLong(ReadOnlySpan<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(ReadOnlySpan<byte> buffer,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (long value, int bytesRead) ConvertFromBase128VarLong(Stream stream,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(Stream stream,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        /// <summary>
        /// Long reads mirror the int reads: value comes back as a long, while bytesRead stays an
        /// int.
        /// </summary>
        Task<(long value, int bytesRead)> ConvertFromBase128VarLongAsync(Stream stream, CancellationToken cancellationToken,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);

        Task<(bool success, long value, int bytesRead)> TryConvertFromBase128VarLongAsync(Stream stream, CancellationToken cancellationToken,
            eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default);
    }
}
