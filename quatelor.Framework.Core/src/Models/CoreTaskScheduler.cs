/*
 * Schedules recurring work. Each registration wraps a callback or task, plus an optional
 * condition, and sits in a binary heap ordered by its next execution time; when it comes due it is
 * handed to a thread pool. An operator, built by the injected factory for the current mode, calls
 * OperatorAdapter.TryRunNextTask. Under the scheduler's exclusive lock, that method moves due
 * registrations from the heap into a processed queue, then starts them outside the lock. Once
 * nothing in the heap is due, processed registrations go back into the heap with their newly
 * computed times, or are dropped when their run budget is spent. Disposing the token that Register
 * returns removes the registration and can wait for executions still running.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Provides a generic task scheduler that allows tasks to be registered and executed at specified intervals or
    /// conditions using thread pool using a dedicated operator.
    /// </summary>
    /// <remarks>CoreTaskScheduler is designed for scenarios where tasks need to run periodically or conditionally
    /// without spawning a thread.
    /// It is thread-safe and can be controlled using the provided scheduler operator.
    /// <para>
    /// Use methods such as Register to schedule tasks with support for initial delay, execution interval, and
    /// condition callbacks.
    /// This class is suitable for background processing, polling, and other periodic or event-driven workloads.</para>
    /// </remarks>
    public abstract class CoreTaskScheduler : ICoreTaskScheduler
    {
        /// <summary>
        /// Starting capacity for the heap and the processed queue when the constructor gets a null,
        /// zero or negative initialCapacity.
        /// </summary>
        internal const int DefaultInitialCapacity = 100;


        /// <summary>
        /// Mode last handed to the operator factory. It is read and written only under _lock, and a
        /// real change through the OperatorMode setter replaces the operator.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private eCoreTaskSchedulerOperatorMode _operatorMode;
        /// <summary>
        /// Owner token of the current operator. The OperatorToken setter swaps it atomically and
        /// disposes the token it replaces. IsRunning reads it under the lock; the OperatorToken
        /// getter throws while it is null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreOwnerToken<ICoreTaskSchedulerOperator>? _operatorToken;

        /// <summary>
        /// Kept so that each registration created with waitOnDispose can build its own
        /// execution-counter lock and idle wait handle.
        /// </summary>
        private readonly ICoreLockFactory _lockFactory;
        /// <summary>
        /// Source of every timestamp: registration start times, the operator's current time, and
        /// the Add and Subtract arithmetic behind each next execution time.
        /// </summary>
        private readonly ICoreSystemTimeProvider _systemTimeProvider;
        /// <summary>
        /// Fallback pool for registrations given no pool of their own, including the eCorePriority5
        /// overloads when their threadPool argument is null.
        /// </summary>
        private readonly ICoreThreadPool _threadPool;
        /// <summary>
        /// Used in the constructor and again on each operator-mode change to build an operator
        /// bound to _operatorAdapter.
        /// </summary>
        private readonly ICoreTaskSchedulerOperatorFactory _operatorFactory;

        /// <summary>
        /// Guards the heap, the processed queue, _operatorMode and the registration flags
        /// IsRegistered and IsProcessedByTheOperator. Count, IsRunning and OperatorMode take it for
        /// their reads as well.
        /// </summary>
        private readonly CoreExclusiveLockSlim _lock;
        /// <summary>
        /// Registrations waiting for their turn, ordered by BaseRegistration.CompareTo. The top is
        /// the earliest TimeOfNextExecution, with ties going to the lower registration id.
        /// </summary>
        private readonly ICoreBinaryHeap<BaseRegistration> _registrations;
        /// <summary>
        /// Registrations the operator has taken off the heap during the current pass. They stay
        /// here, flagged IsProcessedByTheOperator, until RescheduleProcessedRegistrations moves
        /// them back into the heap or drops them.
        /// </summary>
        private readonly ICoreQueue<BaseRegistration> _processedRegistrations;
        /// <summary>
        /// One adapter passed to every operator the factory creates, so any operator drives this
        /// scheduler's queues through TryRunNextTask.
        /// </summary>
        private readonly OperatorAdapter _operatorAdapter;

        /// <summary>
        /// Last id handed out by GetNextRegistrationId. Ids break ties in heap ordering.
        /// </summary>
        private long _lastUsedRegistrationId;

        /// <summary>
        /// Lower bound that FilterInterval applies to intervals passed in by callers.
        /// </summary>
        public abstract TimeSpan MinimumInterval { get; }
        /// <summary>
        /// Interval that FilterInterval returns when a caller passes no interval. It is returned
        /// without being compared to MinimumInterval.
        /// </summary>
        public abstract TimeSpan DefaultInterval { get; }

        /// <summary>
        /// Setting a different mode stores it under the lock, then builds and signals a new
        /// operator once the lock is released. Setting the current mode changes nothing.
        /// </summary>
        public eCoreTaskSchedulerOperatorMode OperatorMode
        {
            get
            {
                _lock.EnterLock();
                try
                {
                    return _operatorMode;
                }
                finally
                {
                    _lock.ExitLock();
                }
            }
            set
            {
                _lock.EnterLock();
                try
                {
                    // Returning here also skips OnOperatorModeChanged, so assigning the mode
                    // already in force keeps the existing operator.
                    if (_operatorMode == value)
                        return;

                    _operatorMode = value;
                }
                finally
                {
                    _lock.ExitLock();
                }
                // Called after the lock is released. The call reads OperatorMode again through the
                // locked getter, then swaps and disposes operators without holding _lock.
                OnOperatorModeChanged();
            }
        }
        /// <summary>
        /// Counts registrations in the heap plus those the operator took in its current pass. A
        /// registration that is due or being started still counts until it is dropped or
        /// unregistered.
        /// </summary>
        public int Count
        {
            get
            {
                _lock.EnterLock();
                try
                {
                    return _registrations.Count + _processedRegistrations.Count;
                }
                finally
                {
                    _lock.ExitLock();
                }
            }
        }
        /// <summary>
        /// Reads Count, so it takes the lock once. The answer can change as soon as the lock is
        /// released.
        /// </summary>
        public bool IsEmpty => Count == 0;
        public bool IsRunning
        {
            get
            {
                _lock.EnterLock();
                try
                {
                    // False when there is no operator token; otherwise whatever the current
                    // operator instance reports.
                    return _operatorToken?.Instance.IsRunning ?? false;
                }
                finally
                {
                    _lock.ExitLock();
                }
            }
        }

        /// <summary>
        /// The getter throws CoreInvalidOperationException while no operator exists. Assigning
        /// exchanges the new token in atomically and disposes the previous one, ignoring any
        /// exception from that disposal, so a failing old operator does not stop the new one from
        /// being installed.
        /// </summary>
        private ICoreOwnerToken<ICoreTaskSchedulerOperator> OperatorToken
        {
            get => _operatorToken ?? throw new CoreInvalidOperationException(this);
            set
            {
                // Interlocked.Exchange hands back the displaced token, so when two assignments
                // race each old token is disposed by exactly one of them.
                var operatorToken = Interlocked.Exchange(ref _operatorToken, value);

                if (operatorToken is null)
                    return;

                try
                {
                    operatorToken.Dispose();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Checks the four services for null, then creates the lock, the heap, the queue and the
        /// adapter before asking the factory for the first operator. The factory receives the
        /// adapter, which reaches into these collections when the operator calls it.
        /// </summary>
        protected CoreTaskScheduler(ICoreLockFactory lockFactory, ICoreSystemTimeProvider systemTimeProvider,
                                    ICoreThreadPool threadPool, ICoreTaskSchedulerOperatorFactory operatorFactory,
                                    int? initialCapacity, eCoreTaskSchedulerOperatorMode operatorMode)
        {
            if (lockFactory is null)
                throw new ArgumentNullException(nameof(lockFactory));
            if (systemTimeProvider is null)
                throw new ArgumentNullException(nameof(systemTimeProvider));
            if (threadPool is null)
                throw new ArgumentNullException(nameof(threadPool));
            if (operatorFactory is null)
                throw new ArgumentNullException(nameof(operatorFactory));

            // The lifted comparison is false for null, so null, 0 and -5 all fall back to
            // DefaultInitialCapacity (100), while 250 is used as given.
            var capacity = initialCapacity > 0 ? initialCapacity.Value : DefaultInitialCapacity;

            _lockFactory = lockFactory;
            _systemTimeProvider = systemTimeProvider;
            _threadPool = threadPool;
            _operatorFactory = operatorFactory;

            _lock = lockFactory.CreateExclusiveLock();
            // Heap and processed queue start with the same capacity.
            _registrations = new CoreBinaryHeap<BaseRegistration>(capacity);
            _processedRegistrations = new CoreQueue<BaseRegistration>(capacity);
            _operatorAdapter = new OperatorAdapter(this);

            _operatorMode = operatorMode;
            // Assigned to the field directly rather than through OperatorToken, since there is no
            // earlier operator to dispose. Unlike a mode change, the first operator is not
            // signalled here.
            _operatorToken = operatorFactory.CreateOperator(operatorMode, _operatorAdapter);
        }

        /// <summary>
        /// Builds an operator for the mode read through the locked getter, installs its token
        /// through OperatorToken (which disposes the previous operator), and then signals the new
        /// instance.
        /// </summary>
        private void OnOperatorModeChanged() => (OperatorToken = _operatorFactory.CreateOperator(OperatorMode, _operatorAdapter)).Instance.Signal();

        /// <summary>
        /// Runs with _lock held by its callers. It drains the processed queue into the heap, keying
        /// each registration by the NewTimeOfNextExecution staged during TryStart, or drops it when
        /// its budget is spent. It returns false only when the queue was already empty, which tells
        /// TryRunNextTask there is nothing new to re-examine.
        /// </summary>
        private bool RescheduleProcessedRegistrations()
        {
            if (!_processedRegistrations.Dequeue(out var registration))
                return false;

            do
            {
                // A counter of -1 means the last permitted run has already been queued. With
                // rescheduleCounter 2 the counter goes 2, 1, 0, -1 over three runs, and on the
                // third return here the registration is released instead of reinserted. Unlimited
                // registrations hold -2, which TryRunNextTask never decrements.
                if (registration.RescheduleCounter == -1)
                    registration.IsRegistered = false;
                else
                {
                    // Cleared before the heap insert, so a later Unregister removes the
                    // registration from the heap rather than from the queue.
                    registration.IsProcessedByTheOperator = false;
                    // The heap key changes only here, under the lock and while the registration is
                    // outside the heap. TryStart computes the staged time from the old
                    // TimeOfNextExecution without holding the lock.
                    registration.TimeOfNextExecution = registration.NewTimeOfNextExecution;
                    _registrations.Add(registration);
                }
            }
            while (_processedRegistrations.Dequeue(out registration));

            return true;
        }

        /// <summary>
        /// Pre-increment, so the first registration gets id 1 and each later call returns a larger
        /// id.
        /// </summary>
        private long GetNextRegistrationId() => ++_lastUsedRegistrationId;

        /// <summary>
        /// Shared tail of every public Register overload. It sets the current and staged execution
        /// times to now, or now plus initialDelay, normalises the reschedule budget, and publishes
        /// the registration in the heap under the lock.
        /// </summary>
        private void Register(BaseRegistration registration, TimeSpan? initialDelay, int? rescheduleCounter)
        {
            // Both fields start equal. A registration whose first check ends without staging a new
            // time, for example a false bool condition, is therefore reinserted with this same
            // start time.
            registration.NewTimeOfNextExecution = registration.TimeOfNextExecution = initialDelay is not null
                                                                                         ? _systemTimeProvider.GetCurrentTimeStamp (initialDelay.Value)
                                                                                         : _systemTimeProvider.GetCurrentTimeStamp ();
            // Null means unlimited and is stored as -2, below the >= 0 test that guards
            // decrementing. Negative requests are raised to 0, which allows a single run; 3 allows
            // four runs.
            registration.RescheduleCounter = rescheduleCounter is not null ? Math.Max (0, rescheduleCounter.Value) : -2;

            _lock.EnterLock();
            try
            {
                // IsRegistered is set under the same lock as the insert, so Unregister, which
                // checks the flag under that lock, sees both changes or neither.
                _registrations.Add (registration);
                registration.IsRegistered = true;
            }
            finally { _lock.ExitLock (); }

            // The current operator is signalled after the lock is released. Any failure is
            // ignored, including the exception the OperatorToken getter throws when no operator
            // exists, and the registration stays in the heap either way.
            try { OperatorToken.Instance.Signal (); }
            catch { /* ignored */ }
        }
        /// <summary>
        /// Reached from the registration's Dispose paths. A registration that is not registered
        /// (never added, already removed, or dropped after its last run) is left alone, so repeated
        /// disposal returns at once.
        /// </summary>
        private void Unregister(BaseRegistration registration)
        {
            _lock.EnterLock();
            try
            {
                if (!registration.IsRegistered)
                    return;

                registration.IsRegistered = false;
                // The registration is out of both collections once this method returns, so the
                // finalizer is told it has nothing left to do.
                registration.SkipDisposeOnFinalize ();

                // The flag tells which collection holds the registration: the processed queue
                // during the operator's pass, the heap otherwise.
                if (registration.IsProcessedByTheOperator)
                    _processedRegistrations.Remove (registration);
                else
                    _registrations.Remove (registration);
            }
            finally
            {
                _lock.ExitLock();
            }
        }
        /// <summary>
        /// Maps a caller's interval to the one stored on the registration and used for every later
        /// next-time computation.
        /// </summary>
        private TimeSpan FilterInterval(TimeSpan? interval)
        {
            if (interval is null)
                return DefaultInterval;

            // With MinimumInterval 50 ms, a request of 20 ms becomes 50 ms and a request of 200 ms
            // stays 200 ms.
            return interval < MinimumInterval ? MinimumInterval : interval.Value;
        }

        /// <summary>
        /// Registers a typed task whose condition receives the task and returns a delay. A positive
        /// delay postpones the run by that amount; null or a non-positive value lets it run.
        /// Without a pool argument the scheduler's own pool executes it. Disposing the returned
        /// token unregisters the task.
        /// </summary>
        public ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask
        {
            if (task is null)
                throw new ArgumentNullException(nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException(nameof (conditionCallback));

            // The interval is filtered once, here, so the registration stores an already clamped
            // value.
            var registration = new TaskRegistrationWithDelayCondition<TTask>(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register (registration, initialDelay, rescheduleCounter);

            return registration;
        }
        /// <summary>
        /// Same typed task and delay condition, run on a priority pool that must be supplied.
        /// EnqueueRelay fixes the priority, so every run of this registration is enqueued with it.
        /// </summary>
        public ICoreOwnerToken Register<TPriority, TTask>(TPriority priority, TTask task, Func<TTask, TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new TaskRegistrationWithDelayCondition<TTask>(GetNextRegistrationId(), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        /// <summary>
        /// Five-level priority form. The pool may be omitted, in which case the scheduler's own
        /// pool is wrapped with the given priority.
        /// </summary>
        public ICoreOwnerToken Register<TTask>(eCorePriority5 priority, TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new TaskRegistrationWithDelayCondition<TTask>(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Typed task gated by a bool condition that receives the task. False skips this due time
        /// without staging a new one, so the registration keeps its time and is checked again on
        /// the operator's next pass; true runs it and advances by the interval.
        /// </summary>
        public ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new TaskRegistrationWithBoolCondition<TTask>(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register (registration, initialDelay, rescheduleCounter);

            return registration;
        }
        /// <summary>
        /// Priority-pool form of the typed bool-condition registration. threadPool is mandatory
        /// here because no default pool exists for an arbitrary priority type.
        /// </summary>
        public ICoreOwnerToken Register<TPriority, TTask>(TPriority priority, TTask task, Func<TTask, bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new TaskRegistrationWithBoolCondition<TTask>(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        /// <summary>
        /// The priority is captured when the registration is created; the registration offers no
        /// way to change it afterwards.
        /// </summary>
        public ICoreOwnerToken Register<TTask>(eCorePriority5 priority, TTask task, Func<TTask, bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new TaskRegistrationWithBoolCondition<TTask>(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Untyped task with a parameterless delay condition. Run is called on the task, and when
        /// the task is also an ICoreAsyncTask its Task is awaited before the execution counts as
        /// finished.
        /// </summary>
        public ICoreOwnerToken Register(ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new TaskRegistrationWithDelayCondition(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        /// <summary>
        /// The explicit-pool overloads check threadPool for null, as they have no fallback pool.
        /// </summary>
        public ICoreOwnerToken Register<TPriority>(TPriority priority, ICoreTask task, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new TaskRegistrationWithDelayCondition(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new TaskRegistrationWithDelayCondition(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Untyped task gated by a parameterless bool condition. The condition is evaluated on the
        /// operator's thread inside TryStart, before the task is queued, so a slow condition holds
        /// up the operator for that time.
        /// </summary>
        public ICoreOwnerToken Register(ICoreTask task, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new TaskRegistrationWithBoolCondition(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, ICoreTask task, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new TaskRegistrationWithBoolCondition(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, ICoreTask task, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new TaskRegistrationWithBoolCondition(GetNextRegistrationId (), this, task, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Unconditional task. Each time it comes due it is queued, unless a previous run is still
        /// active and preventParallelExecution is set; then that due time is skipped without
        /// staging a new one, and the registration stays due.
        /// </summary>
        public ICoreOwnerToken Register(ICoreTask task, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));

            var registration = new TaskRegistrationWithoutCondition(GetNextRegistrationId (), this, task, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        /// <summary>
        /// Unconditional task on a caller-supplied priority pool.
        /// </summary>
        public ICoreOwnerToken Register<TPriority>(TPriority priority, ICoreTask task, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new TaskRegistrationWithoutCondition(GetNextRegistrationId (), this, task, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, ICoreTask task, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (task is null)
                throw new ArgumentNullException (nameof (task));

            var registration = new TaskRegistrationWithoutCondition(GetNextRegistrationId (), this, task, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Synchronous Action with a delay condition. The action runs on a pool thread; an
        /// exception it throws ends in the task that RunTask discards, not with the caller of
        /// Register.
        /// </summary>
        public ICoreOwnerToken Register(Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new CallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Action taskCallback, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new CallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new CallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Synchronous Action with a bool condition. The condition and the action never overlap
        /// another execution of the same registration while preventParallelExecution is true.
        /// </summary>
        public ICoreOwnerToken Register(Action taskCallback, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new CallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Action taskCallback, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new CallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Action taskCallback, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new CallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Synchronous Action with no condition. rescheduleCounter 0 with initialDelay 5 s gives a
        /// one-shot action: it is queued once the operator finds it due, about 5 s after
        /// registration, and then dropped.
        /// </summary>
        public ICoreOwnerToken Register(Action taskCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));

            var registration = new CallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Action taskCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new CallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Action taskCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));

            var registration = new CallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Callback returning a Task, behind a delay condition. The Task is awaited, so with
        /// preventParallelExecution the next run cannot begin until it completes, not merely until
        /// the callback returns.
        /// </summary>
        public ICoreOwnerToken Register(Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncTaskCallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new AsyncTaskCallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncTaskCallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Task-returning callback behind a bool condition.
        /// </summary>
        public ICoreOwnerToken Register(Func<Task> taskCallback, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncTaskCallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Func<Task> taskCallback, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new AsyncTaskCallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Func<Task> taskCallback, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncTaskCallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Task-returning callback with no condition.
        /// </summary>
        public ICoreOwnerToken Register(Func<Task> taskCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));

            var registration = new AsyncTaskCallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Func<Task> taskCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new AsyncTaskCallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Func<Task> taskCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));

            var registration = new AsyncTaskCallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// Callback returning a ValueTask, behind a delay condition. Each ValueTask it returns is
        /// awaited once inside RunAsync.
        /// </summary>
        public ICoreOwnerToken Register(Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncValueTaskCallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new AsyncValueTaskCallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncValueTaskCallbackRegistrationWithDelayCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// ValueTask-returning callback behind a bool condition.
        /// </summary>
        public ICoreOwnerToken Register(Func<ValueTask> taskCallback, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncValueTaskCallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Func<ValueTask> taskCallback, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new AsyncValueTaskCallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Func<ValueTask> taskCallback, Func<bool> conditionCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (conditionCallback is null)
                throw new ArgumentNullException (nameof (conditionCallback));

            var registration = new AsyncValueTaskCallbackRegistrationWithBoolCondition(GetNextRegistrationId (), this, taskCallback, conditionCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }

        /// <summary>
        /// ValueTask-returning callback with no condition.
        /// </summary>
        public ICoreOwnerToken Register(Func<ValueTask> taskCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));

            var registration = new AsyncValueTaskCallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), threadPool ?? _threadPool, preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register<TPriority>(TPriority priority, Func<ValueTask> taskCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));
            if (threadPool is null)
                throw new ArgumentNullException (nameof (threadPool));

            var registration = new AsyncValueTaskCallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), new EnqueueRelay<TPriority>(threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }
        public ICoreOwnerToken Register(eCorePriority5 priority, Func<ValueTask> taskCallback, NCObject? _ = default, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
        {
            if (taskCallback is null)
                throw new ArgumentNullException (nameof (taskCallback));

            var registration = new AsyncValueTaskCallbackRegistrationWithoutCondition(GetNextRegistrationId (), this, taskCallback, FilterInterval (interval), new EnqueueRelay<eCorePriority5>(threadPool ?? _threadPool, priority), preventParallelExecution, waitOnDispose);
            Register(registration, initialDelay, rescheduleCounter);

            return registration;
        }


        /// <summary>
        /// Adapts a priority-aware pool to the plain ICoreEnqueueOne&lt;ICoreTask&gt; that every
        /// registration uses, so the scheduling code has no priority handling of its own. The
        /// priority is captured once and passed on each Enqueue.
        /// </summary>
        private sealed class EnqueueRelay<TPriority> : ICoreEnqueueOne<ICoreTask>
        {
            private readonly ICoreEnqueueOne<TPriority, ICoreTask> _threadPool;
            private readonly TPriority _priority;


            internal EnqueueRelay(ICoreEnqueueOne<TPriority, ICoreTask> threadPool, TPriority priority)
            {
                _threadPool = threadPool;
                _priority = priority;
            }

            public void Enqueue(ICoreTask item) => _threadPool.Enqueue(_priority, item);
        }

        /// <summary>
        /// One scheduled entry, which is also the token returned to callers. It holds the heap key
        /// and staged next time, the reschedule budget and the parallel-execution flag. With
        /// waitOnDispose it also holds an execution counter and an idle wait handle, so disposal
        /// can wait for running executions. Subclasses supply the due-time check (TryStart) and the
        /// work (RunAsync).
        /// </summary>
        private abstract class BaseRegistration : ICoreOwnerToken, IComparable<BaseRegistration>
        {
            /// <summary>
            /// Values of _isRunningFlag. The flag moves between them only when
            /// PreventParallelExecution is set.
            /// </summary>
            private const int IsPending = 0;
            private const int IsRunning = 1;

            private readonly long _registrationId;
            private readonly TimeSpan _interval;
            private readonly ICoreEnqueueOne<ICoreTask> _threadPool;
            /// <summary>
            /// The RunTask wrapper enqueued on each start; one instance serves every run of this
            /// registration.
            /// </summary>
            private readonly ICoreTask _task;

            /// <summary>
            /// Set by Unregister once the registration is out of the scheduler, so the finalizer
            /// does nothing.
            /// </summary>
            private bool _skipDisposeOnFinalize;
            /// <summary>
            /// Compare-exchanged from IsPending to IsRunning by TryEnterExecution and written back
            /// by ExitExecution. It is volatile so the write-back from a pool thread is visible to
            /// the operator thread.
            /// </summary>
            private volatile int _isRunningFlag;

            protected CoreTaskScheduler Owner { get; }
            /// <summary>
            /// Written under the scheduler's lock by Register, Unregister and
            /// RescheduleProcessedRegistrations. Dispose reads it without the lock to return early.
            /// </summary>
            internal bool IsRegistered { get; set; }
            /// <summary>
            /// Heap key. It changes only while the registration is outside the heap.
            /// </summary>
            internal CoreTimeStamp TimeOfNextExecution { get; set; }
            /// <summary>
            /// Next time staged by TryStart without the lock, and copied to TimeOfNextExecution
            /// when the registration returns to the heap.
            /// </summary>
            internal CoreTimeStamp NewTimeOfNextExecution { get; set; }
            /// <summary>
            /// True while the registration sits in the processed queue rather than the heap.
            /// </summary>
            internal bool IsProcessedByTheOperator { get; set; }
            /// <summary>
            /// Remaining runs: -2 for unlimited, 0 or more for a budget, and -1 once the last
            /// allowed run has been queued.
            /// </summary>
            internal int RescheduleCounter { get; set; }
            private bool PreventParallelExecution { get; }

            /// <summary>
            /// Both are null unless waitOnDispose was requested. Every counter and wait helper
            /// returns at once when the lock is null, so such registrations are not waited for on
            /// disposal.
            /// </summary>
            private readonly CoreExclusiveLockSlim? _executionCounterLock;
            private readonly CoreWaitHandle? _isIdleWaitHandle;
            /// <summary>
            /// Number of executions between TryEnterExecution and ExitExecution. A condition check
            /// counts as well as a queued run.
            /// </summary>
            private int _executionCounter;
            /// <summary>
            /// Set by the wait methods under _executionCounterLock; once it is true,
            /// IncrementExecutionCounter refuses new executions.
            /// </summary>
            private bool _blockExecutions;


            /// <summary>
            /// Starts unregistered, with default times and a zero budget; the scheduler's private
            /// Register fills in the times and the budget.
            /// </summary>
            protected BaseRegistration(long registrationId, CoreTaskScheduler owner,
                                       TimeSpan interval,
                                       ICoreEnqueueOne<ICoreTask> threadPool,
                                       bool preventParallelExecution, bool waitOnDispose)
            {
                Owner = owner;
                IsRegistered = false;
                TimeOfNextExecution = NewTimeOfNextExecution = default;
                IsProcessedByTheOperator = false;
                RescheduleCounter = 0;

                PreventParallelExecution = preventParallelExecution;

                _registrationId = registrationId;
                _interval = interval;
                _threadPool = threadPool;
                _task = new RunTask(this);
                _skipDisposeOnFinalize = false;
                _isRunningFlag = IsPending;

                // Only waitOnDispose registrations get their own lock and wait handle.
                if (waitOnDispose)
                {
                    _executionCounterLock = owner._lockFactory.CreateExclusiveLock();
                    _isIdleWaitHandle = Owner._lockFactory.CreateWaitHandle(null, true);
                }
                else
                {
                    _executionCounterLock = null;
                    _isIdleWaitHandle = null;
                }
                _executionCounter = 0;
                _blockExecutions = false;
            }
            /// <summary>
            /// Acts only on a registration that was never unregistered. It removes the registration
            /// from the scheduler with noWait, which keeps the finalizer thread from blocking on
            /// executions, and swallows every exception.
            /// </summary>
            ~BaseRegistration()
            {
                try
                {
                    if (!_skipDisposeOnFinalize)
                        Dispose(true, true);
                }
                catch
                {
                    // ignored
                }
            }


            /// <summary>
            /// Called by the operator, outside the scheduler lock, once the registration is due.
            /// Returns true only when the work was queued, and only that case spends the reschedule
            /// budget.
            /// </summary>
            protected internal abstract bool TryStart(CoreTimeStamp now);
            /// <summary>
            /// The work itself, started on a pool thread through RunTask. Each implementation calls
            /// ExitExecution once in a finally block, pairing the TryEnterExecution made in
            /// TryStart.
            /// </summary>
            protected internal abstract Task RunAsync();

            /// <summary>
            /// Heap order: earlier TimeOfNextExecution first, with equal times falling back to the
            /// registration id. Two registrations due at 100 with ids 4 and 7 are taken in the
            /// order 4, then 7. A null other sorts first.
            /// </summary>
            public int CompareTo(BaseRegistration? other)
            {
                if (other is null)
                    return 1;
                if (ReferenceEquals (this, other))
                    return 0;

                var comparison = TimeOfNextExecution.CompareTo(other.TimeOfNextExecution);

                return comparison == 0
                           ? _registrationId.CompareTo (other._registrationId)
                           : comparison;
            }

            public void SkipDisposeOnFinalize() => _skipDisposeOnFinalize = true;

            /// <summary>
            /// Explicit interface form. It passes on the caller's suppressExceptions choice and
            /// waits for running executions when waitOnDispose was set.
            /// </summary>
            void ICoreOwnerToken.Dispose(NCObject? _, bool suppressExceptions) => Dispose(suppressExceptions);
            /// <summary>
            /// The public Dispose swallows Unregister failures.
            /// </summary>
            public void Dispose() => Dispose(suppressExceptions: true);
            /// <summary>
            /// Returns at once for a registration already out of the scheduler. Otherwise it
            /// unregisters and, unless noWait is set, blocks new executions and waits for those in
            /// flight; then it disposes the idle handle and suppresses finalization. With
            /// suppressExceptions false, an Unregister failure propagates and skips the remaining
            /// steps.
            /// </summary>
            private void Dispose(bool suppressExceptions, bool noWait = false)
            {
                if (!IsRegistered)
                    return;

                if (!suppressExceptions)
                {
                    Owner.Unregister(this);
                    if (!noWait)
                        WaitForPendingExecutions();
                    _isIdleWaitHandle?.Dispose();
                    GC.SuppressFinalize(this);
                    return;
                }

                try { Owner.Unregister(this); }
                catch { /* ignored */ }
                if (!noWait)
                    WaitForPendingExecutions();
                _isIdleWaitHandle?.Dispose();
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Asynchronous counterparts. The public form swallows Unregister failures.
            /// </summary>
            async ValueTask ICoreOwnerToken.DisposeAsync(NCObject? _, bool suppressExceptions) => await DisposeAsync(suppressExceptions).ConfigureAwait (false);
            public async ValueTask DisposeAsync() => await DisposeAsync(suppressExceptions: true).ConfigureAwait (false);
            /// <summary>
            /// Unregisters and waits like Dispose, but awaits the wait instead of blocking. It does
            /// not dispose the idle handle or call GC.SuppressFinalize.
            /// </summary>
            protected async ValueTask DisposeAsync(bool suppressExceptions, bool noWait = false)
            {
                if (!IsRegistered)
                    return;

                if (!suppressExceptions)
                {
                    Owner.Unregister(this);
                    if (!noWait)
                        await WaitForPendingExecutionsAsync ().ConfigureAwait (false);
                    return;
                }

                try { Owner.Unregister(this); }
                catch { /* ignored */ }
                if (!noWait)
                    await WaitForPendingExecutionsAsync ().ConfigureAwait (false);
            }

            /// <summary>
            /// Admits one execution. It first counts it, which is refused once disposal has started
            /// waiting, and then claims the running flag if parallel runs are prevented. A second
            /// attempt while the first is still active gets false and its count is undone, so the
            /// counter covers only executions that proceed.
            /// </summary>
            protected bool TryEnterExecution()
            {
                if (!IncrementExecutionCounter())
                    return false;

                try
                {
                    // The compare-exchange succeeds for exactly one caller while the flag is
                    // pending.
                    if (!PreventParallelExecution ||
                        Interlocked.CompareExchange(ref _isRunningFlag, IsRunning, IsPending) == IsPending)
                        return true;

                    DecrementExecutionCounter();
                    return false;
                }
                catch
                {
                    // If the compare-exchange path throws, the count is undone so a disposal
                    // waiting on the counter is not left waiting.
                    DecrementExecutionCounter();
                    throw;
                }
            }
            /// <summary>
            /// Counterpart of TryEnterExecution. It runs on the failure paths of TryStart and in
            /// the finally block of every RunAsync.
            /// </summary>
            protected void ExitExecution()
            {
                DecrementExecutionCounter();

                // Putting the flag back to pending lets the next due time start a run.
                if (PreventParallelExecution)
                    _isRunningFlag = IsPending;
            }
            /// <summary>
            /// Returns true without counting when waitOnDispose was not requested.
            /// </summary>
            private bool IncrementExecutionCounter()
            {
                var executionCounterLock = _executionCounterLock;
                if (executionCounterLock is null)
                    return true;

                executionCounterLock.EnterLock();
                try
                {
                    if (_blockExecutions)
                        return false;
                    // Going from 0 to 1 marks the registration busy by resetting the idle handle;
                    // with two overlapping executions only the first one resets it.
                    if (_executionCounter++ == 0)
                        _isIdleWaitHandle?.Reset();
                }
                finally { executionCounterLock.ExitLock (); }

                return true;
            }
            private void DecrementExecutionCounter()
            {
                var executionCounterLock = _executionCounterLock;
                if (executionCounterLock is null)
                    return;

                executionCounterLock.EnterLock();
                try
                {
                    // The last execution to finish sets the idle handle, releasing any disposal
                    // waiting in the wait methods.
                    if (--_executionCounter == 0)
                        _isIdleWaitHandle?.Set();
                }
                finally { executionCounterLock.ExitLock (); }
            }
            /// <summary>
            /// Blocks new executions, then waits for the counter to reach zero, returning at once
            /// if it already is zero. The wait happens outside the counter lock so that
            /// DecrementExecutionCounter can take the lock and set the handle.
            /// </summary>
            private void WaitForPendingExecutions()
            {
                var executionCounterLock = _executionCounterLock;
                if (executionCounterLock is null)
                    return;

                executionCounterLock.EnterLock();
                try
                {
                    _blockExecutions = true;
                    if (_executionCounter == 0)
                        return;
                }
                finally { executionCounterLock.ExitLock (); }

                _isIdleWaitHandle?.Wait();
            }
            /// <summary>
            /// Same steps as WaitForPendingExecutions, but awaits the handle so the calling thread
            /// is released while executions finish.
            /// </summary>
            private async Task WaitForPendingExecutionsAsync()
            {
                var executionCounterLock = _executionCounterLock;
                if (executionCounterLock is null)
                    return;

                executionCounterLock.EnterLock();
                try
                {
                    _blockExecutions = true;
                    if (_executionCounter == 0)
                        return;
                }
                finally { executionCounterLock.ExitLock (); }

                if (_isIdleWaitHandle is not null)
                    await _isIdleWaitHandle.WaitAsync ().ConfigureAwait (false);
            }

            /// <summary>
            /// Hands the reusable RunTask to this registration's pool; the run itself happens later
            /// on a pool thread.
            /// </summary>
            protected void Start() => _threadPool.Enqueue(_task);

            /// <summary>
            /// Computes the next time from the slot the registration was due in, which keeps a
            /// fixed cadence. With interval 10 s, due at 100 s and now at 103 s, 3/10 gives 0 whole
            /// intervals and the next time is 110 s. When more than one interval is overdue, say
            /// now 125 s, it restarts from now and gives 135 s rather than replaying missed slots.
            /// </summary>
            protected void UpdateNewTimeOfNextExecution(CoreTimeStamp now)
            {
                var systemTimeProvider = Owner._systemTimeProvider;

                if (systemTimeProvider.Subtract(now, TimeOfNextExecution) > _interval)
                {
                    NewTimeOfNextExecution = systemTimeProvider.Add(now, _interval);
                }
                else
                {
                    // Integer division of ticks counts the whole intervals that have elapsed.
                    // Exactly one interval late (now 110 s, due 100 s) does not pass the test
                    // above, yields 1 here, and gives 120 s.
                    var intervalsSinceLastExecution =
                        systemTimeProvider.Subtract(now, TimeOfNextExecution).Ticks / _interval.Ticks;
                    NewTimeOfNextExecution = systemTimeProvider.Add(TimeOfNextExecution,
                                                                    TimeSpan.FromTicks((intervalsSinceLastExecution +
                                                                                        1) * _interval.Ticks));
                }
            }
        }

        /// <summary>
        /// Registrations that start whenever they are due, subject only to the parallel-execution
        /// rule.
        /// </summary>
        private abstract class BaseRegistrationWithoutCondition : BaseRegistration
        {
            protected BaseRegistrationWithoutCondition(long registrationId, CoreTaskScheduler owner, TimeSpan interval,
                                                       ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
            }


            /// <summary>
            /// Stages the next time before queuing, so the value is ready when the operator
            /// reschedules. If either step throws, the execution is released and the registration
            /// counts as not started.
            /// </summary>
            protected internal sealed override bool TryStart(CoreTimeStamp now)
            {
                if (!TryEnterExecution())
                    return false;

                try
                {
                    UpdateNewTimeOfNextExecution(now);
                    Start();
                    return true;
                }
                catch
                {
                    ExitExecution();
                    return false;
                }
            }
        }
        /// <summary>
        /// Registrations whose condition returns an optional delay used to postpone the run.
        /// </summary>
        private abstract class BaseRegistrationWithDelayCondition : BaseRegistration
        {
            protected BaseRegistrationWithDelayCondition(long registrationId, CoreTaskScheduler owner, TimeSpan interval,
                                                         ICoreEnqueueOne<ICoreTask> threadPool,
                                                         bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
            }


            /// <summary>
            /// The condition is asked first. A positive delay, say 2 s when now is 50 s, stages 52
            /// s as the next time and returns false, so the run is skipped and the budget kept.
            /// Null, zero or a negative value lets the run go ahead on the regular interval.
            /// </summary>
            protected internal sealed override bool TryStart(CoreTimeStamp now)
            {
                if (!TryEnterExecution())
                    return false;

                try
                {
                    // Evaluated after TryEnterExecution, so a condition check is counted like a
                    // run and, when parallel runs are prevented, cannot overlap a running
                    // execution.
                    var newInterval = CheckCondition();

                    if (newInterval is not null && newInterval > TimeSpan.Zero)
                    {
                        NewTimeOfNextExecution = Owner._systemTimeProvider.Add(now, newInterval.Value);
                        ExitExecution();
                        return false;
                    }

                    UpdateNewTimeOfNextExecution(now);
                    Start();
                    return true;
                }
                catch
                {
                    ExitExecution();
                    return false;
                }
            }

            protected abstract TimeSpan? CheckCondition();
        }
        /// <summary>
        /// Registrations whose condition is a yes-or-no check.
        /// </summary>
        private abstract class BaseRegistrationWithBoolCondition : BaseRegistration
        {
            protected BaseRegistrationWithBoolCondition(long registrationId, CoreTaskScheduler owner, TimeSpan interval,
                                                        ICoreEnqueueOne<ICoreTask> threadPool,
                                                        bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
            }


            /// <summary>
            /// A false condition releases the execution without touching NewTimeOfNextExecution.
            /// The registration therefore returns to the heap with its current time and is checked
            /// again on the next pass, and the budget is not spent.
            /// </summary>
            protected internal sealed override bool TryStart(CoreTimeStamp now)
            {
                if (!TryEnterExecution())
                    return false;

                try
                {
                    if (!CheckCondition())
                    {
                        ExitExecution();
                        return false;
                    }

                    UpdateNewTimeOfNextExecution(now);
                    Start();
                    return true;
                }
                catch
                {
                    ExitExecution();
                    return false;
                }
            }

            protected abstract bool CheckCondition();
        }

        /// <summary>
        /// Synchronous Action with no condition. The three Action-based classes share the same
        /// RunAsync shape.
        /// </summary>
        private sealed class CallbackRegistrationWithoutCondition : BaseRegistrationWithoutCondition
        {
            private readonly Action _taskCallback;


            internal CallbackRegistrationWithoutCondition(long registrationId, CoreTaskScheduler owner,
                                                          Action taskCallback,
                                                          TimeSpan interval, ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
            }

            /// <summary>
            /// Runs the action inline and reports the outcome as a task: completed on success,
            /// faulted with the action's exception, or the disposal task when the action throws
            /// CoreTaskCancelledException. ExitExecution in the finally block runs before the
            /// method returns in each case.
            /// </summary>
            protected internal sealed override Task RunAsync()
            {
                try { _taskCallback();}
                catch (CoreTaskCancelledException)
                {
                    // A CoreTaskCancelledException from the work removes this registration from
                    // the scheduler. noWait is needed because this execution stays counted until
                    // the finally block, so waiting for the counter to reach zero would mean
                    // waiting on itself.
                    var task = DisposeAsync( /* suppressExceptions: */true, /* noWait: */true);
                    return task.AsTask();
                }
                catch (Exception exception)
                {
                    // The exception is not rethrown; it ends in the task that RunTask discards.
                    return Task.FromException(exception);
                }
                finally
                {
                    ExitExecution();
                }

                return Task.CompletedTask;
            }
        }
        /// <summary>
        /// Action gated by a delay condition. RunAsync matches the unconditional Action class, and
        /// CheckCondition just calls the supplied callback.
        /// </summary>
        private sealed class CallbackRegistrationWithDelayCondition : BaseRegistrationWithDelayCondition
        {
            private readonly Action _taskCallback;
            private readonly Func<TimeSpan?> _conditionCallback;


            internal CallbackRegistrationWithDelayCondition(long registrationId, CoreTaskScheduler owner,
                                                            Action taskCallback,
                                                            Func<TimeSpan?> conditionCallback,
                                                            TimeSpan interval, ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override Task RunAsync()
            {
                try { _taskCallback();}
                catch (CoreTaskCancelledException)
                {
                    var task = DisposeAsync( /* suppressExceptions: */true, /* noWait: */true);
                    return task.AsTask();
                }
                catch (Exception exception)
                {
                    return Task.FromException(exception);
                }
                finally
                {
                    ExitExecution();
                }

                return Task.CompletedTask;
            }
            /// <summary>
            /// Runs on the operator thread from TryStart. An exception here is caught there, and
            /// the registration counts as not started.
            /// </summary>
            protected override TimeSpan? CheckCondition() => _conditionCallback();
        }
        /// <summary>
        /// Action gated by a bool condition.
        /// </summary>
        private sealed class CallbackRegistrationWithBoolCondition : BaseRegistrationWithBoolCondition
        {
            private readonly Action _taskCallback;
            private readonly Func<bool> _conditionCallback;


            internal CallbackRegistrationWithBoolCondition(long registrationId, CoreTaskScheduler owner,
                                                           Action taskCallback,
                                                           Func<bool> conditionCallback,
                                                           TimeSpan interval,
                                                           ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override Task RunAsync()
            {
                try { _taskCallback();}
                catch (CoreTaskCancelledException)
                {
                    var task = DisposeAsync( /* suppressExceptions: */true, /* noWait: */true);
                    return task.AsTask();
                }
                catch (Exception exception)
                {
                    return Task.FromException(exception);
                }
                finally
                {
                    ExitExecution();
                }

                return Task.CompletedTask;
            }
            /// <summary>
            /// A throwing condition behaves like false: TryStart's catch releases the execution and
            /// returns false without staging a new time.
            /// </summary>
            protected override bool CheckCondition() => _conditionCallback();
        }
        /// <summary>
        /// Wraps an ICoreTask with no condition. RunAsync calls Run and, for an ICoreAsyncTask,
        /// awaits its Task, so the execution stays counted and the running flag stays held until
        /// that Task completes.
        /// </summary>
        private sealed class TaskRegistrationWithoutCondition : BaseRegistrationWithoutCondition
        {
            private readonly ICoreTask _task;


            internal TaskRegistrationWithoutCondition(long registrationId, CoreTaskScheduler owner,
                                                      ICoreTask task,
                                                      TimeSpan interval,
                                                      ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _task = task;
            }

            protected internal sealed override async Task RunAsync()
            {
                try
                {
                    _task.Run();
                    if (_task is ICoreAsyncTask asyncTask)
                        await asyncTask.Task.ConfigureAwait (false);
                }
                catch (CoreTaskCancelledException)
                {
                    // Cancellation removes the registration from the scheduler. Any other
                    // exception faults the RunAsync task, which RunTask discards.
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }
        }
        /// <summary>
        /// Typed task with a delay condition that receives the task instance; the generic parameter
        /// lets the condition take TTask directly.
        /// </summary>
        private sealed class TaskRegistrationWithDelayCondition<TTask> : BaseRegistrationWithDelayCondition where TTask : class, ICoreTask
        {
            private readonly TTask _task;
            private readonly Func<TTask, TimeSpan?> _conditionCallback;


            internal TaskRegistrationWithDelayCondition(long registrationId, CoreTaskScheduler owner,
                                                        TTask task,
                                                        Func<TTask, TimeSpan?> conditionCallback,
                                                        TimeSpan interval, ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _task = task;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try
                {
                    _task.Run();
                    if (_task is ICoreAsyncTask asyncTask)
                        await asyncTask.Task.ConfigureAwait (false);
                }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            /// <summary>
            /// The condition gets the same instance that Run is called on.
            /// </summary>
            protected override TimeSpan? CheckCondition() => _conditionCallback(_task);
        }
        /// <summary>
        /// Non-generic counterpart for an ICoreTask with a parameterless delay condition.
        /// </summary>
        private sealed class TaskRegistrationWithDelayCondition : BaseRegistrationWithDelayCondition
        {
            private readonly ICoreTask _task;
            private readonly Func<TimeSpan?> _conditionCallback;


            internal TaskRegistrationWithDelayCondition(long registrationId, CoreTaskScheduler owner,
                                                        ICoreTask task,
                                                        Func<TimeSpan?> conditionCallback,
                                                        TimeSpan interval, ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _task = task;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try
                {
                    _task.Run();
                    if (_task is ICoreAsyncTask asyncTask)
                        await asyncTask.Task.ConfigureAwait (false);
                }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            protected override TimeSpan? CheckCondition() => _conditionCallback();
        }
        /// <summary>
        /// Typed task with a bool condition that receives the task instance.
        /// </summary>
        private sealed class TaskRegistrationWithBoolCondition<TTask> : BaseRegistrationWithBoolCondition where TTask : class, ICoreTask
        {
            private readonly TTask _task;
            private readonly Func<TTask, bool> _conditionCallback;


            internal TaskRegistrationWithBoolCondition(long registrationId, CoreTaskScheduler owner,
                                                       TTask task,
                                                       Func<TTask, bool> conditionCallback,
                                                       TimeSpan interval,
                                                       ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _task = task;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try
                {
                    _task.Run();
                    if (_task is ICoreAsyncTask asyncTask)
                        await asyncTask.Task.ConfigureAwait (false);
                }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            protected override bool CheckCondition() => _conditionCallback(_task);
        }
        /// <summary>
        /// Non-generic ICoreTask with a parameterless bool condition.
        /// </summary>
        private sealed class TaskRegistrationWithBoolCondition : BaseRegistrationWithBoolCondition
        {
            private readonly ICoreTask _task;
            private readonly Func<bool> _conditionCallback;


            internal TaskRegistrationWithBoolCondition(long registrationId, CoreTaskScheduler owner,
                                                       ICoreTask task,
                                                       Func<bool> conditionCallback,
                                                       TimeSpan interval,
                                                       ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _task = task;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try
                {
                    _task.Run();
                    if (_task is ICoreAsyncTask asyncTask)
                        await asyncTask.Task.ConfigureAwait (false);
                }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            protected override bool CheckCondition() => _conditionCallback();
        }
        /// <summary>
        /// Task-returning callback with no condition. The callback is called inside the awaited
        /// try, so a synchronous throw and a faulted Task are handled alike: cancellation removes
        /// the registration, and anything else faults the RunAsync task.
        /// </summary>
        private sealed class AsyncTaskCallbackRegistrationWithoutCondition : BaseRegistrationWithoutCondition
        {
            private readonly Func<Task> _taskCallback;


            internal AsyncTaskCallbackRegistrationWithoutCondition(long registrationId, CoreTaskScheduler owner,
                                                                   Func<Task> taskCallback,
                                                                   TimeSpan interval,
                                                                   ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try { await _taskCallback().ConfigureAwait (false); }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    // Runs after the awaited Task has completed, not when the callback first
                    // returns.
                    ExitExecution();
                }
            }
        }
        /// <summary>
        /// Task-returning callback behind a delay condition.
        /// </summary>
        private sealed class AsyncTaskCallbackRegistrationWithDelayCondition : BaseRegistrationWithDelayCondition
        {
            private readonly Func<Task> _taskCallback;
            private readonly Func<TimeSpan?> _conditionCallback;


            internal AsyncTaskCallbackRegistrationWithDelayCondition(long registrationId, CoreTaskScheduler owner,
                                                                     Func<Task> taskCallback,
                                                                     Func<TimeSpan?> conditionCallback,
                                                                     TimeSpan interval,
                                                                     ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try { await _taskCallback().ConfigureAwait (false); }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            protected override TimeSpan? CheckCondition() => _conditionCallback();
        }
        /// <summary>
        /// Task-returning callback behind a bool condition.
        /// </summary>
        private sealed class AsyncTaskCallbackRegistrationWithBoolCondition : BaseRegistrationWithBoolCondition
        {
            private readonly Func<Task> _taskCallback;
            private readonly Func<bool> _conditionCallback;


            internal AsyncTaskCallbackRegistrationWithBoolCondition(long registrationId, CoreTaskScheduler owner,
                                                                    Func<Task> taskCallback,
                                                                    Func<bool> conditionCallback,
                                                                    TimeSpan interval,
                                                                    ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try { await _taskCallback().ConfigureAwait (false); }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            protected override bool CheckCondition() => _conditionCallback();
        }
        /// <summary>
        /// ValueTask-returning callback with no condition; each ValueTask returned is awaited once
        /// inside RunAsync.
        /// </summary>
        private sealed class AsyncValueTaskCallbackRegistrationWithoutCondition : BaseRegistrationWithoutCondition
        {
            private readonly Func<ValueTask> _taskCallback;


            internal AsyncValueTaskCallbackRegistrationWithoutCondition(long registrationId, CoreTaskScheduler owner,
                                                                        Func<ValueTask> taskCallback,
                                                                        TimeSpan interval,
                                                                        ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try { await _taskCallback().ConfigureAwait (false); }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }
        }
        /// <summary>
        /// ValueTask-returning callback behind a delay condition.
        /// </summary>
        private sealed class AsyncValueTaskCallbackRegistrationWithDelayCondition : BaseRegistrationWithDelayCondition
        {
            private readonly Func<ValueTask> _taskCallback;
            private readonly Func<TimeSpan?> _conditionCallback;


            internal AsyncValueTaskCallbackRegistrationWithDelayCondition(long registrationId, CoreTaskScheduler owner,
                                                                          Func<ValueTask> taskCallback,
                                                                          Func<TimeSpan?> conditionCallback,
                                                                          TimeSpan interval,
                                                                          ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try { await _taskCallback().ConfigureAwait (false); }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            protected override TimeSpan? CheckCondition() => _conditionCallback();
        }
        /// <summary>
        /// ValueTask-returning callback behind a bool condition.
        /// </summary>
        private sealed class AsyncValueTaskCallbackRegistrationWithBoolCondition : BaseRegistrationWithBoolCondition
        {
            private readonly Func<ValueTask> _taskCallback;
            private readonly Func<bool> _conditionCallback;


            internal AsyncValueTaskCallbackRegistrationWithBoolCondition(long registrationId, CoreTaskScheduler owner,
                                                                         Func<ValueTask> taskCallback,
                                                                         Func<bool> conditionCallback,
                                                                         TimeSpan interval,
                                                                         ICoreEnqueueOne<ICoreTask> threadPool, bool preventParallelExecution, bool waitOnDispose)
                : base(registrationId, owner, interval, threadPool, preventParallelExecution, waitOnDispose)
            {
                _taskCallback = taskCallback;
                _conditionCallback = conditionCallback;
            }

            protected internal sealed override async Task RunAsync()
            {
                try { await _taskCallback().ConfigureAwait (false); }
                catch (CoreTaskCancelledException)
                {
                    await DisposeAsync( /* suppressExceptions: */true, /* noWait: */true).ConfigureAwait (false);
                }
                finally
                {
                    ExitExecution();
                }
            }

            protected override bool CheckCondition() => _conditionCallback();
        }

        /// <summary>
        /// The ICoreTask given to the pool for every run of one registration. Run starts RunAsync
        /// and discards the returned task, so Run returns at the first incomplete await and any
        /// exception stays in that task.
        /// </summary>
        private sealed class RunTask : ICoreTask
        {
            private readonly BaseRegistration _owner;


            internal RunTask(BaseRegistration owner) => _owner = owner;

            public void Run() => _ = _owner.RunAsync();
        }

        /// <summary>
        /// The operator's only entry into the scheduler. Each call handles at most one due
        /// registration and reports when the next one is due.
        /// </summary>
        private sealed class OperatorAdapter : ICoreTaskSchedulerOperatorAdapter
        {
            private readonly CoreTaskScheduler _owner;


            internal OperatorAdapter(CoreTaskScheduler owner) => _owner = owner;

            /// <summary>
            /// Returns true after taking one due registration off the heap and trying to start it,
            /// whether or not it started. Returns false when nothing is due. sleepTime then holds
            /// the time of the earliest pending registration, or null when there is none, and
            /// pauseOperatorToken is disposed if the heap is empty.
            /// </summary>
            public bool TryRunNextTask(ICoreOwnerToken? pauseOperatorToken,
                                       out CoreTimeStamp? sleepTime)
            {
                // The token is required because disposing it is how this method reports an empty
                // heap to the operator.
                if (pauseOperatorToken is null)
                    throw new ArgumentNullException(nameof(pauseOperatorToken));

                // One timestamp serves the whole call, both to decide readiness and as the base
                // for the next execution time.
                var now = _owner._systemTimeProvider.GetCurrentTimeStamp();
                sleepTime = null;

                try
                {
                    _owner._lock.EnterLock();
                    BaseRegistration registration;
                    try
                    {
                        // First attempt: take the heap top if it is due. Registrations already
                        // handled in this pass sit in the processed queue, so each is considered
                        // at most once per pass, even if its staged time is already past.
                        if (!_owner._registrations.Peek(out registration) ||
                            !IsRegistrationReady(now, ref sleepTime, ref registration))
                        {
                            // Nothing in the heap is due, so the processed registrations are put
                            // back and the top is checked once more. One of them may carry a time
                            // that is already due, such as after a false bool condition.
                            if (!_owner.RescheduleProcessedRegistrations() ||
                                !_owner._registrations.Peek(out registration) ||
                                !IsRegistrationReady(now, ref sleepTime, ref registration))
                            {
                                // Disposed only when the heap has no registration left. The
                                // processed queue is empty here too, since it was either just
                                // drained or already empty.
                                if (_owner._registrations.IsEmpty)
                                    pauseOperatorToken.Dispose();

                                return false;
                            }
                        }
                    }
                    finally { _owner._lock.ExitLock(); }

                    // TryStart runs outside the scheduler lock because it evaluates user
                    // conditions and enqueues onto a pool.
                    try
                    {
                        // The budget is spent only when the work is queued; unlimited
                        // registrations at -2 fail the >= 0 test and keep their value. The write
                        // happens without the lock and is read later by
                        // RescheduleProcessedRegistrations under the lock.
                        if (registration.TryStart(now) && registration.RescheduleCounter >= 0)
                            registration.RescheduleCounter--;
                    }
                    catch (ThreadInterruptedException)
                    {
                        // Interruption and abort pass through to the outer handler. Any other
                        // failure from TryStart is ignored, so one registration that throws does
                        // not stop the operator.
                        throw;
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch
                    {
                        // ignored
                    }
                }
                catch (ThreadInterruptedException)
                {
                    // Before an interrupted or aborted operator thread leaves, the processed
                    // registrations are put back into the heap so none is left sitting in the
                    // queue.
                    ReleaseThread();
                    throw;
                }
                catch (ThreadAbortException)
                {
                    ReleaseThread();
                    throw;
                }

                return true;
            }
            /// <summary>
            /// Takes the lock itself because it runs after the main locked section has been exited.
            /// </summary>
            private void ReleaseThread()
            {
                _owner._lock.EnterLock();

                try { _owner.RescheduleProcessedRegistrations(); }
                finally { _owner._lock.ExitLock(); }
            }
            /// <summary>
            /// Runs under the scheduler lock. A registration due later stays in the heap, reports
            /// its time through sleepTime, and the reference is cleared. A due one is popped,
            /// appended to the processed queue and flagged, so Unregister looks for it there.
            /// </summary>
            private bool IsRegistrationReady(CoreTimeStamp now, ref CoreTimeStamp? sleepTime, [MaybeNullWhen (false)] ref BaseRegistration registration)
            {
                // A time equal to now counts as due: a registration timed at exactly 100 runs when
                // now is 100.
                if (registration.TimeOfNextExecution > now)
                {
                    sleepTime = registration.TimeOfNextExecution;
                    registration = null;
                    return false;
                }

                // Skip removes the top just peeked. Nothing else can change the heap in between
                // because the lock is held throughout.
                _owner._registrations.Skip();
                _owner._processedRegistrations.Enqueue(registration);
                registration.IsProcessedByTheOperator = true;
                return true;
            }
        }
    }
}
