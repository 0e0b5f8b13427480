using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
///     Class representing a binary length prefix processor.
/// </summary>
public sealed class CoreSerializerLengthPrefixBinaryProcessor : ICoreSerializerLengthPrefixProcessor
{
    /// <summary>
    ///     Default size of the length prefix in bytes.
    /// </summary>
    private const int DefaultSizeOfLengthPrefix = 4;
        
    /// <summary>
    ///     Encoding for the LengthPrefix.
    /// </summary>
    private static readonly Encoding EncodingOfLengthPrefix;

    /// <summary>
    ///     Object pool for reading and writing length prefixes.
    /// </summary>
    private readonly ICoreInstancePool<byte[]> _bufferPool;
        
    /// <summary>
    ///     Static Constructor
    /// </summary>
    static CoreSerializerLengthPrefixBinaryProcessor()
    {
        // The prefix uses the machine's native byte order, so a stream written on a little-endian
        // host is read back only by a little-endian host; BigEndianEncoding reverses the bytes so
        // that a big-endian host writes the same layout.
        EncodingOfLengthPrefix = BitConverter.IsLittleEndian ? new LittleEndianEncoding() : new BigEndianEncoding();
    }
        
    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.Representation" />
    public CoreSerializerRepresentation Representation => CoreSerializerRepresentation.Binary;
        
    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.SizeOfLengthPrefix" />
    public int SizeOfLengthPrefix => DefaultSizeOfLengthPrefix;

