using quatelor.Framework.Components;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using CoreArgumentGuard = System.ArgumentNullException;

#pragma warning disable IDE0060 // Remove unused parameter

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Represents a dispatcher that executes delegates in an exclusive thread.
    /// </summary>
    /// <typeparam name="TPriority">The type to prioritize tasks.</typeparam>
    public class CoreThreadDispatcher<TPriority> : CoreDispatcher<TPriority>, ICoreThreadDispatcher<TPriority>, ICoreThreadDispatcherRunnerAdapter
    {
        /// <summary>
        /// Per-thread nesting depth. A nonzero value marks the current thread as the dispatcher's
        /// run thread, so nested enter and exit calls keep it marked.
        /// </summary>
        private readonly ThreadLocal<int> _dispatcherThreadCounter;
        private readonly CoreThreadDispatcherRunner _runner;
        private readonly CoreExclusiveLockSlim _lock;
        private readonly ICorePrioritizedQueue<TPriority, ICoreTask> _pendingTasks;
        /// <summary>
        /// Counts tasks taken from the queue and still running. It is incremented under the lock
        /// and decremented by the post-process without the lock, hence the Interlocked calls.
        /// </summary>
        private int _numberOfRunningTasks;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int DispatcherThreadCounter
        {
            get => this._dispatcherThreadCounter.Value;
            set => this._dispatcherThreadCounter.Value = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsDispatcherThread => this.DispatcherThreadCounter != 0;

        /// <inheritdoc/>
        public sealed override TPriority DefaultPriority => this._pendingTasks.DefaultPriority;

        /// <inheritdoc/>
        public sealed override bool CanDispatch => true;

        /// <inheritdoc/>
        public sealed override int Count
        {
            get
            {
                this._lock.EnterLock();

                try
                {
                    // Pending and running tasks are both counted, so Count reaches zero only after
                    // the last dequeued task finishes.
                    return this._pendingTasks.Count + this._numberOfRunningTasks;
                }
                finally
                {
                    this._lock.ExitLock();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreThreadDispatcher{TPriority}"/> class.
        /// </summary>
        /// <param name="taskFactory">The factory to create timed tasks.</param>
        /// <param name="taskScheduler">The task scheduler to be used.</param>
        /// <param name="tokenFactory">The factory to create owner tokens.</param>
        /// <param name="dispatcherSignalFactory">The factory to create dispatcher signals.</param>
        /// <param name="lockFactory">The factory to create synchronization locks.</param>
        /// <param name="collectionFactory">The factory to create collections.</param>
        /// <param name="runner">The dispatcher runner to be used.</param>
        /// <param name="name">The name of the object.</param>
        /// <param name="initialCapacityPerPriority">The initial capacity of tasks that does not belong to a certain priority.</param>
        /// <param name="getDefaultPriority">The delegate to create the default priority.</param>
        /// <param name="getNextHigherPriority">The delegate to get a higher priority than the referred one.</param>
        /// <param name="priorityComparer">The comparer for comparing priorities.</param>
        /// <param name="priorityEqualityComparer">The comparer for checking priorities for equality.</param>
        /// <exception cref="ArgumentNullException"><paramref name="lockFactory"/> or <paramref name="collectionFactory"/> or <paramref name="runner"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="initialCapacityPerPriority"/> is smaller than zero.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="getNextHigherPriority"/> returns <see langword="false"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="priorityComparer"/> and <paramref name="getNextHigherPriority"/> are <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">A priority of type <typeparamref name="TPriority"/> outside the valid range is being read from a sequence created by <paramref name="getNextHigherPriority"/>.</exception>
        /// <exception cref="ArgumentNullException">A priority of type <typeparamref name="TPriority"/> with a value of <see langword="null"/> is being read from a sequence created by <paramref name="getNextHigherPriority"/>.</exception>
        /// <exception cref="ArgumentException">A priority of type <typeparamref name="TPriority"/> appears more than once in the sequence created by <paramref name="getNextHigherPriority"/>.</exception>
        /// <exception cref="CoreInvalidNameException">The specified name is invalid.</exception>
        public CoreThreadDispatcher(
            ICoreTaskFactory taskFactory,
            ICoreTaskScheduler taskScheduler,
            ICoreOwnerTokenFactory tokenFactory,
            ICoreDispatcherSignalFactory dispatcherSignalFactory,
            ICoreLockFactory lockFactory,
            ICoreCollectionFactory collectionFactory,
            CoreThreadDispatcherRunner runner,
            NCObject? name = default,
            int? initialCapacityPerPriority = default,
            Func<TPriority>? getDefaultPriority = null,
            Func<TPriority, (bool, TPriority)>? getNextHigherPriority = null,
            IComparer<TPriority>? priorityComparer = null,
            IEqualityComparer<TPriority>? priorityEqualityComparer = null)
            : base(taskFactory, taskScheduler, tokenFactory, dispatcherSignalFactory, name, priorityEqualityComparer ?? priorityComparer as IEqualityComparer<TPriority>)
        {
            CoreArgumentGuard.ThrowIfNull(lockFactory, nameof(lockFactory));
            CoreArgumentGuard.ThrowIfNull(collectionFactory, nameof(collectionFactory));
            CoreArgumentGuard.ThrowIfNull(runner, nameof(runner));

            this._dispatcherThreadCounter = new ThreadLocal<int>(() => 0);
            this._runner = runner;
            this._lock = lockFactory.CreateExclusiveLock();
            // Passing one comparer in place of the other only works if the comparer implements
            // both interfaces. Otherwise the queue gets null.
            this._pendingTasks = collectionFactory.CreatePrioritizedQueue<TPriority, ICoreTask>(name, eCoreTriState.False, initialCapacityPerPriority, getDefaultPriority, getNextHigherPriority, priorityComparer ?? priorityEqualityComparer as IComparer<TPriority>);
            this._numberOfRunningTasks = 0;

            // The runner is bound last, after every field is set. Runner.Run spins until an
            // adapter exists, so a runner started earlier waits for this.
            this._runner.Adapter = this;
        }

        /// <param name="taskFactory">The factory to create timed tasks.</param>
        /// <param name="taskScheduler">The task scheduler to be used.</param>
        /// <param name="tokenFactory">The factory to create owner tokens.</param>
        /// <param name="dispatcherSignalFactory">The factory to create dispatcher signals.</param>
        /// <param name="lockFactory">The factory to create synchronization locks.</param>
        /// <param name="collectionFactory">The factory to create collections.</param>
        /// <param name="runner">The dispatcher runner to be used.</param>
        /// <param name="priorities">The priorities which are usable.</param>
        /// <param name="name">The name of the object.</param>
        /// <param name="initialCapacityPerPriority">The initial capacity of tasks that does not belong to a certain priority.</param>
        /// <param name="getDefaultPriority">The delegate to create the default priority.</param>
        /// <param name="priorityComparer">The comparer for comparing priorities.</param>
        /// <param name="priorityEqualityComparer">The comparer for checking priorities for equality.</param>
        /// <exception cref="ArgumentNullException"><paramref name="lockFactory"/> or <paramref name="collectionFactory"/> or <paramref name="runner"/> or <paramref name="priorities"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="initialCapacityPerPriority"/> is smaller than zero.</exception>
        /// <exception cref="ArgumentOutOfRangeException">A priority is outside the range of <typeparamref name="TPriority"/>.</exception>
        /// <exception cref="ArgumentException">A priority appears more than once.</exception>
        /// <exception cref="CoreInvalidNameException">The specified name is invalid.</exception>
        public CoreThreadDispatcher(
            ICoreTaskFactory taskFactory,
            ICoreTaskScheduler taskScheduler,
            ICoreOwnerTokenFactory tokenFactory,
            ICoreDispatcherSignalFactory dispatcherSignalFactory,
            ICoreLockFactory lockFactory,
            ICoreCollectionFactory collectionFactory,
            CoreThreadDispatcherRunner runner,
            IEnumerable<TPriority> priorities,
            NCObject? name = default,
            int? initialCapacityPerPriority = default,
            Func<TPriority>? getDefaultPriority = null,
            IComparer<TPriority>? priorityComparer = null,
            IEqualityComparer<TPriority>? priorityEqualityComparer = null)
            : base(taskFactory, taskScheduler, tokenFactory, dispatcherSignalFactory, name, priorityEqualityComparer ?? priorityComparer as IEqualityComparer<TPriority>, true)
        {
            CoreArgumentGuard.ThrowIfNull(lockFactory, nameof(lockFactory));
            CoreArgumentGuard.ThrowIfNull(collectionFactory, nameof(collectionFactory));
            CoreArgumentGuard.ThrowIfNull(runner, nameof(runner));
            CoreArgumentGuard.ThrowIfNull(priorities, nameof(priorities));

            this._dispatcherThreadCounter = new ThreadLocal<int>(() => 0);
            this._runner = runner;
            this._lock = lockFactory.CreateExclusiveLock();
            this._pendingTasks = collectionFactory.CreatePrioritizedQueue<TPriority, ICoreTask>(priorities, name, eCoreTriState.False, initialCapacityPerPriority, getDefaultPriority, priorityComparer ?? priorityEqualityComparer as IComparer<TPriority>);
            this._numberOfRunningTasks = 0;

            this._runner.Adapter = this;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CoreThreadDispatcher{TPriority}"/> class.
        /// </summary>
        ~CoreThreadDispatcher()
        {
            try
            {
                // The finalizer must not throw. Failures while disposing the ThreadLocal are
                // swallowed.
                this._dispatcherThreadCounter.Dispose();
            }
            catch
            {
                // intentionally left empty
            }
        }

        protected void EnterDispatcherThread()
        {
            this.DispatcherThreadCounter += 1;
        }

        protected void ExitDispatcherThread()
        {
            this.DispatcherThreadCounter -= 1;
        }

        /// <inheritdoc/>
        public sealed override bool CheckAccess()
        {
            // True only on a thread currently inside the runner's Run, between
            // EnterDispatcherThread and ExitDispatcherThread.
            return this.DispatcherThreadCounter != 0;
        }

        /// <summary>
        /// Increments the generation of the pending tasks, taking <paramref name="bubbleUpAge"/> into account.
        /// </summary>
        /// <param name="bubbleUpAge">The bubble-up age.</param>
        /// <returns>The new generation.</returns>
        public int IncrementGeneration(long bubbleUpAge)
        {
            this._lock.EnterLock();

            try
            {
                return this._pendingTasks.IncrementGeneration(bubbleUpAge);
            }
            finally
            {
                this._lock.ExitLock();
            }
        }

        /// <summary>
        /// Increments the generation of the pending tasks.
        /// </summary>
        /// <returns>The new generation.</returns>
        public int IncrementGeneration()
        {
            this._lock.EnterLock();

            try
            {
                return this._pendingTasks.IncrementGeneration();
            }
            finally
            {
                this._lock.ExitLock();
            }
        }

        protected sealed override void EnqueueInternal(TPriority priority, ICoreTask task)
        {
            this._lock.EnterLock();

            int numberOfAddedElements;
            try
            {
                // Count is compared before and after because the queue may store fewer tasks than
                // requested. The runner is told how many were actually added.
                var numberOfPreviousElements = this._pendingTasks.Count;

                this._pendingTasks.Enqueue(priority, task);

                numberOfAddedElements = this._pendingTasks.Count - numberOfPreviousElements;

                // A negative difference returns without signalling. Zero still signals.
                if (numberOfAddedElements < 0)
                {
                    return;   
                }
            }
            finally 
            { 
                this._lock.ExitLock(); 
            }

            // The runner is signalled after the lock is released, because Signal may start the run
            // thread, which itself takes this lock.
            this._runner.Signal(numberOfAddedElements);
        }

        protected sealed override void EnqueueInternal(TPriority priority, IEnumerable<ICoreTask> tasks)
        {
            this._lock.EnterLock();

            int numberOfAddedElements;
            try
            {
                var numberOfPreviousElements = this._pendingTasks.Count;

                this._pendingTasks.Enqueue(priority, tasks);

                numberOfAddedElements = this._pendingTasks.Count - numberOfPreviousElements;

                if (numberOfAddedElements < 0)
                {
                    return;
                }
            }
            finally 
            {
                this._lock.ExitLock(); 
            }

            this._runner.Signal(numberOfAddedElements);
        }

        internal bool TryGetNextTask([MaybeNullWhen(false)] out ICoreTask task)
        {
            this._lock.EnterLock();

            try
            {
                // Dequeue and the running-count increment share one lock, so Count never misses a
                // task between the two states.
                if (!this._pendingTasks.Dequeue(out task))
                {
                    return false;
                }

                this.IncrementNumberOfRunningTasks();

                return true;
            }
            finally
            {
                this._lock.ExitLock();
            }
        }

        /// <summary>
        /// The base runs this after each task, balancing the increment made in TryGetNextTask.
        /// </summary>
        protected sealed override Action GetPostProcess()
        {
            return this.DecrementNumberOfRunningTasks;
        }

        private void IncrementNumberOfRunningTasks()
        {
            Interlocked.Increment(ref this._numberOfRunningTasks);
        }

        private void DecrementNumberOfRunningTasks()
        {
            Interlocked.Decrement(ref this._numberOfRunningTasks);
        }

        bool ICoreThreadDispatcherRunnerAdapter.IsDispatcherThread => this.IsDispatcherThread;

        bool ICoreThreadDispatcherRunnerAdapter.TryGetNextTask([MaybeNullWhen(false)] out ICoreTask task)
        {
            return this.TryGetNextTask(out task);
        }

        void ICoreThreadDispatcherRunnerAdapter.EnterDispatcherThread()
        {
            this.EnterDispatcherThread();
        }

        void ICoreThreadDispatcherRunnerAdapter.ExitDispatcherThread()
        {
            this.ExitDispatcherThread();
        }
    }
}
