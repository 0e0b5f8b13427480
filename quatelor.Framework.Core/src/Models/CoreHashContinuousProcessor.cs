using System;
using System.Buffers;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

/// <inheritdoc cref="ICoreHashContinuousProcessor" />
/// <remarks>This class cannot be inherited.</remarks>
internal sealed class CoreHashContinuousProcessor<THashAlgorithm> : Stream, ICoreHashContinuousProcessor
	where THashAlgorithm : HashAlgorithm
{
	/// <summary>
	/// Shared pool used only to encode strings before hashing; a rented array may be longer than
	/// requested, so only the byte count from GetBytes is hashed.
	/// </summary>
	private static readonly ArrayPool<byte> SharedArrayPool = ArrayPool<byte>.Shared;

	private readonly CoreHashProcessorBase<THashAlgorithm> _hashProcessor;
	/// <summary>
	/// Null marks the processor as disposed; every public operation checks it under the lock and
	/// throws CoreObjectDisposingException.
	/// </summary>
	private THashAlgorithm? _hashAlgorithm;
	/// <summary>
	/// Guards _hashAlgorithm and _isInitialized together, so that concurrent writers cannot
	/// interleave inside one transform.
	/// </summary>
	private readonly CoreExclusiveLockSlim _lock;
	/// <summary>
	/// Stays false until the first Write. GetHashAndReset throws while it is false, so requesting a
	/// hash with nothing written fails instead of returning the hash of empty input.
	/// </summary>
	private bool _isInitialized;

	ICoreHashProcessor ICoreHashContinuousProcessor.HashProcessor => _hashProcessor;
	Stream ICoreHashContinuousProcessor.Stream => this;

	public sealed override bool CanRead => false;
	public sealed override bool CanSeek => false;
	public sealed override bool CanWrite => true;

	/// <inheritdoc />
	/// <exception cref="CoreStreamIsWriteOnlyException">This stream is write-only.</exception>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public sealed override long Length => throw new CoreStreamIsWriteOnlyException();
	/// <inheritdoc />
	/// <exception cref="CoreStreamIsWriteOnlyException">This stream is write-only.</exception>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public sealed override long Position
	{
		get => 0;
		set => throw new CoreStreamIsWriteOnlyException();
	}

	internal CoreHashContinuousProcessor(CoreHashProcessorBase<THashAlgorithm> hashProcessor, THashAlgorithm hashAlgorithm)
	{
		_hashProcessor = hashProcessor;
		_hashAlgorithm = hashAlgorithm;
		_lock = hashProcessor.LockFactory.CreateExclusiveLock();

		_isInitialized = false;
	}
	~CoreHashContinuousProcessor()
	{
		try { Dispose(false); } catch {/*ignore errors*/}
	}
	/// <inheritdoc />
	/// <exception cref="ObjectDisposedException">This instance has been disposed.</exception>
	protected sealed override void Dispose(bool disposing)
	{
		if (!disposing)
		{
			base.Dispose(disposing);
			return;
		}

		_lock.EnterLock();
		try
		{
			if (_hashAlgorithm is not null)
			{
				// The field is cleared before recycling, so a second Dispose finds null and cannot
				// return the same algorithm to the pool twice.
				THashAlgorithm algorithm = _hashAlgorithm;
				_hashAlgorithm = null;
				_hashProcessor.HashAlgorithmPool.Recycle(algorithm);
			}
		}
		finally
		{
			_isInitialized = false;
			_lock.ExitLock();
		}

		base.Dispose(disposing);

		// The algorithm is already back in the pool at this point, so the finalizer has nothing
		// left to do.
		GC.SuppressFinalize(this);
	}

	/// <inheritdoc cref="ICoreResetable.Reset()" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	/// <remarks>
	///		All pending hash computations will be irrevocably abandoned.<br />
	///		This method has no effect, if the processor is already in initial state.
	/// </remarks>
	public void Reset()
	{
		_lock.EnterLock();
		try
		{
			if (_hashAlgorithm is null)
				throw new CoreObjectDisposingException(typeof(CoreHashContinuousProcessor<THashAlgorithm>));

			// Nothing has been written yet, so the algorithm is still in its initial state and
			// Initialize can be skipped.
			if (!_isInitialized)
				return;

			_isInitialized = true;
			_hashAlgorithm.Initialize();
		}
		finally
		{
			_lock.ExitLock();
		}
	}

	public sealed override void Flush()
	{
		/*nothing to do*/
	}

	/// <inheritdoc />
	/// <exception cref="CoreStreamIsWriteOnlyException">This stream is write-only.</exception>
	public sealed override void SetLength(long value)
	{
		throw new CoreStreamIsWriteOnlyException();
	}
	/// <inheritdoc />
	/// <exception cref="CoreStreamIsWriteOnlyException">This stream is write-only.</exception>
	public sealed override long Seek(long offset, SeekOrigin origin)
	{
		throw new CoreStreamIsWriteOnlyException();
	}
	/// <inheritdoc />
	/// <exception cref="CoreStreamIsWriteOnlyException">This stream is write-only.</exception>
	public sealed override int Read(byte[] buffer, int offset, int count)
	{
		throw new CoreStreamIsWriteOnlyException();
	}

	/// <inheritdoc />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public sealed override void Write(byte[] buffer, int offset, int count)
	{
		_lock.EnterLock();
		try
		{
			if (_hashAlgorithm is null)
				throw new CoreObjectDisposingException(typeof(CoreHashContinuousProcessor<THashAlgorithm>));

			// Initialization happens on the first write only. After GetHashAndReset the flag stays
			// true, because that method reinitializes the algorithm itself.
			if (!_isInitialized)
			{
				_hashAlgorithm.Initialize();
				_isInitialized = true;
			}
			// A zero-length write still calls TransformBlock once, which returns 0 and exits the
			// loop; the flag is set either way, so later hashing becomes legal.
			do
			{
				// A null output buffer just feeds the bytes into the hash. The loop advances by
				// the amount processed and breaks if nothing was consumed, so it cannot spin.
				int processed = _hashAlgorithm.TransformBlock(buffer, offset, count, null, 0);
				if (processed == 0)
					break;

				offset += processed;
				count -= processed;
			} while (count != 0);
		}
		finally
		{
			_lock.ExitLock();
		}
	}

	#region Write[Async](...)

	/// <inheritdoc cref="ICoreHashContinuousProcessor.Write(byte[])" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public void Write(byte[] buffer)
	{
		Write(buffer, 0, buffer.Length);
	}
	/// <inheritdoc cref="ICoreHashContinuousProcessor.Write(ArraySegment{byte})" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public void Write(ArraySegment<byte> buffer)
	{
		// An empty segment, including a default one with a null Array, is skipped and does not
		// mark the processor as initialized.
		if (buffer.Count != 0)
			Write(buffer.Array!, buffer.Offset, buffer.Count);
	}
	/// <inheritdoc cref="ICoreHashContinuousProcessor.Write(Stream)" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public void Write(Stream stream)
	{
		if (stream is null)
			throw new ArgumentNullException(nameof(stream));

		// CopyTo calls Write once per chunk and each chunk takes the lock separately, so writes
		// from other threads can land between chunks.
		stream.CopyTo(this);
	}
	/// <inheritdoc cref="ICoreHashContinuousProcessor.Write(string, Encoding?)" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public void Write(string text, Encoding? encoding = null)
	{
		if (text is null)
			throw new ArgumentNullException(nameof(text));

		if (encoding is null)
			encoding = Encoding.UTF8;

		int count = encoding.GetByteCount(text);
		byte[] buffer = SharedArrayPool.Rent(count);
		try
		{
			count = encoding.GetBytes(text, 0, text.Length, buffer, 0);
			Write(buffer, 0, count);
		}
		finally
		{
			SharedArrayPool.Return(buffer);
		}
	}

	/// <inheritdoc cref="ICoreHashContinuousProcessor.WriteAsync(byte[], CancellationToken)" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public Task WriteAsync(byte[] buffer, CancellationToken cancellationToken)
	{
		return WriteAsync(buffer, 0, buffer.Length, cancellationToken);
	}
	/// <inheritdoc cref="ICoreHashContinuousProcessor.WriteAsync(ArraySegment{byte}, CancellationToken)" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public Task WriteAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken)
	{
		return buffer.Count != 0
			? WriteAsync(buffer.Array!, buffer.Offset, buffer.Count, cancellationToken)
			: Task.CompletedTask;
	}
	/// <inheritdoc cref="ICoreHashContinuousProcessor.WriteAsync(Stream, CancellationToken)" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public async Task WriteAsync(Stream stream, CancellationToken cancellationToken)
	{
		if (stream is null)
			throw new ArgumentNullException(nameof(stream));

		// 81920 bytes is the buffer size that Stream.CopyToAsync uses by default.
		await stream.CopyToAsync(this, 81920, cancellationToken).ConfigureAwait(false);
	}
	/// <inheritdoc cref="ICoreHashContinuousProcessor.WriteAsync(string, CancellationToken, Encoding?)" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	public Task WriteAsync(string text, CancellationToken cancellationToken, Encoding? encoding = null)
	{
		// Despite the name, the text is encoded and hashed synchronously on the calling thread,
		// and an already completed task is returned; the token is not consulted.
		if (encoding is null)
			encoding = Encoding.UTF8;

		int count = encoding.GetByteCount(text);
		byte[] buffer = SharedArrayPool.Rent(count);
		try
		{
			count = encoding.GetBytes(text, 0, text.Length, buffer, 0);
			Write(buffer, 0, count);
		}
		finally
		{
			SharedArrayPool.Return(buffer);
		}

		return Task.CompletedTask;
	}

	#endregion

	/// <inheritdoc cref="ICoreHashContinuousProcessor.GetHashAndReset()" />
	/// <exception cref="CoreObjectDisposingException">The object is disposed or is currently disposing.</exception>
	/// <exception cref="CoreInvalidOperationException">Unable to compute hash since no data have written into the processor.</exception>
	public byte[] GetHashAndReset()
	{
		_lock.EnterLock();
		try
		{
			if (_hashAlgorithm is null)
				throw new CoreObjectDisposingException(typeof(CoreHashContinuousProcessor<THashAlgorithm>));

			if (!_isInitialized)
				throw new CoreInvalidOperationException(this, nameof(GetHashAndReset));

			try
			{
				// Finalizing with an empty block is what makes Hash available.
				_hashAlgorithm.TransformFinalBlock(CoreHashProcessorBase.EmptyBuffer, 0, 0);
				return _hashAlgorithm.Hash!;
			}
			finally
			{
				// The return value is read before this finally block runs, so Initialize cannot
				// clear it. Initialize also runs when finalization throws, leaving the algorithm
				// ready for new input.
				_hashAlgorithm.Initialize();
			}
		}
		finally
		{
			_lock.ExitLock();
		}
	}
}
