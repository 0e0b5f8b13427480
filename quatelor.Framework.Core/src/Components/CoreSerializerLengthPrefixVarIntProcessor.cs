using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
///     Class representing a length prefix VarInt processor.
/// </summary>
public sealed class CoreSerializerLengthPrefixVarIntProcessor : ICoreSerializerLengthPrefixProcessor
{
    /// <summary>
    ///     VarInt helper.
    /// </summary>
    private readonly ICoreVarIntHelper _varIntHelper;
        
    /// <summary>
    ///     Object pool for reading and writing length prefixes.
    /// </summary>
    private readonly ICoreInstancePool<byte[]> _bufferPool;
    
    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.Representation" />
    public CoreSerializerRepresentation Representation => CoreSerializerRepresentation.VarInt;

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.SizeOfLengthPrefix" />
    public int SizeOfLengthPrefix => 0;
        
    /// <inheritdoc cref="CoreSerializerLengthPrefixVarIntProcessor" />
    public CoreSerializerLengthPrefixVarIntProcessor(ICoreInstancePoolFactory instancePoolFactory, ICoreVarIntHelper varIntHelper)
    {
        if (instancePoolFactory == null)
        {
            throw new ArgumentNullException(nameof(instancePoolFactory));
        }

        if (varIntHelper == null)
        {
            throw new ArgumentNullException(nameof(varIntHelper));
        }
            
        _varIntHelper = varIntHelper;

        // Pooled buffers are sized to the largest possible encoded long, so one buffer can hold
        // any prefix.
        var sizeOfLengthPrefix = varIntHelper.VarLongMaxLength;
        _bufferPool = instancePoolFactory.CreateInstancePool<byte[]>(() => new byte[sizeOfLengthPrefix]);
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
            
        var convertResult = _varIntHelper.TryConvertFromBase128VarLong(stream);
        
        var result = convertResult.success;
        var value = convertResult.value;
        var encodedByteCount = convertResult.bytesRead;
        
        // No read due to either an exception in the called method or a ByteCount of 0.
        if (!result || encodedByteCount == 0)
        {
            return (false, 0);
        }
        
        // Successfully read the buffer.
        return (true, value);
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

        // An empty queue gives (false, 0) without renting a buffer.
        if (queue.IsEmpty)
        {
            return (false, 0);
        }
            
        var buffer = _bufferPool.GetInstance();
        try
        {
            // At most VarLongMaxLength bytes are peeked. A shorter queue may hold only part of a
            // prefix, which is left for TryConvertFromBase128VarLong to reject.
            var countOfBytesToRead = Math.Min(queue.Count, _varIntHelper.VarLongMaxLength);
            if (queue.Peek(buffer, 0, countOfBytesToRead) != countOfBytesToRead)
            {
                throw new CoreInvalidOperationException(this, nameof(ReadLength));
            }
            
            // Decoding works on the peeked copy, so the queue is only consumed once the decode has
            // succeeded.
            var convertResult = _varIntHelper.TryConvertFromBase128VarLong(buffer, 0, countOfBytesToRead);
        
            var result = convertResult.success;
            var value = convertResult.value;
            var encodedByteCount = convertResult.bytesRead;

            // No read due to either an exception in the called method or a ByteCount of 0.
            if (!result || encodedByteCount == 0)
            {
                return (false, 0);
            }

            // Successfully read the buffer.
            queue.Skip(encodedByteCount);
            return (true, value);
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

        var (value, encodedByteCount) = await _varIntHelper.ConvertFromBase128VarLongAsync(stream, cancellationToken).ConfigureAwait(false);
        // Here only a zero byte count signals failure; the synchronous overload also checks a
        // Success flag.
        return encodedByteCount == 0 ? (false, 0) : (true, value);
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.WriteLength(Stream,long)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="stream" /> is null.
    /// </exception>
    /// <exception cref="CoreArgumentValueTooLowException">
    ///     The parameter <paramref name="length" /> is negative.<br />
    ///     -or-<br />
    ///     The value is less than 0.
    /// </exception>
    /// <exception cref="CoreInvalidOperationException">
    ///     Unable to convert the length into a VarInt.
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
            
        // The return value is the number of bytes written, which varies with the size of length,
        // since SizeOfLengthPrefix is 0 for this representation.
        return _varIntHelper.ConvertToBase128VarLong(length, stream);
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.WriteLength(ICoreQueueInput{T},long)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="queue" /> is null.
    /// </exception>
    /// <exception cref="CoreArgumentValueTooLowException">
    ///     The parameter <paramref name="length" /> is negative.<br />
    ///     -or-<br />
    ///     The value is less than 0.
    /// </exception>
    /// <exception cref="CoreInvalidOperationException">
    ///     Unable to convert the length into a VarInt.
    /// </exception>
    public int WriteLength(ICoreQueueInput<byte> queue, long length)
    {
        if (queue == null)
        {
            throw new ArgumentNullException(nameof(queue));
        }
            
        if (length < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(length), length, 0);
        }
            
        var buffer = _bufferPool.GetInstance();
        try
        {
            var encodedByteCount = _varIntHelper.ConvertToBase128VarLong(length, buffer, 0, _varIntHelper.VarLongMaxLength);
            // The segment covers only the encoded bytes, not the whole pooled buffer, and the
            // buffer is recycled right after Enqueue.
            queue.Enqueue(new ArraySegment<byte>(buffer, 0, encodedByteCount));
            return encodedByteCount;
        }
        finally
        {
            _bufferPool.Recycle(buffer);
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessor.WriteLengthAsync(Stream, long, CancellationToken)" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="stream" /> is null.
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
            
        return await _varIntHelper.ConvertToBase128VarLongAsync(length, stream, cancellationToken).ConfigureAwait(false);
    }
}
