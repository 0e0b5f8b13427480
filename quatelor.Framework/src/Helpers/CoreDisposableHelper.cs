/*
 * Tracks a three-value dispose state held in an int the caller owns, and disposes single objects
 * or lists of IDisposable and IAsyncDisposable, either synchronously or asynchronously.
 * TryEnterDisposeState moves the state from 0 to 1 with an atomic compare-exchange, and
 * ExitDisposeState then moves it to 2, so callers must enter before they exit, and only one caller
 * can win the entry. The TestNotDisposed methods turn the state into an exception object, or null,
 * instead of throwing it. Each Dispose and DisposeAsync overload takes either a path that swallows
 * every failure or a passthrough path that lets failures reach the caller. The list variants of
 * the passthrough path gather failures into one AggregateException after every item has been
 * tried.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Class CoreDisposableHelper.
    /// </summary>
    [PublicAPI]
    public static class CoreDisposableHelper
    {
        #region NonShared

        /// <summary>
        /// State values for the caller's int field: 0 is live, 1 means dispose has begun, and 2
        /// means dispose has finished. A zero-initialised field therefore starts live.
        /// </summary>
        internal const int InitialState = 0;
        private const int IsDisposingState = 1;
        private const int IsDisposedState = 2;

        #endregion

        #region State

        internal static bool IsDisposed(int currentState)
        {
            return currentState == IsDisposedState;
        }

        internal static bool IsDisposing(int currentState)
        {
            return currentState == IsDisposingState;
        }

        /// <summary>
        /// True only for 1 and 2; 0 and any value outside that range, such as 3 or -1, give false.
        /// </summary>
        internal static bool IsDisposedOrDisposing(int currentState)
        {
            return currentState switch
            {
                >= IsDisposingState and <= IsDisposedState => true,
                _ => false
            };
        }

        /// <summary>
        /// Exact negation of IsDisposedOrDisposing: 0 and any out-of-range value give true.
        /// </summary>
        internal static bool IsNotDisposedOrDisposing(int currentState)
        {
            return currentState switch
            {
                >= IsDisposingState and <= IsDisposedState => false,
                _ => true
            };
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Tries to claim the right to dispose. Exactly one caller, the one that finds the state at
        /// 0, gets true and a null exception; every other caller gets false and a ready-made
        /// exception that has not been thrown.
        /// </summary>
        internal static bool TryEnterDisposeState(ref int currentState, object reference,
            [MaybeNullWhen(true)] out Exception exception)
        {
            // The null check runs before the compare-exchange, so a null reference throws without
            // changing the state.
            if (reference == null)
            {
                throw new ArgumentNullException(nameof(reference));
            }

            // Atomically writes 1 only if the field still holds 0, and returns the value it saw
            // before, so two racing threads cannot both observe 0.
            var exitValue = Interlocked.CompareExchange(ref currentState, IsDisposingState, InitialState);

            switch (exitValue)
            {
                case InitialState:
                    exception = null;

                    return true;

                // Another caller is mid-dispose; the state stays at 1 and this caller receives a
                // disposing exception.
                case IsDisposingState:
                    exception = CreateObjectDisposingException(reference);

                    return false;

                case IsDisposedState:
                    exception = CreateObjectDisposedException(reference);

                    return false;

                // A value other than 0, 1 or 2 cannot come from this helper's own writes, and it
                // is reported by throwing instead of returning false.
                default:
                    throw new CoreArgumentOutOfRangeException(nameof(currentState), currentState);
            }
        }

        /// <summary>
        /// Same claim without the reference or the exception: true only for the caller that moved
        /// the state from 0 to 1.
        /// </summary>
        internal static bool TryEnterDisposeState(ref int currentState) =>
            Interlocked.CompareExchange(ref currentState, IsDisposingState, InitialState) == InitialState;

        /// <summary>
        /// Marks dispose as finished by writing 2 unconditionally, without checking that the state
        /// was 1, so call it only after a successful TryEnterDisposeState.
        /// </summary>
        internal static void ExitDisposeState(ref int currentState)
        {
            // A release-ordered write: writes made during disposal become visible to other threads
            // no later than the value 2.
            Volatile.Write(ref currentState, IsDisposedState);
        }
        #endregion

        #region Testers

        /// <summary>
        /// Returns, rather than throws, an exception saying why the reference may not be used, or
        /// null when it may.
        /// </summary>
        public static Exception? TestNotDisposed(object reference, bool isDisposing, bool isDisposed)
        {
            if (reference == null)
            {
                throw new ArgumentNullException(nameof(reference));
            }

            // Disposed is checked first, so when both flags are true the disposed exception wins.
            if (isDisposed)
            {
                return CreateObjectDisposedException(reference);
            }

            if (isDisposing)
            {
                return CreateObjectDisposingException(reference);
            }

            return null;
        }

        /// <summary>
        /// Maps 1 to the disposing exception and 2 to the disposed exception; 0 and any other value
        /// yield null.
        /// </summary>
        internal static Exception? TestNotDisposed(object reference, int currentState) => 
            TestNotDisposed(reference, IsDisposing(currentState), IsDisposed(currentState));

        #endregion

        #region Exceptions

        #region Constructors

        private static Exception CreateObjectDisposedException(object reference)
        {
            // The object name is a string argument as given, a Type argument's ToString, or
            // otherwise the runtime type of the object. For example, typeof(System.Uri) and a Uri
            // instance both yield "System.Uri".
            string referenceName = reference switch
            {
                string stringReference => stringReference,
                Type type => type.ToString(),
                _ => reference.GetType().ToString()
            };

            return new ObjectDisposedException(referenceName);
        }

        private static Exception CreateObjectDisposingException(object reference) => 
            new CoreObjectDisposingException(reference);

        #endregion
        #endregion

        #region Misc

        #region IDisposable

        #region IDisposable
        /// <summary>
        /// Disposes one object synchronously and ignores a null instance; the NCObject parameter _
        /// is not read.
        /// </summary>
        public static void Dispose(IDisposable instance, NCObject? _ = null, bool suppressExceptions = false)
        {
            if (instance == null)
            {
                return;
            }

            if (suppressExceptions)
            {
                DisposeSuppressExceptions(instance);
            }
            else
            {
                DisposePassthroughExceptions(instance);
            }
        }

        /// <summary>
        /// The bare catch swallows every exception thrown by Dispose.
        /// </summary>
        private static void DisposeSuppressExceptions(IDisposable instance)
        {
            try
            {
                instance.Dispose();
            }
            catch
            {
            }
        }

        private static void DisposePassthroughExceptions(IDisposable instance)
        {
            instance.Dispose();
        }

        /// <summary>
        /// Disposes each item in index order; a null list and null items are skipped.
        /// </summary>
        public static void Dispose(IReadOnlyList<IDisposable?>? instances, NCObject? _ = null, bool suppressExceptions = false)
        {
            if (instances == null)
            {
                return;
            }

            if (suppressExceptions)
            {
                DisposeSuppressExceptions(instances);
            }
            else
            {
                DisposePassthroughExceptions(instances);
            }
        }

        /// <summary>
        /// Every item is attempted, because each call swallows its own exceptions, so one failure
        /// does not stop the rest.
        /// </summary>
        private static void DisposeSuppressExceptions(IReadOnlyList<IDisposable?> instances)
        {
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                DisposeSuppressExceptions(instance);
            }
        }

        /// <summary>
        /// Tries every non-null item even after failures, then throws one AggregateException
        /// holding the failures in list order. If nothing failed, nothing is thrown.
        /// </summary>
        private static void DisposePassthroughExceptions(IReadOnlyList<IDisposable?> instances)
        {
            List<Exception>? exceptions = null;
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                try
                {
                    DisposePassthroughExceptions(instance);
                }
                catch (Exception exception)
                {
                    // The list is created on the first failure, sized to the items not yet
                    // processed including this one: with 5 items and a first failure at index 2,
                    // the capacity is 3.
                    exceptions ??= new(numberOfInstances - i);

                    exceptions.Add(exception);
                }
            }

            if (exceptions != null)
            {
                throw new AggregateException(exceptions);
            }
        }
        #endregion

        #region IAsyncDisposable
        /// <summary>
        /// Disposes an IAsyncDisposable from synchronous code, blocking until disposal completes; a
        /// null instance is ignored.
        /// </summary>
        public static void Dispose(IAsyncDisposable? instance, NCObject? _ = null, bool suppressExceptions = false)
        {
            if (instance == null)
            {
                return;
            }

            if (suppressExceptions)
            {
                DisposeSuppressExceptions(instance);
            }
            else
            {
                DisposePassthroughExceptions(instance);
            }
        }

        private static void DisposeSuppressExceptions(IAsyncDisposable instance)
        {
            // An object that also implements IDisposable is disposed through Dispose, so
            // DisposeAsync is not called and nothing blocks.
            if (instance is not IDisposable instanceAsDisposable)
            {
                try
                {
                    var valueTask = instance.DisposeAsync();

                    // A ValueTask that has already completed successfully needs no Task allocation
                    // and no wait.
                    if (valueTask.IsCompletedSuccessfully)
                    {
                        return;
                    }

                    // Otherwise the ValueTask becomes a Task and the calling thread blocks on
                    // Wait. Wait reports a failure as an AggregateException, which the catch
                    // discards.
                    valueTask.AsTask().Wait();
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    instanceAsDisposable.Dispose();
                }
                catch
                {
                }
            }
        }

        private static void DisposePassthroughExceptions(IAsyncDisposable instance)
        {
            if (instance is not IDisposable instanceAsDisposable)
            {
                var valueTask = instance.DisposeAsync();

                if (valueTask.IsCompletedSuccessfully)
                {
                    return;
                }

                // Wait throws an AggregateException wrapping the disposal failure, so callers see
                // that wrapper, while an exception thrown directly by DisposeAsync arrives
                // unwrapped.
                valueTask.AsTask().Wait();
            }
            else
            {
                instanceAsDisposable.Dispose();
            }
        }

        /// <summary>
        /// Uses the same skipping rules as the IDisposable list overload, with each item going
        /// through the synchronous IAsyncDisposable path.
        /// </summary>
        public static void Dispose(IReadOnlyList<IAsyncDisposable?>? instances, NCObject? _ = null, bool suppressExceptions = false)
        {
            if (instances == null)
            {
                return;
            }

            if (suppressExceptions)
            {
                DisposeSuppressExceptions(instances);
            }
            else
            {
                DisposePassthroughExceptions(instances);
            }
        }

        private static void DisposeSuppressExceptions(IReadOnlyList<IAsyncDisposable?> instances)
        {
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                DisposeSuppressExceptions(instance);
            }
        }

        /// <summary>
        /// A collected failure may itself be an AggregateException from Wait, so the thrown
        /// AggregateException can nest one inside another.
        /// </summary>
        private static void DisposePassthroughExceptions(IReadOnlyList<IAsyncDisposable?> instances)
        {
            List<Exception>? exceptions = null;
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                try
                {
                    DisposePassthroughExceptions(instance);
                }
                catch (Exception exception)
                {
                    exceptions ??= new(numberOfInstances - i);

                    exceptions.Add(exception);
                }
            }

            if (exceptions != null)
            {
                throw new AggregateException(exceptions);
            }
        }
        #endregion
        #endregion

        #region IAsyncDisposable

        #region IDisposable
        /// <summary>
        /// Disposes one IDisposable asynchronously and returns a completed default ValueTask for
        /// null.
        /// </summary>
        public static ValueTask DisposeAsync(
            IDisposable? instance,
            NCObject? _ = null,
            bool suppressExceptions = false)
        {
            if (instance == null)
            {
                return default;
            }

            var task = suppressExceptions
                ? DisposeSuppressExceptionsAsync(instance)
                : DisposePassthroughExceptionsAsync(instance);

            return task;
        }

        private static async ValueTask DisposeSuppressExceptionsAsync(IDisposable instance)
        {
            // An object that also implements IAsyncDisposable is disposed through DisposeAsync and
            // awaited, so Dispose is not called. ConfigureAwait(false) lets the continuation run
            // off the captured context.
            if (instance is not IAsyncDisposable instanceAsAsyncDisposable)
            {
                try
                {
                    instance.Dispose();
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    await instanceAsAsyncDisposable.DisposeAsync().ConfigureAwait(false);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This method is not async, so an exception from a synchronous Dispose propagates out of
        /// the call itself rather than through the returned ValueTask. The asynchronous branch
        /// hands back DisposeAsync's ValueTask unwrapped.
        /// </summary>
        private static ValueTask DisposePassthroughExceptionsAsync(IDisposable instance)
        {
            if (instance is not IAsyncDisposable instanceAsAsyncDisposable)
            {
                instance.Dispose();

                return default;
            }

            return instanceAsAsyncDisposable.DisposeAsync();
        }
        #endregion

        #region IAsyncDisposable
        public static ValueTask DisposeAsync(
            IAsyncDisposable? instance,
            NCObject? _ = null,
            bool suppressExceptions = false)
        {
            if (instance == null)
            {
                return default;
            }

            var task = suppressExceptions
                ? DisposeSuppressExceptionsAsync(instance)
                : DisposePassthroughExceptionsAsync(instance);

            return task;
        }

        private static async ValueTask DisposeSuppressExceptionsAsync(IAsyncDisposable instance)
        {
            try
            {
                await instance.DisposeAsync().ConfigureAwait(false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns DisposeAsync's ValueTask as is, with no extra state machine. A failure surfaces
        /// either from this call or when the ValueTask is awaited.
        /// </summary>
        private static ValueTask DisposePassthroughExceptionsAsync(IAsyncDisposable instance)
        {
            return instance.DisposeAsync();
        }
        #endregion

        #region IDisposable
        public static ValueTask DisposeAsync(
            IReadOnlyList<IDisposable?>? instances,
            NCObject? _ = null,
            bool suppressExceptions = false)
        {
            if (instances == null)
            {
                return default;
            }

            var task = suppressExceptions
                ? DisposeSuppressExceptionsAsync(instances)
                : DisposePassthroughExceptionsAsync(instances);

            return task;
        }

        /// <summary>
        /// Items are disposed one after another in index order, each awaited before the next
        /// starts.
        /// </summary>
        private static async ValueTask DisposeSuppressExceptionsAsync(IReadOnlyList<IDisposable?> instances)
        {
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                await DisposeSuppressExceptionsAsync(instance).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The await sits inside the try, so both exceptions thrown directly by the call and faults
        /// of the awaited ValueTask are collected. After all items are done, any failures are
        /// raised together as one AggregateException through the returned ValueTask.
        /// </summary>
        private static async ValueTask DisposePassthroughExceptionsAsync(IReadOnlyList<IDisposable?> instances)
        {
            List<Exception>? exceptions = null;
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                try
                {
                    await DisposePassthroughExceptionsAsync(instance).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    exceptions ??= new(numberOfInstances - i);

                    exceptions.Add(exception);
                }
            }

            if (exceptions != null)
            {
                throw new AggregateException(exceptions);
            }
        }
        #endregion

        #region IAsyncDisposable
        /// <summary>
        /// Uses the same sequencing and exception handling as the IDisposable list overload, with
        /// each item disposed through DisposeAsync.
        /// </summary>
        public static ValueTask DisposeAsync(
            IReadOnlyList<IAsyncDisposable?>? instances,
            NCObject? _ = null,
            bool suppressExceptions = false)
        {
            if (instances == null)
            {
                return default;
            }

            var task = suppressExceptions
                ? DisposeSuppressExceptionsAsync(instances)
                : DisposePassthroughExceptionsAsync(instances);

            return task;
        }

        private static async ValueTask DisposeSuppressExceptionsAsync(IReadOnlyList<IAsyncDisposable?> instances)
        {
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                await DisposeSuppressExceptionsAsync(instance).ConfigureAwait(false);
            }
        }

        private static async ValueTask DisposePassthroughExceptionsAsync(IReadOnlyList<IAsyncDisposable?> instances)
        {
            List<Exception>? exceptions = null;
            var numberOfInstances = instances.Count;

            for (var i = 0; i < numberOfInstances; i++)
            {
                var instance = instances[i];

                if (instance == null)
                {
                    continue;
                }

                try
                {
                    await DisposePassthroughExceptionsAsync(instance).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    exceptions ??= new(numberOfInstances - i);

                    exceptions.Add(exception);
                }
            }

            if (exceptions != null)
            {
                throw new AggregateException(exceptions);
            }
        }

        #endregion
        #endregion
        #endregion
    }
}
