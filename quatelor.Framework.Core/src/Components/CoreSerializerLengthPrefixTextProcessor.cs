using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
///     Class representing a text length prefix processor.
/// </summary>
public sealed class CoreSerializerLengthPrefixTextProcessor : ICoreSerializerLengthPrefixProcessor
{
    /// <summary>
    ///     Default size of the length prefix in bytes.
    /// </summary>
    private const int DefaultSizeOfLengthPrefix = 8;
        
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
    static CoreSerializerLengthPrefixTextProcessor()
    {
        // There is no difference in the encoding. Always UTF8 will be used.
        EncodingOfLengthPrefix = Encoding.UTF8;
    }
    
    /// <summary>
    ///     Decodes the serialized length prefix from the buffer.
    /// </summary>
    /// <param name="buffer">
    ///     Buffer containing the serialized length prefix.
    /// </param>
    /// <param name="offset">
    ///    Start position of the length prefix within the buffer.
    /// </param>
    /// <remarks>
    ///     No sanity checks!
    /// </remarks>
    private static uint DecodeLengthPrefix(byte[] buffer, int offset)
    {
        // This reads exactly eight bytes as UTF-8 text and parses them as base-16. For example,
        // "0000001a" gives 26. Non-hex text makes Convert throw.
        var text = EncodingOfLengthPrefix.GetString(buffer, offset, DefaultSizeOfLengthPrefix);
        return Convert.ToUInt32(text, 16);
    }

