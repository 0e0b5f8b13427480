/*
 * Builds relay dispatchers that wrap an inner ICoreDispatcher and expose it under another priority
 * type. Each public method rejects null arguments and then calls the private generic
 * CreateDispatcherRelay. That method chooses a concrete relay class from the requested interface
 * and builds it by reflection. It passes the four services stored by the constructor, plus the
 * inner dispatcher and the two priority converters. The two private Translate overloads map
 * between eCoreDispatcherPriority and eCorePriority5 for the overloads that take no converters.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using static quatelor.Framework.Models.CoreDispatcherRelay;

using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.Components
{
    public sealed class CoreDispatcherRelayFactory : ICoreDispatcherRelayFactory
    {
        /// <summary>
        /// Folds dispatcher priorities into five levels: every idle, background and input priority
        /// becomes Lower, Loaded becomes Medium and Render becomes Higher. Any other value,
        /// including ones not listed here, becomes Highest.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static eCorePriority5 Translate(eCoreDispatcherPriority priority) => priority switch
        {
            eCoreDispatcherPriority.SystemIdle
            or eCoreDispatcherPriority.ApplicationIdle
            or eCoreDispatcherPriority.ContextIdle
            or eCoreDispatcherPriority.Background
            or eCoreDispatcherPriority.Input => eCorePriority5.Lower,

            eCoreDispatcherPriority.Loaded => eCorePriority5.Medium,
            eCoreDispatcherPriority.Render => eCorePriority5.Higher,
            _ => eCorePriority5.Highest
        };

        /// <summary>
        /// Reverse mapping, which loses information: each level maps back to one fixed dispatcher
        /// priority. For example, Input goes to Lower in the overload above, and Lower comes back
        /// here as ContextIdle, not Input. Highest, and any value not listed, becomes Send.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static eCoreDispatcherPriority Translate(eCorePriority5 priority) => priority switch
        {
            eCorePriority5.Lower => eCoreDispatcherPriority.ContextIdle,
            eCorePriority5.Medium => eCoreDispatcherPriority.Loaded,
            eCorePriority5.Higher => eCoreDispatcherPriority.Render,

            _ => eCoreDispatcherPriority.Send,
        };


        /// <summary>
        /// The four services are stored once and shared by every relay this factory builds.
        /// Rejecting null here means no relay is ever built with a missing service.
        /// </summary>
        public CoreDispatcherRelayFactory(ICoreTaskFactory taskFactory, ICoreTaskScheduler taskScheduler, ICoreOwnerTokenFactory tokenFactory,
                                          ICoreDispatcherSignalFactory dispatcherSignalFactory)
        {
            if (taskFactory is null) throw new ArgumentNullException(nameof(taskFactory));
            if (taskScheduler is null) throw new ArgumentNullException(nameof(taskScheduler));
            if (tokenFactory is null) throw new ArgumentNullException(nameof(tokenFactory));
            if (dispatcherSignalFactory is null) throw new ArgumentNullException(nameof(dispatcherSignalFactory));

            _taskFactory = taskFactory;
            _taskScheduler = taskScheduler;
            _tokenFactory = tokenFactory;
            _dispatcherSignalFactory = dispatcherSignalFactory;
        }

        public ICoreDispatcher<TOuterPriority> CreateDispatcherRelay<TInnerPriority, TOuterPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<TOuterPriority, TInnerPriority> convertPriority, Func<TInnerPriority, TOuterPriority> convertBackPriority)
        {
            if (innerDispatcher is null) throw new ArgumentNullException(nameof(innerDispatcher));
            if (convertPriority is null) throw new ArgumentNullException(nameof(convertPriority));
            if (convertBackPriority is null) throw new ArgumentNullException(nameof(convertBackPriority));

            return CreateDispatcherRelay<TInnerPriority, TOuterPriority, ICoreDispatcher<TOuterPriority>>(innerDispatcher, convertPriority, convertBackPriority);
        }
        public ICoreUIDispatcher CreateUIDispatcherRelay(ICoreDispatcher<eCorePriority5> innerDispatcher)
        {
            if (innerDispatcher is null) throw new ArgumentNullException(nameof(innerDispatcher));

            // Both converters are the Translate method group, and C# picks each overload from the
            // target delegate type. convertPriority needs eCoreDispatcherPriority to
            // eCorePriority5, so it binds the first overload. convertBackPriority binds the
            // second.
            return CreateDispatcherRelay<eCorePriority5, eCoreDispatcherPriority, ICoreUIDispatcher>(innerDispatcher, Translate, Translate);
        } 
        public ICoreUIDispatcher CreateUIDispatcherRelay<TInnerPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<eCoreDispatcherPriority, TInnerPriority> convertPriority, Func<TInnerPriority, eCoreDispatcherPriority> convertBackPriority)
        {
            if (innerDispatcher is null) throw new ArgumentNullException(nameof(innerDispatcher));
            if (convertPriority is null) throw new ArgumentNullException(nameof(convertPriority));
            if (convertBackPriority is null) throw new ArgumentNullException(nameof(convertBackPriority));

            return CreateDispatcherRelay<TInnerPriority, eCoreDispatcherPriority, ICoreUIDispatcher>(innerDispatcher, convertPriority, convertBackPriority);
        }
        public ICoreThreadDispatcher CreateThreadDispatcherRelay(ICoreDispatcher<eCoreDispatcherPriority> innerDispatcher)
        {
            if (innerDispatcher is null) throw new ArgumentNullException(nameof(innerDispatcher));

            // The same method-group binding as in the UI overload, but in the opposite direction:
            // inner eCoreDispatcherPriority values are shown to callers as eCorePriority5.
            return CreateDispatcherRelay<eCoreDispatcherPriority, eCorePriority5, ICoreThreadDispatcher>(innerDispatcher, Translate, Translate);
        } 
        public ICoreThreadDispatcher CreateThreadDispatcherRelay<TInnerPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<eCorePriority5, TInnerPriority> convertPriority, Func<TInnerPriority, eCorePriority5> convertBackPriority)
        {
            if (innerDispatcher is null) throw new ArgumentNullException(nameof(innerDispatcher));
            if (convertPriority is null) throw new ArgumentNullException(nameof(convertPriority));
            if (convertBackPriority is null) throw new ArgumentNullException(nameof(convertBackPriority));

            return CreateDispatcherRelay<TInnerPriority, eCorePriority5, ICoreThreadDispatcher>(innerDispatcher, convertPriority, convertBackPriority);
        }
        public ICoreThreadDispatcher<TOuterPriority> CreateThreadDispatcherRelay<TInnerPriority, TOuterPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<TOuterPriority, TInnerPriority> convertPriority, Func<TInnerPriority, TOuterPriority> convertBackPriority)
        {
            if (innerDispatcher is null) throw new ArgumentNullException(nameof(innerDispatcher));
            if (convertPriority is null) throw new ArgumentNullException(nameof(convertPriority));
            if (convertBackPriority is null) throw new ArgumentNullException(nameof(convertBackPriority));

            return CreateDispatcherRelay<TInnerPriority, TOuterPriority, ICoreThreadDispatcher<TOuterPriority>>(innerDispatcher, convertPriority, convertBackPriority);
        }


        /// <summary>
        /// The concrete relay class is chosen at run time from TDispatcher, because the callers
        /// only name the interface they want back.
        /// </summary>
        private TDispatcher CreateDispatcherRelay<TInnerPriority, TOuterPriority, TDispatcher>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<TOuterPriority, TInnerPriority> convertPriority, Func<TInnerPriority, TOuterPriority> convertBackPriority)
            where TDispatcher : class, ICoreDispatcher<TOuterPriority>
        {
            var type = typeof(TDispatcher);

            Type relayType;
            // The checks run in order and the first match wins. A TDispatcher that is assignable
            // to both ICoreUIDispatcher and a thread dispatcher interface gets the UI relay. The
            // non-generic ICoreThreadDispatcher is tested before the generic one.
            if (typeof(ICoreUIDispatcher).IsAssignableFrom(type)) relayType = typeof(UIDispatcher<TInnerPriority>);
            else if (typeof(ICoreThreadDispatcher).IsAssignableFrom(type)) relayType = typeof(ThreadDispatcher<TInnerPriority>);
            else if (typeof(ICoreThreadDispatcher<TOuterPriority>).IsAssignableFrom(type)) relayType = typeof(ThreadDispatcher<TInnerPriority, TOuterPriority>);
            else relayType = typeof(CoreDispatcherRelay<TInnerPriority, TOuterPriority>);

            // The arguments are given by position, so this order has to match the constructor
            // parameters of each relay class listed above.
            var methodArgs = new Object?[] { _taskFactory, _taskScheduler, _tokenFactory, _dispatcherSignalFactory, innerDispatcher, convertPriority, convertBackPriority };
            // The explicit cast throws InvalidCastException if the relay built does not implement
            // the requested TDispatcher interface.
            return (TDispatcher)relayType.CreateInstance(methodArgs);
        }


        /// <summary>
        /// Shared with every relay and never replaced after construction, like the three fields
        /// below.
        /// </summary>
        private readonly ICoreTaskFactory _taskFactory;
        private readonly ICoreTaskScheduler _taskScheduler;
        private readonly ICoreOwnerTokenFactory _tokenFactory;
        private readonly ICoreDispatcherSignalFactory _dispatcherSignalFactory;
    }
}
