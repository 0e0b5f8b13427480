/*
 * Implements hashing on top of a pool of reusable HashAlgorithm instances. The non-generic base
 * turns strings into bytes in a rented buffer and hands them to the abstract byte overloads. The
 * generic base implements those overloads: each one borrows an algorithm from the pool, hashes,
 * and always gives the algorithm back in a finally block. The async overloads run the synchronous
 * ones on the thread pool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// The non-generic base says it has no continuous processor; the generic subclass overrides
    /// both members to provide one.
    /// </summary>
    [DebuggerDisplay("HashProcessor[{HashAlgorithmName}]")]
    public abstract class CoreHashProcessorBase : ICoreHashProcessor
    {
        #region Protected Constants

        /// <summary>
        /// Stands in for the array of a default ArraySegment, whose Array is null, so that hashing
        /// it yields the hash of empty input.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly byte[] EmptyBuffer = Array.Empty<byte>();
        private static readonly System.Buffers.ArrayPool<byte> SharedArrayPool = System.Buffers.ArrayPool<byte>.Shared;

        #endregion

        #region Methods

        /// <inheritdoc/>
        public virtual bool SupportsContinuousProcessor
            => false;

        /// <inheritdoc/>
        public virtual ICoreHashContinuousProcessor CreateContinuousProcessor() => throw new CoreMemberAccessNotSupportedException(this, nameof(CreateContinuousProcessor));
        /// <inheritdoc/>
        public virtual byte[] ComputeHash(string text, Encoding? encoding = null)
        {
            if (text is null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            encoding ??= Encoding.UTF8;

            // Rent can return an array longer than requested. The count that GetBytes returns
            // marks how much of it holds the text.
            var byteCount = encoding.GetByteCount(text);
            var buffer = SharedArrayPool.Rent(byteCount);

            try
            {
                byteCount = encoding.GetBytes(text, 0, text.Length, buffer, 0);
                return ComputeHash(new ArraySegment<byte>(buffer, 0, byteCount));
            }
            finally
            {
                // The finally block gives the rented array back to the shared pool even when
                // hashing throws.
                SharedArrayPool.Return(buffer, clearArray: false);
            }
        }

        /// <inheritdoc/>
        public virtual async Task<byte[]> ComputeHashAsync(string text, CancellationToken cancellationToken, Encoding? encoding = null)
        {
            if (text is null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            encoding ??= Encoding.UTF8;

            var byteCount = encoding.GetByteCount(text);
            var buffer = SharedArrayPool.Rent(byteCount);

            try
            {
                byteCount = encoding.GetBytes(text, 0, text.Length, buffer, 0);
                // The await is inside the try block, so the buffer is not returned until the hash
                // has been computed. Without the await there, the finally block could release the
                // buffer while the task is still reading it.
                return await ComputeHashAsync(new ArraySegment<byte>(buffer, 0, byteCount), cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                SharedArrayPool.Return(buffer, clearArray: false);
            }
        }

        /// <inheritdoc/>
        public abstract byte[] ComputeHash(byte[] data); /// <inheritdoc/>
        public abstract byte[] ComputeHash(ArraySegment<byte> data); /// <inheritdoc/>
        public abstract byte[] ComputeHash(Stream stream);

        /// <inheritdoc/>
        public abstract Task<byte[]> ComputeHashAsync(byte[] data, CancellationToken cancellationToken); /// <inheritdoc/>
        public abstract Task<byte[]> ComputeHashAsync(ArraySegment<byte> data, CancellationToken cancellationToken); /// <inheritdoc/>
        public abstract Task<byte[]> ComputeHashAsync(Stream stream, CancellationToken cancellationToken);

        #endregion
        #region Properties Implementation of ICoreHashProcessor

        /// <inheritdoc/>
        public abstract string HashAlgorithmName { get; } /// <inheritdoc/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public abstract int HashSizeInBits { get; }

        #endregion
    }

    /// <summary>
    /// Binds the abstract hashing API to a concrete HashAlgorithm. Instances come from a pool that
    /// the constructor creates, with CreateHashAlgorithmInstance as the way to make new ones.
    /// </summary>
    public abstract class CoreHashProcessorBase<THashAlgorithm> : CoreHashProcessorBase
        where THashAlgorithm : HashAlgorithm
    {
        /// <summary>
        /// Filled in on first read, by borrowing one algorithm from the pool.
        /// </summary>
        private readonly Lazy<int> _hashSizeInBits;

        #region Methods

        protected abstract THashAlgorithm CreateHashAlgorithmInstance();

        /// <inheritdoc/>
        public override ICoreHashContinuousProcessor CreateContinuousProcessor()
        {
            // The pooled algorithm is passed to the continuous processor together with this
            // processor, instead of being recycled here.
            return new CoreHashContinuousProcessor<THashAlgorithm>(this, HashAlgorithmPool.GetInstance());
        }

        /// <inheritdoc/>
        public override byte[] ComputeHash(byte[] data)
        {
            if (data is null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // A pooled algorithm is used by one call at a time. It is returned in the finally
            // block so that it is not lost when ComputeHash throws.
            var hashAlgorithm = HashAlgorithmPool.GetInstance();

            try
            {
                return hashAlgorithm.ComputeHash(data);
            }
            finally
            {
                HashAlgorithmPool.Recycle(hashAlgorithm);
            }
        }

        /// <inheritdoc/>
        public override byte[] ComputeHash(ArraySegment<byte> data)
        {
            var hashAlgorithm = HashAlgorithmPool.GetInstance();

            try
            {
                // With a default segment, this hashes zero bytes from the empty buffer.
                return hashAlgorithm.ComputeHash(data.Array ?? EmptyBuffer, data.Offset, data.Count);
            }
            finally
            {
                HashAlgorithmPool.Recycle(hashAlgorithm);
            }
        }

        /// <inheritdoc/>
        public override byte[] ComputeHash(Stream stream)
        {
            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            var hashAlgorithm = HashAlgorithmPool.GetInstance();

            try
            {
                return hashAlgorithm.ComputeHash(stream);
            }
            finally
            {
                HashAlgorithmPool.Recycle(hashAlgorithm);
            }
        }

        /// <inheritdoc/>
        public override Task<byte[]> ComputeHashAsync(byte[] data, CancellationToken cancellationToken)
        {
            if (data is null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // An already-cancelled token gives a cancelled task without hashing. After the task
            // has started, the token no longer stops the synchronous hash.
            return !cancellationToken.IsCancellationRequested
                ? Task.Run(() => ComputeHash(data), cancellationToken)
                : Task.FromCanceled<byte[]>(cancellationToken);
        }

        /// <inheritdoc/>
        public override Task<byte[]> ComputeHashAsync(ArraySegment<byte> data, CancellationToken cancellationToken)
        {
            return !cancellationToken.IsCancellationRequested
                ? Task.Run(() => ComputeHash(data), cancellationToken)
                : Task.FromCanceled<byte[]>(cancellationToken);
        }

        /// <inheritdoc/>
        public override Task<byte[]> ComputeHashAsync(Stream stream, CancellationToken cancellationToken)
        {
            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            return !cancellationToken.IsCancellationRequested
                ? Task.Run(() => ComputeHash(stream), cancellationToken)
                : Task.FromCanceled<byte[]>(cancellationToken);
        }

        /// <summary>
        /// Reads HashSize from a borrowed instance, so SHA256 reports 256 without a separate table
        /// of sizes.
        /// </summary>
        private int GetHashSizeInBits()
        {
            var hashAlgorithm = HashAlgorithmPool.GetInstance();

            try
            {
                return hashAlgorithm.HashSize;
            }
            finally
            {
                HashAlgorithmPool.Recycle(hashAlgorithm);
            }
        }

        #endregion
        #region Properties Implementation of ICoreHashProcessor

        /// <inheritdoc/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override int HashSizeInBits => _hashSizeInBits.Value; /// <inheritdoc/>
        public override bool SupportsContinuousProcessor => true;

        #endregion
        #region Properties

        protected internal ICoreLockFactory LockFactory { get; }
        internal ICoreInstancePool<THashAlgorithm> HashAlgorithmPool { get; }

        #endregion
        #region Constructors

        protected CoreHashProcessorBase(ICoreInstancePoolFactory instancePoolFactory, ICoreLockFactory lockFactory)
        {
            if (instancePoolFactory is null)
            {
                throw new ArgumentNullException(nameof(instancePoolFactory));
            }

            if (lockFactory is null)
            {
                throw new ArgumentNullException(nameof(lockFactory));
            }

            LockFactory = lockFactory;
            // This call is a virtual method used while the base constructor runs; the overrides in
            // CoreHashProcessor read no instance fields.
            HashAlgorithmPool = instancePoolFactory.CreateInstancePool<THashAlgorithm>(CreateHashAlgorithmInstance, null, Environment.ProcessorCount);
            // Lazy means the pool is touched only when HashSizeInBits is first read, and the
            // result is kept after that.
            _hashSizeInBits = new Lazy<int>(GetHashSizeInBits);
        }

        #endregion
    }
}