    /// <summary>
    ///     Encodes the length prefix onto the buffer.
    /// </summary>
    /// <param name="buffer">
    ///     Buffer used to store the serialized length prefix.
    /// </param>
    /// <param name="length">
    ///    Length of the following data.
    /// </param>
    /// <remarks>
    ///     No sanity checks!
    /// </remarks>
    private static void EncodeLengthPrefix(byte[] buffer, uint length)
    {
        // Lowercase hex is left-padded to eight characters. For example, 26 becomes "0000001a" and
        // uint.MaxValue becomes "ffffffff", so every uint fits exactly.
        var text = Convert.ToString(length, 16).PadLeft(DefaultSizeOfLengthPrefix, '0');

        // ReSharper disable once CommentTypo
        // Converting an 8 digit hexstring in to bytes will always result in 8 bytes.
        if (EncodingOfLengthPrefix.GetBytes(text, 0, DefaultSizeOfLengthPrefix, buffer, 0) != DefaultSizeOfLengthPrefix)
        {
            throw new CoreInvalidOperationException(typeof(CoreSerializerLengthPrefixTextProcessor), nameof(EncodeLengthPrefix));
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.Representation" />
    public CoreSerializerRepresentation Representation => CoreSerializerRepresentation.Text;

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.SizeOfLengthPrefix" />
    public int SizeOfLengthPrefix => DefaultSizeOfLengthPrefix;

    /// <inheritdoc cref="CoreSerializerLengthPrefixTextProcessor" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="instancePoolFactory"/> is null.
    /// </exception>
    public CoreSerializerLengthPrefixTextProcessor(ICoreInstancePoolFactory instancePoolFactory)
    {
        if (instancePoolFactory == null)
        {
            throw new ArgumentNullException(nameof(instancePoolFactory));
        }

        // Pooled buffers are exactly eight bytes, the size of the hex prefix.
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
            // Fewer than eight remaining bytes gives (false, 0) and leaves the position where it
            // was.
            if (stream.Length - position < SizeOfLengthPrefix)
            {
                return (false, 0);
            }
                
            if (stream is MemoryStream memoryStream && memoryStream.CanWrite)
            {
                try
                {
                    // GetBuffer may throw UnauthorizedAccessException for a non-exposable
                    // MemoryStream. In that case the Read path below is used.
                    var length = DecodeLengthPrefix(memoryStream.GetBuffer(), (int) position);
                    stream.Position = position + SizeOfLengthPrefix;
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
                // ReadExactly repeats reads until eight bytes arrive; hitting the end of the stream
                // first throws EndOfStreamException. The catch then restores the position on
                // seekable streams.
                stream.ReadExactly(buffer, 0, SizeOfLengthPrefix);
                    
                var length = DecodeLengthPrefix(buffer, 0);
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
                // Rewinding also covers a failed hex parse, so the caller can inspect the same
                // bytes again.
                stream.Position = position;
            }
                
            throw;
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.ReadLength(ICoreQueueOutput{T})" />
    /// <exception cref="ArgumentNullException">
    ///     The <paramref name="queue" /> is null.
    /// </exception>
    public (bool Success, long Length) ReadLength(ICoreQueueOutput<byte> queue)
    {
        if (queue == null)
        {
            throw new ArgumentNullException(nameof(queue));
        }

        if (queue.Count < SizeOfLengthPrefix)
        {
            return (false, 0);
        }
            
        var buffer = _bufferPool.GetInstance();
        try
        {
            // Peek leaves the bytes in the queue. They are skipped only after DecodeLengthPrefix
            // has parsed them.
            if (queue.Peek(buffer, 0, SizeOfLengthPrefix) != SizeOfLengthPrefix)
            {
                throw new CoreInvalidOperationException(typeof(CoreSerializerLengthPrefixBinaryProcessor), nameof(ReadLength));
            }
            
            var length = DecodeLengthPrefix(buffer, 0);
            queue.Skip(SizeOfLengthPrefix);
            return (true, length);
        }
        finally
        {
            _bufferPool.Recycle(buffer);
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.ReadLengthAsync(Stream,CancellationToken)" />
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
            if (stream.Length - position < SizeOfLengthPrefix)
            {
                return (false, 0);
            }
                
            if (stream is MemoryStream memoryStream && memoryStream.CanWrite)
            {
                try
                {
                    var length = DecodeLengthPrefix(memoryStream.GetBuffer(), (int) position);
                    stream.Position = position + SizeOfLengthPrefix;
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
                await stream.ReadExactlyAsync(buffer, 0, SizeOfLengthPrefix, cancellationToken).ConfigureAwait(false);
                    
                var length = DecodeLengthPrefix(buffer, 0);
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

        if (length > uint.MaxValue)
        {
            throw new CoreArgumentValueTooHighException(nameof(length), length, uint.MaxValue);
        }

        var buffer = _bufferPool.GetInstance();
        try
        {
            EncodeLengthPrefix(buffer, (uint) length);
            stream.Write(buffer, 0, SizeOfLengthPrefix);
        }
        finally
        {
            _bufferPool.Recycle(buffer);
        }
            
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
            
        var buffer = _bufferPool.GetInstance();
        try
        {
            // No range check is done: (uint) keeps only the low 32 bits of length, so values
            // outside 0..uint.MaxValue are written wrapped.
            EncodeLengthPrefix(buffer, (uint) length);
            // The buffer goes back to the pool right after Enqueue, so Enqueue has to copy the
            // segment's bytes before it returns.
            queue.Enqueue(new ArraySegment<byte>(buffer, 0, DefaultSizeOfLengthPrefix));
        }
        finally
        {
            _bufferPool.Recycle(buffer);
        }
            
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
        
        var buffer = _bufferPool.GetInstance();       
        try
        {
            // This formats the long directly. After the range check above it has at most eight hex
            // digits, so the result matches EncodeLengthPrefix.
            var text = Convert.ToString(length, 16).PadLeft(DefaultSizeOfLengthPrefix, '0');

            // ReSharper disable once CommentTypo
            // Converting an 8 digit hexstring in to bytes will always result in 8 bytes.
            if (EncodingOfLengthPrefix.GetBytes(text, 0, DefaultSizeOfLengthPrefix, buffer, 0) != DefaultSizeOfLengthPrefix)
            {
                throw new CoreInvalidOperationException(this, nameof(WriteLengthAsync));
            }
                
            // The pooled buffer is held until the asynchronous write completes, and only then
            // recycled in finally.
            await stream.WriteAsync(buffer, 0, SizeOfLengthPrefix, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            _bufferPool.Recycle(buffer);
        }
            
        return SizeOfLengthPrefix;
    }
}
