/*
 * Lends reusable MemoryStream objects of a fixed 2 MiB capacity from a disposable instance pool.
 * The constructor builds that pool with callbacks: one resets the capacity, one decides whether a
 * stream may go back into the pool, and one empties the stream. Every other member forwards to the
 * pool.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using quatelor.Framework.Attributes;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// The <see cref="ICoreHelperStreamInstancePool"/> provides functionallity to fetch a reusable
    /// <see cref="MemoryStream"/> with a predefined capacity from the internal instance pool.
    /// <para>
    /// Use <see cref="CreateInstance(ICoreInstancePoolFactory, ICoreInstanceFactory{MemoryStream})"/> to create a standalone instance.
    /// </para>
    /// </summary>
    public sealed class CoreHelperStreamInstancePool : ICoreHelperStreamInstancePool
    {
        #region Constants

        /// <summary>
        /// 2097152 bytes is 2 × 1024 × 1024, which is 2 MiB.
        /// </summary>
        public const int DefaultCapacity = 2097152;

        #endregion
        #region Fields

        private readonly ICoreInstancePoolDisposable<MemoryStream> _instancePool;

        #endregion
        #region Static Methods

        /// <summary>
        /// Lets the caller supply its own stream factory. The IoC constructor always uses the
        /// built-in 2 MiB factory.
        /// </summary>
        public static CoreHelperStreamInstancePool CreateInstance(ICoreInstancePoolFactory instancePoolFactory, ICoreInstanceFactory<MemoryStream> helperStreamInstanceFactory)
        {
            return new CoreHelperStreamInstancePool(instancePoolFactory, helperStreamInstanceFactory);
        }

        #endregion
        #region Implementation of ICoreIsThreadSafeProperty

        /// <inheritdoc/>
        bool ICoreIsThreadSafeProperty.IsThreadSafe
            => _instancePool.IsThreadSafe;

        #endregion

        #region Methods

        public void Clear()
        {
            _instancePool.Clear();
        }

        /// <inheritdoc/>
        public MemoryStream GetInstance()
            => _instancePool.GetInstance();

        /// <inheritdoc/>
        public bool Recycle(MemoryStream instance)
            => _instancePool.Recycle(instance);

        /// <inheritdoc/>
        public bool Recycle(MemoryStream instance, NCObject? _ = null, bool autoDispose = true)
            => _instancePool.Recycle(instance, _, autoDispose);

        #endregion

        #region Constructors

        /// <summary>
        /// Passes a null factory, so the private constructor falls back to creating `new
        /// MemoryStream(DefaultCapacity)`.
        /// </summary>
        [CoreIOCConstructor]
        public CoreHelperStreamInstancePool(ICoreInstancePoolFactory instancePoolFactory)
            : this(instancePoolFactory, helperStreamInstanceFactory: null)
        {
        }

        private CoreHelperStreamInstancePool(ICoreInstancePoolFactory instancePoolFactory, ICoreInstanceFactory<MemoryStream>? helperStreamInstanceFactory)
        {
            if (instancePoolFactory is null)
            {
                throw new ArgumentNullException(nameof(instancePoolFactory));
            }

            helperStreamInstanceFactory ??= new CoreRelayInstanceFactory<MemoryStream>(() => new MemoryStream(DefaultCapacity));
            _instancePool = instancePoolFactory.CreateInstancePoolDisposable<MemoryStream>(helperStreamInstanceFactory.CreateInstance,
                prepare: x =>
                {
                    // Sets Capacity back to DefaultCapacity on each stream it is given, including
                    // streams from a custom factory.
                    x.Capacity = DefaultCapacity;
                },
                canRecycle: x =>
                {
                    // Rejects null or disposed streams, and any stream whose capacity no longer
                    // equals 2 MiB. For example, writing 3 MiB grows the buffer to 4 MiB, so that
                    // stream is refused.
                    return x is not null && x.CanRead && x.CanWrite && x.CanSeek && x.Capacity == DefaultCapacity;
                },
                cleanup: x =>
                {
                    // SetLength(0) drops the contents and resets the position, while Capacity, and
                    // with it the buffer, stays as it was.
                    x.SetLength(0);
                }
            );
        }

        #endregion
    }
}
