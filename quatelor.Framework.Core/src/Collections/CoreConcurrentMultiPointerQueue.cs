/*
 * Wraps the multi-pointer queue base so that each overridden member runs under one
 * ReaderWriterLockSlim created per instance. The four state properties Capacity, Count, IsFull and
 * IsEmpty take the shared read lock. Every other override takes the exclusive write lock,
 * including the ones that only look at data, such as Peek, CopyTo, GetCount and ForEach. Each
 * override pairs an Enter helper, which reports through doExitLock whether this frame actually
 * acquired the lock, with an Exit helper in a finally block that releases only in that case. That
 * pairing lets a member be reached again on the same thread while the lock is already held,
 * without entering it twice.
 */
namespace quatelor.Framework.Collections
{
    #region Using Directives

    using quatelor.Framework.Enums;
    using quatelor.Framework.Models;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    #endregion Using Directives

    public sealed class CoreConcurrentMultiPointerQueue<TItem> : CoreMultiPointerQueueBase<TItem>
    {
        #region Fields

        /// <summary>
        /// One lock per queue instance, shared by all of its outputs, so calls on different output
        /// indexes are serialized against each other too.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock;

        #endregion Fields

        #region Methods

        /// <summary>
        /// NoRecursion makes the lock throw LockRecursionException when a thread enters a mode it
        /// already holds, which is why the Enter helpers below test IsReadLockHeld and
        /// IsWriteLockHeld before entering.
        /// </summary>
        private static ReaderWriterLockSlim CreateLock() => new(LockRecursionPolicy.NoRecursion);

        #endregion Methods

        /// <summary>
        /// Reports true for this variant; the locking itself is done by each override below.
        /// </summary>
        public override Boolean IsThreadSafe => true;

        public override int Capacity
        {
            get
            {
                // Shared mode lets several threads read Capacity, Count, IsFull and IsEmpty
                // together; each still waits while another thread holds the write lock.
                EnterReadLock(out Boolean doExitLock);
                try
                {
                    return base.Capacity;
                }
                finally
                {
                    // Runs even if the base getter throws, and releases only when EnterReadLock
                    // acquired here, so a lock held by an outer frame on this thread is left in
                    // place.
                    ExitReadLock(doExitLock);
                }
            }
        }

        public override int Count
        {
            get
            {
                // When Count is read from inside a write-locked member on the same thread, for
                // example from a ForEach callback, no lock is taken and the held write lock covers
                // the read.
                EnterReadLock(out Boolean doExitLock);
                try
                {
                    return base.Count;
                }
                finally
                {
                    ExitReadLock(doExitLock);
                }
            }
        }

        public override bool IsFull
        {
            get
            {
                EnterReadLock(out Boolean doExitLock);
                try
                {
                    return base.IsFull;
                }
                finally
                {
                    ExitReadLock(doExitLock);
                }
            }
        }

        public override bool IsEmpty
        {
            get
            {
                EnterReadLock(out Boolean doExitLock);
                try
                {
                    return base.IsEmpty;
                }
                finally
                {
                    ExitReadLock(doExitLock);
                }
            }
        }

        /// <summary>
        /// Each constructor mirrors one base constructor and builds its own lock for the new
        /// instance.
        /// </summary>
        public CoreConcurrentMultiPointerQueue() : base()
        {
            _lock = CreateLock();
        }

        public CoreConcurrentMultiPointerQueue(eCoreTriState autoClear) : base(autoClear)
        {
            _lock = CreateLock();
        }

        public CoreConcurrentMultiPointerQueue(Int32 capacity) : base(capacity)
        {
            _lock = CreateLock();
        }

        /// <summary>
        /// Capacity and autoClear go to the base unchanged; what a null capacity means is decided
        /// there.
        /// </summary>
        public CoreConcurrentMultiPointerQueue(Int32? capacity, eCoreTriState autoClear) : base(capacity, autoClear)
        {
            _lock = CreateLock();
        }

        /// <summary>
        /// Base teardown runs first and the lock is disposed last; after that, members here that
        /// enter the lock fail, since a disposed ReaderWriterLockSlim cannot be entered.
        /// </summary>
        protected override void SecureDispose()
        {
            base.SecureDispose();
            _lock.Dispose();
        }

        /// <summary>
        /// Sets doExitLock to false when this thread already holds the write lock, which already
        /// excludes everyone else, or the read lock, which already keeps writers out; entering
        /// again would throw under NoRecursion. Example: a ForEach callback reading Count finds the
        /// write lock held, takes nothing, and the outer ForEach releases the lock when it returns.
        /// </summary>
        private void EnterReadLock(out Boolean doExitLock)
        {
            if (_lock.IsWriteLockHeld
                || _lock.IsReadLockHeld)
            {
                doExitLock = false;
            }
            else
            {
                _lock.EnterReadLock();
                doExitLock = true;
            }
        }