    /// <inheritdoc cref="CoreSerializerLengthPrefixBinaryProcessor" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="instancePoolFactory"/> is null.
    /// </exception>
    public CoreSerializerLengthPrefixBinaryProcessor(ICoreInstancePoolFactory instancePoolFactory)
    {
        if (instancePoolFactory == null)
        {
            throw new ArgumentNullException(nameof(instancePoolFactory));
        }

        // Every pooled buffer holds exactly four bytes, which is the only size the reads and
        // Decode calls below expect.
        _bufferPool = instancePoolFactory.CreateInstancePool<byte[]>(() => new byte[DefaultSizeOfLengthPrefix]);
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.ReadLength(Stream)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="stream" /> is null.
    /// </exception>
    public (bool Success, long Length) ReadLength(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        var restorePositionOnError = false;
        var position = 0L;
            
        // Try to use MemoryStream extensions.
        if (stream.CanSeek)
        {
            restorePositionOnError = true;
            position = stream.Position;
            // With fewer than four bytes left, the method reports "not yet available" and moves
            // nothing, so a caller can retry once more data has arrived.
            if (stream.Length - position < SizeOfLengthPrefix)
            {
                return (false, 0);
            }
                
            // For a writable MemoryStream the prefix is decoded straight from its underlying
            // array, which skips the copy into a pooled buffer.
            if (stream is MemoryStream memoryStream && memoryStream.CanWrite)
            {
                try
                {
                    // GetBuffer throws UnauthorizedAccessException when the array is not
                    // exposable; the catch then falls through to the ordinary Read path.
                    var buffer = memoryStream.GetBuffer();
                    // The cast to int is enough here because a MemoryStream position never goes
                    // past int.MaxValue.
                    var length = EncodingOfLengthPrefix.Decode(buffer, (int) position);
                    memoryStream.Position = position + SizeOfLengthPrefix;
                    return (true, length);
                }
                catch (UnauthorizedAccessException)
                {
                    // Continue below.
                }
            }
        }
            
        try
        {
            var buffer = _bufferPool.GetInstance();
            
            try
            {
                // A single Read may return fewer bytes than requested, so ReadExactly repeats until
                // all four bytes have arrived; reaching end of stream first throws EndOfStreamException.
                stream.ReadExactly(buffer, 0, SizeOfLengthPrefix);

                var length = EncodingOfLengthPrefix.Decode(buffer, 0);
                return (true, length);
            }
            finally
            {
                _bufferPool.Recycle(buffer);
            }
        }
        catch
        {
            // On a seekable stream the position goes back to where the prefix started, so a failed
            // read does not leave a prefix half consumed.
            if (restorePositionOnError)
            {
                stream.Position = position;
            }
                
            throw;
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.ReadLength(ICoreQueueOutput{T})" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="queue" /> is null.
    /// </exception>
    public (bool Success, long Length) ReadLength(ICoreQueueOutput<byte> queue)
    {
        if (queue == null)
        {
            throw new ArgumentNullException(nameof(queue));
        }

        // A queue with fewer than four bytes gives (false, 0) and stays untouched.
        if (queue.Count < SizeOfLengthPrefix)
        {
            return (false, 0);
        }

        var buffer = _bufferPool.GetInstance();
        try
        {
            // Peek does not consume anything, so if decoding throws, the queue still holds the
            // whole prefix. Skip only runs after the decode succeeds.
            if (queue.Peek(buffer, 0, SizeOfLengthPrefix) != SizeOfLengthPrefix)
            {
                throw new CoreInvalidOperationException(typeof(CoreSerializerLengthPrefixBinaryProcessor), nameof(ReadLength));
            }
                
            var length = EncodingOfLengthPrefix.Decode(buffer, 0);
            queue.Skip(SizeOfLengthPrefix);
                
            return (true, length);
        }
        finally
        {
            _bufferPool.Recycle(buffer);
        }
    }
        
    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.ReadLengthAsync(Stream, CancellationToken)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="stream" /> is null.
    /// </exception>
    public async Task<(bool Success, long Length)> ReadLengthAsync(Stream stream, CancellationToken cancellationToken)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }
            
        var restorePositionOnError = false;
        var position = 0L;
            
        // Try to use MemoryStream extensions.
        if (stream.CanSeek)
        {
            restorePositionOnError = true;
            position = stream.Position;
            // This is the same early return as in the synchronous path: less than a full prefix
            // left gives (false, 0) with the position unchanged.
            if (stream.Length - position < SizeOfLengthPrefix)
            {
                return (false, 0);
            }
                
            if (stream is MemoryStream memoryStream && memoryStream.CanWrite)
            {
                try
                {
                    var buffer = memoryStream.GetBuffer();
                    var length = EncodingOfLengthPrefix.Decode(buffer, (int) position);
                    memoryStream.Position = position + SizeOfLengthPrefix;
                    return (true, length);
                }
                catch (UnauthorizedAccessException)
                {
                    // Continue below.
                }
            }
        }

        try
        {
            var buffer = _bufferPool.GetInstance();

            try
            {
                // ReadExactlyAsync reads until all four bytes have arrived. Reaching end of stream
                // first raises EndOfStreamException and the catch below rewinds the stream.
                await stream.ReadExactlyAsync(buffer, 0, SizeOfLengthPrefix, cancellationToken).ConfigureAwait(false);
                    
                var length = EncodingOfLengthPrefix.Decode(buffer, 0);
                return (true, length);
            }
            finally
            {
                _bufferPool.Recycle(buffer);
            }
        }
        catch
        {
            if (restorePositionOnError)
            {
                stream.Position = position;
            }
                
            throw;
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.WriteLength(Stream, long)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="stream" /> is null.
    /// </exception>
    /// <exception cref="CoreArgumentValueTooLowException">
    ///     The parameter <paramref name="length" /> is negative.<br />
    ///     -or-<br />
    ///     The value is less than 0.
    /// </exception>
    /// <exception cref="CoreArgumentValueTooHighException">
    ///     The parameter <paramref name="length" /> is out of the supported range of the <see cref="ICoreSerializerLengthPrefixProcessor.Representation" />.<br />
    ///     -or-<br />
    ///     The value is greater than <see cref="uint.MaxValue" />.
    /// </exception>
    public int WriteLength(Stream stream, long length)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }
            
        if (length < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(length), length, 0);
        }

        // The wire format holds an unsigned 32-bit value, so any length above uint.MaxValue
        // (4294967295) is rejected instead of being truncated.
        if (length > uint.MaxValue)
        {
            throw new CoreArgumentValueTooHighException(nameof(length), length, uint.MaxValue);
        }
            
        stream.Write(EncodingOfLengthPrefix.Encode((uint) length), 0, SizeOfLengthPrefix);
        return SizeOfLengthPrefix;
    }
        
    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.WriteLength(ICoreQueueInput{T}, long)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="queue" /> is null.
    /// </exception>
    public int WriteLength(ICoreQueueInput<byte> queue, long length)
    {
        if (queue == null)
        {
            throw new ArgumentNullException(nameof(queue));
        }

        // This overload checks no range: (uint) keeps only the low 32 bits. For example,
        // 4294967296 is written as 0, and a negative length wraps around.
        queue.Enqueue(EncodingOfLengthPrefix.Encode((uint) length));
        return SizeOfLengthPrefix;
    }
        
    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.WriteLengthAsync(Stream, long, CancellationToken)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="stream" /> is null.
    /// </exception>
    /// <exception cref="CoreArgumentValueTooLowException">
    ///     The parameter <paramref name="length" /> is negative.<br />
    ///     -or-<br />
    ///     The value is less than 0.
    /// </exception>
    /// <exception cref="CoreArgumentValueTooHighException">
    ///     The parameter <paramref name="length" /> is out of the supported range of the <see cref="ICoreSerializerLengthPrefixProcessor.Representation" />.<br />
    ///     -or-<br />
    ///     The value is greater than <see cref="uint.MaxValue" />.
    /// </exception>
    public async Task<int> WriteLengthAsync(Stream stream, long length, CancellationToken cancellationToken)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }
            
        if (length < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(length), length, 0);
        }

        if (length > uint.MaxValue)
        {
            throw new CoreArgumentValueTooHighException(nameof(length), length, uint.MaxValue);
        }
            
        // Encode returns a fresh array each time, so no pooled buffer needs to be recycled on this
        // path.
        await stream.WriteAsync(EncodingOfLengthPrefix.Encode((uint) length), 0, SizeOfLengthPrefix, cancellationToken).ConfigureAwait(false);
        return SizeOfLengthPrefix;
    }

    /// <summary>
    ///     Encoding for a length prefix.
    /// </summary>
    private abstract class Encoding
    {
        internal abstract byte[] Encode(uint length);
        
        internal abstract uint Decode(byte[] buffer, int startIndex);
    }

    /// <summary>
    ///     Little Endian Encoding.
    /// </summary>
    private sealed class LittleEndianEncoding : Encoding
    {
        internal override byte[] Encode(uint length)
        {
            return BitConverter.GetBytes(length);
        }
        
        internal override uint Decode(byte[] buffer, int startIndex)
        {
            return BitConverter.ToUInt32(buffer, startIndex);
        }
    }
        
    /// <summary>
    ///     Big Endian Encoding.
    /// </summary>
    private sealed class BigEndianEncoding : Encoding
    {
        [SuppressMessage("Performance", "S3346:Expression can be simplified")]
        internal override byte[] Encode(uint length)
        {
            var lengthBuffer = BitConverter.GetBytes(length);
            var buffer = new byte[DefaultSizeOfLengthPrefix];
            for (var i = 0; i < DefaultSizeOfLengthPrefix; i++)
            {
                // Byte i goes to index 3 - i. For example, native bytes {0x01,0x02,0x03,0x04} are
                // written as {0x04,0x03,0x02,0x01}.
                var writeIndex = DefaultSizeOfLengthPrefix - (1 + i);
                buffer[writeIndex] = lengthBuffer[i];
            }
                
            return buffer;
        }
        
        internal override uint Decode(byte[] buffer, int startIndex)
        {
            var shiftBuffer = new byte[DefaultSizeOfLengthPrefix];
            for (var i = 0; i < DefaultSizeOfLengthPrefix; i++)
            {
                // Reading from index startIndex + 3 down to startIndex undoes Encode's reversal,
                // so BitConverter gets the bytes in native order.
                var readIndex = startIndex + 3 - i;
                shiftBuffer[i] = buffer[readIndex];
            }
                
            return BitConverter.ToUInt32(shiftBuffer, 0);
        }
    }
}
