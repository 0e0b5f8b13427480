using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements a thread-safe synchronizer component.
    /// </summary>
    /// <typeparam name="TParameter">Specifies the type of the parameter that's passed to the callback invoker
    /// implemented by the synchronizer component</typeparam>
    internal sealed class CoreActionRelay<TParameter>
        : ICoreActionRelay<TParameter>
    {
        /// <summary>
        /// Pool factory for parameter batches. Lists start with capacity 0 and grow only when a
        /// parameter is actually queued.
        /// </summary>
        private static CoreArrayList<TParameter> CreateParameterCollection()
            => new CoreArrayList<TParameter>(0);

        /// <summary>
        /// Stores the callback that's invoked by the synchronizer component.
        /// </summary>
        private readonly Delegate _action;

        /// <summary>
        /// Stores the exception handler that handles all occuring exceptions during the invocation
        /// of the actions.
        /// </summary>
        private readonly Action<Exception>? _exceptionHandler;

        /// <summary>
        /// Guards _suspendCounter, _knownParameters and _pendingParameters. The callback itself is
        /// always run after this lock is released.
        /// </summary>
        private readonly CoreExclusiveLockSlim _lockObject;
        /// <summary>
        /// Supplies and takes back the batch lists, so a new list is not allocated for every
        /// invocation cycle.
        /// </summary>
        private readonly ICoreInstancePool<CoreArrayList<TParameter>> _parameterCollectionPool;
        private readonly HashSet<TParameter> _knownParameters;

        /// <summary>
        /// Nesting depth of Suspend calls. The callback runs only when this is 0, so two Suspend
        /// calls need two Resume calls.
        /// </summary>
        private int _suspendCounter;
        /// <summary>
        /// The batch being collected. It is null until the first new parameter arrives after the
        /// previous batch was taken.
        /// </summary>
        private CoreArrayList<TParameter>? _pendingParameters;

        /// <summary>
        /// Gets a value that indicates whether the invocation of the callback to invoke by the synchronizer component
        /// is suspended or not.
        /// </summary>
        public Boolean IsSuspended => _suspendCounter != 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreActionRelay{TParameter}"/> class.
        /// </summary>
        /// <param name="lockFactory">A reference to the lock factory component to use.</param>
        /// <param name="instancePoolFactory">A reference to the instance pool factory component to use.</param>
        /// <param name="action">Specifies the callback to invoke tby the synchronizer component.</param>
        /// <param name="exceptionHandler">
        /// A reference to the handler that's invoked by the synchoronizer component when an exception
        /// occurs during the invocation of the callback.
        /// </param>
        /// <param name="parameterEqualityComparer">
        /// A reference to an object that implements the <see cref="IEqualityComparer{T}"/> interface used to compare
        /// the parameters passed to the <see cref="Invoke"/> and the <see cref="Resume(TParameter)"/> method and to
        /// detect already known parameters.
        /// </param>
        internal CoreActionRelay(ICoreLockFactory lockFactory, ICoreInstancePoolFactory instancePoolFactory, Delegate action,
            Action<Exception>? exceptionHandler, IEqualityComparer<TParameter>? parameterEqualityComparer)
        {
            // Without a comparer, duplicates in a batch are detected with the type's default
            // equality.
            if(parameterEqualityComparer is null)
                parameterEqualityComparer = EqualityComparer<TParameter>.Default;

            _action = action;
            _exceptionHandler = exceptionHandler;
            _lockObject = lockFactory.CreateExclusiveLock();
            _parameterCollectionPool = instancePoolFactory.CreateInstancePool(CreateParameterCollection);
            // Holds the same parameters as _pendingParameters and is used only for duplicate
            // detection. A parameter that is already queued is not queued again until the batch is
            // taken.
            _knownParameters = new HashSet<TParameter>(parameterEqualityComparer);
            _suspendCounter = 0;
            _pendingParameters = null;
        }

        /// <summary>
        /// Invokes the callback setup for this synchronizer component.
        /// </summary>
        /// <param name="parameters">
        /// A reference to an object that implements the <see cref="CoreArrayList{T}"/> interface containing
        /// the parameters for the callback.
        /// </param>
        /// <remarks>
        /// <para>
        /// It's up to the caller to ensure that the lock of this synchronizer instance is owned by the current thread.
        /// </para>
        /// <para>
        /// Please note that this method doesn't pass on any exception thrown by the callback. Such exceptions
        /// are passed on to the exception handler.
        /// </para>
        /// </remarks>
        /// <exception cref="CoreTypeNotSupportedException">
        /// The callback is defined for an unsupported delegate type.
        /// </exception>
        private void Invoke(CoreArrayList<TParameter> parameters)
        {
            // The delegate type is tested in this order. A per-item Action<TParameter> takes
            // precedence over the list-taking forms.
            if(_action is Action<TParameter> action)
            {
                for(Int32 i = parameters.Count, x = 0; x<i; )
                {
                    TParameter parameter = parameters[x];

                    // The index is advanced before the call, so an exception from the callback
                    // cannot make the loop repeat the same parameter.
                    x++;

                    // Each parameter gets its own try block. One failing item does not stop the
                    // remaining items of the batch.
                    try
                    {
                        action(parameter);
                    }
                    catch(Exception exception)
                    {
                        HandleException(exception);
                    }
                }
            }
            else if(_action is Action<IEnumerable<TParameter>> actionIEnumerable)
            {
                // List-taking callbacks get the whole batch in one call, so a single exception
                // ends the call for the entire batch.
                try
                {
                    actionIEnumerable(parameters.AsReadOnly());
                }
                catch(Exception exception)
                {
                    HandleException(exception);
                }
            }
            else if(_action is Action<IReadOnlyList<TParameter>> actionIReadOnlyList)
            {
                try
                {
                    actionIReadOnlyList(parameters.AsReadOnly());
                }
                catch(Exception exception)
                {
                    HandleException(exception);
                }
            }
            else if(_action is Action<ICoreReadOnlyList<TParameter>> actionICoreReadOnlyList)
            {
                try
                {
                    actionICoreReadOnlyList(parameters.AsReadOnly());
                }
                catch(Exception exception)
                {
                    HandleException(exception);
                }
            }
            else
                throw new CoreTypeNotSupportedException(_action.GetType());
        }

        /// <summary>
        /// Handles an exception that occurred during invocation of the callback of this synchronizer component.
        /// </summary>
        /// <param name="exception">A reference to the exception instance to treat.</param>
        /// <remarks>
        /// If a reference to a valid exception handler was passed to the constructor, this method invokes the handler
        /// and passes on the exception intance. Any exceptions thrown by the exception handler itself are ignored.
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private void HandleException(Exception exception)
        {
            // With no handler, callback exceptions are dropped silently.
            if(_exceptionHandler is null)
                return;

            try
            {
                // A throwing handler is swallowed, so callback failures never escape Invoke or
                // Resume.
                _exceptionHandler(exception);
            }
            catch { }
        }

        private void AddPendingParameter(TParameter parameter)
        {
            // A duplicate (by the constructor's comparer) is dropped while a batch is pending. For
            // example, Invoke(a), Invoke(b), Invoke(a) while suspended delivers a and b once each.
            if(!_knownParameters.Add(parameter))
                return;

            // The list is rented lazily, so a batch that stays empty never takes a list from the
            // pool.
            _pendingParameters ??= _parameterCollectionPool.GetInstance();
            _pendingParameters.Add(parameter);
        }

        private Boolean TryGetParameterCollection([MaybeNullWhen(false)] out CoreArrayList<TParameter> parameters)
        {
            // _knownParameters and _pendingParameters are filled together. A non-zero count
            // therefore guarantees _pendingParameters is non-null.
            if(_knownParameters.Count == 0)
            {
                parameters = null;
                return false;
            }

            // The batch is detached under the lock, so parameters added while the callback runs
            // start a new batch instead of changing this one.
            parameters = _pendingParameters!;
            _knownParameters.Clear();
            _pendingParameters = null;

            return true;
        }

        /// <summary>
        /// Called after the callback has run outside the lock. The list is emptied first, so it
        /// never carries stale items into reuse.
        /// </summary>
        private void RecycleParameterCollection(CoreArrayList<TParameter> parameters)
        {
            parameters.Clear();

            _lockObject.EnterLock();

            try
            {
                // If no new batch was started while the callback ran, the emptied list becomes the
                // next pending batch. Otherwise it goes back to the pool.
                if(_pendingParameters is null)
                {
                    _pendingParameters = parameters;
                }
                else
                {
                    _parameterCollectionPool.Recycle(parameters);
                }
            }
            finally
            {
                _lockObject.ExitLock();
            }
        }

        /// <summary>
        /// Suspends the invocation of the callback of the synchronizer component.
        /// </summary>
        /// <remarks>
        /// Any calls to the <see cref="Invoke(TParameter)"/> method while the invocation of the callback is suspended
        /// don't get invoked until the <see cref="Resume(TParameter)"/> method or the <see cref="Resume()"/> method
        /// gets called. If a parameter was passed to the <see cref="Invoke(TParameter)"/> method several tiems between
        /// a call to the <see cref="Suspend()"/> and the <see cref="Resume()"/> method, that parameter gets passed to
        /// the callback only by one call to the method during a call to the <see cref="Resume()"/> method or to the
        /// last call to the <see cref="Resume(TParameter)"/> method.
        /// </remarks>
        public void Suspend()
        {
            _lockObject.EnterLock();

            try
            {
                // Only counts up. The matching Resume calls decide when queued parameters are
                // delivered.
                _suspendCounter++;
            }
            finally
            {
                _lockObject.ExitLock();
            }
        }

        /// <summary>
        /// Resumes the invocation of the callback of the synchronizer component.
        /// </summary>
        /// <param name="parameter">A reference to the parameter of the callback.</param>
        /// <exception cref="CoreCallResumeWithoutSuspendException">
        /// This method was called without a pending call of the <see cref="Suspend"/> method.
        /// </exception>
        /// <remarks>
        /// Any calls to the <see cref="Invoke(TParameter)"/> method while the invocation of the callback is suspended
        /// don't get invoked until the <see cref="Resume(TParameter)"/> method or the <see cref="Resume()"/> method
        /// gets called, including the call to this method (An equality comparison with the parameters of the previous
        /// calls is made with the equality comparer passed to the constructor). If the same parameter was passed to the
        /// <see cref="Invoke(TParameter)"/> method several times between a call to the <see cref="Suspend()"/> and
        /// the <see cref="Resume()"/> method, that parameter gets passed to the callback only by one call to the method
        /// during a call to the <see cref="Resume()"/> method or to the last call to the <see cref="Resume(TParameter)"/>
        /// method.
        /// </remarks>
        public void Resume(TParameter parameter)
        {
            _lockObject.EnterLock();

            CoreArrayList<TParameter> parameters;

            try
            {
                // Throws before changing any state, so a stray Resume leaves the counter and the
                // queue untouched.
                if(_suspendCounter==0)
                    throw new CoreCallResumeWithoutSuspendException(this, nameof(Suspend), nameof(Resume));

                // The parameter is queued before the counter drops. That way it is part of the
                // batch delivered when this call ends the suspension.
                AddPendingParameter(parameter);
                _suspendCounter--;

                // An outer suspension is still active, so the queued parameters wait for the
                // outermost Resume.
                if(_suspendCounter!=0)
                    return;

                if(!TryGetParameterCollection(out parameters))
                    return;
            }
            finally
            {
                _lockObject.ExitLock();
            }

            // From here on, the lock has been released. The callback may re-enter Invoke, Suspend
            // or Resume without deadlocking on this instance.
            try
            {
                Invoke(parameters);
            }
            finally
            {
                // The list is returned even when the delegate type is unsupported and Invoke
                // throws.
                RecycleParameterCollection(parameters);
            }
        }

        /// <summary>
        /// Resumes the invocation of the callback of the synchronizer component.
        /// </summary>
        /// <exception cref="CoreCallResumeWithoutSuspendException">
        /// This method was called without a pending call of the <see cref="Suspend"/> method.
        /// </exception>
        /// <remarks>
        /// Any calls to the <see cref="Invoke(TParameter)"/> method while the invocation of the callback is suspended
        /// don't get invoked until the <see cref="Resume(TParameter)"/> method or the <see cref="Resume()"/> method
        /// gets called. If the same parameter was passed to the <see cref="Invoke(TParameter)"/> method several times
        /// between a call to the <see cref="Suspend()"/> and the <see cref="Resume()"/> method, that parameter gets
        /// passed to the callback only by one call to the method during a call to the <see cref="Resume()"/> method
        /// or to the last call to the <see cref="Resume(TParameter)"/> method.
        /// </remarks>
        public void Resume()
        {
            _lockObject.EnterLock();

            CoreArrayList<TParameter> parameters;

            try
            {
                if(_suspendCounter==0)
                    throw new CoreCallResumeWithoutSuspendException(this, nameof(Suspend), nameof(Resume));

                _suspendCounter--;

                if(_suspendCounter!=0)
                    return;

                if(!TryGetParameterCollection(out parameters))
                    return;
            }
            finally
            {
                _lockObject.ExitLock();
            }

            try
            {
                Invoke(parameters);
            }
            finally
            {
                RecycleParameterCollection(parameters);
            }
        }

        /// <summary>
        /// Invokes the callback setup for this synchronizer component.
        /// </summary>
        /// <param name="parameter">A reference to the parameter of the callback.</param>
        /// <remarks>
        /// Please note that this method doesn't pass on any exception thrown by the callback. Such exceptions
        /// are passed on to the exception handler.
        /// </remarks>
        /// <exception cref="CoreTypeNotSupportedException">
        /// Setting a callback of an unsupported delegate type is not allowed.
        /// </exception>
        public void Invoke(TParameter parameter)
        {
            _lockObject.EnterLock();

            CoreArrayList<TParameter> parameters;

            try
            {
                // The parameter is always queued first. When not suspended, it goes out in the
                // batch taken just below, together with anything queued before.
                AddPendingParameter(parameter);

                if(_suspendCounter!=0)
                    return;

                // Fails when the parameter was a duplicate of one already in a batch that another
                // thread has not yet taken.
                if(!TryGetParameterCollection(out parameters))
                    return;
            }
            finally
            {
                _lockObject.ExitLock();
            }

            try
            {
                Invoke(parameters);
            }
            finally
            {
                RecycleParameterCollection(parameters);
            }
        }
    }
}