        /// <summary>
        /// Must get the flag from the matching EnterReadLock; releasing in a frame that did not
        /// acquire would drop a lock an outer frame still relies on, or throw
        /// SynchronizationLockException if none is held.
        /// </summary>
        private void ExitReadLock(Boolean doExitLock)
        {
            if (doExitLock)
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Same pattern for exclusive mode, where only a write lock already held by this thread
        /// counts as covered.
        /// </summary>
        [DebuggerStepThrough]
        private void EnterWriteLock(out Boolean doExitLock)
        {
            if (_lock.IsWriteLockHeld)
            {
                doExitLock = false;
            }
            else
            {
                _lock.EnterWriteLock();
                doExitLock = true;
            }
        }

        /// <summary>
        /// Paired with EnterWriteLock through doExitLock, in the same way as ExitReadLock.
        /// </summary>
        [DebuggerStepThrough]
        private void ExitWriteLock(Boolean doExitLock)
        {
            if (doExitLock)
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Clear and Trim change storage shared by all outputs, so the exclusive lock is held for
        /// the whole base call.
        /// </summary>
        public override void Clear()
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.Clear();
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        public override void Trim(int minimumCapacity)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.Trim(minimumCapacity);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// Adding an output changes the queue's set of outputs, so it is exclusive like
        /// RemoveOutput below.
        /// </summary>
        public override ICoreMultiPointerQueueOutput<TItem> CreateOutput()
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.CreateOutput();
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void RemoveOutput(int outputIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.RemoveOutput(outputIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// Per-output queries such as GetCount and the Peek overloads also take the exclusive lock,
        /// so two readers of different outputs still run one after the other.
        /// </summary>
        protected override int GetCount(int outputIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.GetCount(outputIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// The lock is held for the whole base call, so other threads using this queue's members
        /// cannot observe it between items of this batch.
        /// </summary>
        public override void Enqueue(IEnumerable<TItem> items)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.Enqueue(items);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        public override void Enqueue(TItem item)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.Enqueue(item);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override IEnumerator<TItem> GetEnumerator(int outputIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.GetEnumerator(outputIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// Removal for one output is exclusive; the return value and the out item are set by the
        /// base before the finally block releases the lock.
        /// </summary>
        protected override bool Dequeue(int outputIndex, [MaybeNullWhen(false)] out TItem item)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.Dequeue(outputIndex, out item);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override TItem Dequeue(int outputIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.Dequeue(outputIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override bool Peek(int outputIndex, [MaybeNullWhen(false)] out TItem item)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.Peek(outputIndex, out item);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override TItem Peek(int outputIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.Peek(outputIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override int Peek(int outputIndex, TItem[] buffer, int offset, int count)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.Peek(outputIndex, buffer, offset, count);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override int Skip(int outputIndex, int count)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.Skip(outputIndex, count);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override bool Skip(int outputIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.Skip(outputIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// The whole copy into the array happens under one lock hold, so the array receives the
        /// output's contents as of a single moment.
        /// </summary>
        protected override void CopyTo(int outputIndex, int index, TItem[] array, int arrayIndex, int count)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.CopyTo(outputIndex, index, array, arrayIndex, count);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void CopyTo(int outputIndex, TItem[] array)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.CopyTo(outputIndex, array);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void CopyTo(int outputIndex, TItem[] array, int arrayIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.CopyTo(outputIndex, array, arrayIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void CopyTo(int outputIndex, int index, Array array, int arrayIndex, int count)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.CopyTo(outputIndex, index, array, arrayIndex, count);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void CopyTo(int outputIndex, Array array, int arrayIndex)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.CopyTo(outputIndex, array, arrayIndex);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void CopyTo(int outputIndex, Array array)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.CopyTo(outputIndex, array);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// itemCallback and skipItem run while this thread holds the write lock. They may call back
        /// into this queue on the same thread, because the Enter helpers then skip entering. Any
        /// other thread touching the queue blocks until ForEach returns.
        /// </summary>
        protected override int ForEach(int outputIndex, Action<TItem> itemCallback, Func<TItem, Boolean> skipItem)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.ForEach(outputIndex, itemCallback, skipItem);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// breakCondition is also evaluated under the lock, and cancelled is set by the base before
        /// the lock is released.
        /// </summary>
        protected override int ForEach(int outputIndex, Action<TItem> itemCallback, Func<TItem, Boolean> skipItem, Func<Boolean> breakCondition, out Boolean cancelled)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.ForEach(outputIndex, itemCallback, skipItem, breakCondition, out cancelled);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override int ForEach(int outputIndex, Action<TItem> itemCallback, Func<Boolean> breakCondition, out Boolean cancelled)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.ForEach(outputIndex, itemCallback, breakCondition, out cancelled);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override int ForEach(int outputIndex, Func<TItem, Boolean> itemCallback, Func<Boolean> breakCondition, out Boolean cancelled)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.ForEach(outputIndex, itemCallback, breakCondition, out cancelled);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override int ForEach(int outputIndex, Func<TItem, Boolean> itemCallback)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                return base.ForEach(outputIndex, itemCallback);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// Entry-point changes are exclusive, like the other mutations.
        /// </summary>
        protected override void ResetEntryPoint()
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.ResetEntryPoint();
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void SetEntryPoint()
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.SetEntryPoint();
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        /// <summary>
        /// The delegate is handed to the base while the write lock is held; calls back into this
        /// queue from the same thread during that base call reuse the held lock.
        /// </summary>
        protected override void SetEntryPointBefore(Action<ICoreQueueInput<TItem>> appendData)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.SetEntryPointBefore(appendData);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }

        protected override void SetEntryPointBefore(Action<ICoreQueueInput> appendData)
        {
            EnterWriteLock(out Boolean doExitLock);
            try
            {
                base.SetEntryPointBefore(appendData);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }
    }
}
