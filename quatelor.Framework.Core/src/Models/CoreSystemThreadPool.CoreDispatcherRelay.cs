using System;
using System.Linq.Expressions;
using System.Xml.Serialization;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;

using ICoreDispatcher_HighGeneration = quatelor.Framework.MemberTemplates.ICoreIncrementGeneration<long>;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Provides dispatcher-relay types that translate between a public dispatcher priority enum and a different inner dispatcher priority enum.
    /// </summary>
    internal static class CoreDispatcherRelay
    {
        /// <summary>
        /// Relays UI dispatcher operations to an inner dispatcher using a different priority enum.
        /// </summary>
        /// <typeparam name="TInnerPriority">The priority enum type of the wrapped inner dispatcher.</typeparam>
        internal sealed class UIDispatcher<TInnerPriority>
            : CoreDispatcherRelay<TInnerPriority, eCoreDispatcherPriority>
            , ICoreUIDispatcher
            , ICoreDispatcherSignalDispatcherInitiator<eCoreDispatcherPriority>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="UIDispatcher{TInnerPriority}"/> class.
            /// </summary>
            /// <param name="taskFactory">The Core task factory used to create relayed work.</param>
            /// <param name="taskScheduler">The task scheduler used to schedule relayed tasks.</param>
            /// <param name="tokenFactory">The owner-token factory used for dispatcher tracking.</param>
            /// <param name="dispatcherSignalFactory">The dispatcher-signal factory used for cross-dispatcher notification.</param>
            /// <param name="innerDispatcher">The inner dispatcher that executes the work.</param>
            /// <param name="convertPriority">Converts the public dispatcher priority to the inner dispatcher priority.</param>
            /// <param name="convertBackPriority">Converts the inner dispatcher priority back to the public dispatcher priority.</param>
            internal UIDispatcher(ICoreTaskFactory taskFactory
                                , ICoreTaskSchedulerBase taskScheduler
                                , ICoreOwnerTokenFactory tokenFactory
                                , ICoreDispatcherSignalFactory dispatcherSignalFactory
                                , ICoreDispatcher<TInnerPriority> innerDispatcher
                                , Func<eCoreDispatcherPriority, TInnerPriority> convertPriority
                                , Func<TInnerPriority, eCoreDispatcherPriority> convertBackPriority) : base(taskFactory
                                                                                                          , taskScheduler
                                                                                                          , tokenFactory
                                                                                                          , dispatcherSignalFactory
                                                                                                          , innerDispatcher
                                                                                                          , convertPriority
                                                                                                          , convertBackPriority)
            { }
        }

        /// <summary>
        /// Relays thread dispatcher operations to an inner dispatcher, exposing the five-level priority enum.
        /// </summary>
        /// <typeparam name="TInnerPriority">The priority enum type of the wrapped inner dispatcher.</typeparam>
        internal sealed class ThreadDispatcher<TInnerPriority>
            : CoreDispatcherRelay<TInnerPriority, eCorePriority5>
            , ICoreThreadDispatcher
            , ICoreDispatcherSignalDispatcherInitiator<eCorePriority5>
            , ICoreIncrementGeneration
            , ICoreDispatcher_HighGeneration
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ThreadDispatcher{TInnerPriority}"/> class.
            /// </summary>
            /// <param name="taskFactory">The Core task factory used to create relayed work.</param>
            /// <param name="taskScheduler">The task scheduler used to schedule relayed tasks.</param>
            /// <param name="tokenFactory">The owner-token factory used for dispatcher tracking.</param>
            /// <param name="dispatcherSignalFactory">The dispatcher-signal factory used for cross-dispatcher notification.</param>
            /// <param name="innerDispatcher">The inner dispatcher that executes the work.</param>
            /// <param name="convertPriority">Converts the public dispatcher priority to the inner dispatcher priority.</param>
            /// <param name="convertBackPriority">Converts the inner dispatcher priority back to the public dispatcher priority.</param>
            internal ThreadDispatcher(ICoreTaskFactory taskFactory
                                    , ICoreTaskSchedulerBase taskScheduler
                                    , ICoreOwnerTokenFactory tokenFactory
                                    , ICoreDispatcherSignalFactory dispatcherSignalFactory
                                    , ICoreDispatcher<TInnerPriority> innerDispatcher
                                    , Func<eCorePriority5, TInnerPriority> convertPriority
                                    , Func<TInnerPriority, eCorePriority5> convertBackPriority) : base(taskFactory
                                                                                                     , taskScheduler
                                                                                                     , tokenFactory
                                                                                                     , dispatcherSignalFactory
                                                                                                     , innerDispatcher
                                                                                                     , convertPriority
                                                                                                     , convertBackPriority)
            { }
            /// <summary>
            /// Asks the inner dispatcher to advance to a new generation when it supports generation management.
            /// </summary>
            /// <returns>The resulting generation if the inner dispatcher supports generation management; otherwise <c>0</c>.</returns>
            public int IncrementGeneration()
            {
                // Generation support is optional on the inner dispatcher; when the inner
                // dispatcher lacks ICoreIncrementGeneration the relay returns 0 instead of
                // throwing, so callers must treat 0 as "no generation advanced" rather than as a
                // real generation. The relay keeps no generation of its own, so every value
                // returned here comes from the inner dispatcher.
                return (InnerDispatcher is ICoreIncrementGeneration incrementGeneration) ? incrementGeneration.IncrementGeneration()
                                                                                         : 0;
            }

            /// <summary>
            /// Asks the inner dispatcher to advance to a new generation using a long bubble-up age when supported.
            /// </summary>
            /// <param name="bubbleUpAge">The bubble-up age associated with the new generation.</param>
            /// <returns>The resulting generation if the inner dispatcher supports long-based generation management; otherwise <c>0</c>.</returns>
            public int IncrementGeneration(long bubbleUpAge)
            {
                // This overload checks for the long-based interface separately, so an inner
                // dispatcher that supports only the parameterless form still yields 0 here, and
                // the bubble-up age is then dropped unused. A caller cannot tell this fallback 0
                // from a 0 returned by the inner dispatcher itself.
                return (InnerDispatcher is ICoreDispatcher_HighGeneration incrementGeneration) ? incrementGeneration.IncrementGeneration(bubbleUpAge)
                                                                                               : 0;
            }
        }

        /// <summary>
        /// Relays thread dispatcher operations to an inner dispatcher whose priority enum differs from the thread dispatcher's public enum.
        /// </summary>
        /// <typeparam name="TInnerPriority">The priority enum type of the wrapped inner dispatcher.</typeparam>
        /// <typeparam name="TOuterPriority">The public priority enum type exposed by the thread dispatcher.</typeparam>
        internal sealed class ThreadDispatcher<TInnerPriority, TOuterPriority>
            : CoreDispatcherRelay<TInnerPriority, TOuterPriority>
            , ICoreThreadDispatcher<TOuterPriority>
            , ICoreDispatcherSignalDispatcherInitiator<TOuterPriority>
            , ICoreIncrementGeneration
            , ICoreDispatcher_HighGeneration
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ThreadDispatcher{TInnerPriority, TOuterPriority}"/> class.
            /// </summary>
            /// <param name="taskFactory">The Core task factory used to create relayed work.</param>
            /// <param name="taskScheduler">The task scheduler used to schedule relayed tasks.</param>
            /// <param name="tokenFactory">The owner-token factory used for dispatcher tracking.</param>
            /// <param name="dispatcherSignalFactory">The dispatcher-signal factory used for cross-dispatcher notification.</param>
            /// <param name="innerDispatcher">The inner dispatcher that executes the work.</param>
            /// <param name="convertPriority">Converts the outer dispatcher priority to the inner dispatcher priority.</param>
            /// <param name="convertBackPriority">Converts the inner dispatcher priority back to the outer dispatcher priority.</param>
            internal ThreadDispatcher(ICoreTaskFactory taskFactory
                                    , ICoreTaskSchedulerBase taskScheduler
                                    , ICoreOwnerTokenFactory tokenFactory
                                    , ICoreDispatcherSignalFactory dispatcherSignalFactory
                                    , ICoreDispatcher<TInnerPriority> innerDispatcher
                                    , Func<TOuterPriority, TInnerPriority> convertPriority
                                    , Func<TInnerPriority, TOuterPriority> convertBackPriority) : base(taskFactory
                                                                                                     , taskScheduler
                                                                                                     , tokenFactory
                                                                                                     , dispatcherSignalFactory
                                                                                                     , innerDispatcher
                                                                                                     , convertPriority
                                                                                                     , convertBackPriority)
            { }
            /// <summary>
            /// Asks the inner dispatcher to advance to a new generation when it supports generation management.
            /// </summary>
            /// <returns>The resulting generation if the inner dispatcher supports generation management; otherwise <c>0</c>.</returns>
            public int IncrementGeneration()
            {
                // Same rule as the five-level relay: when the inner dispatcher does not implement
                // ICoreIncrementGeneration the result is 0 and nothing advances, whatever the
                // outer priority type is. The priority converters play no part in generation
                // calls; only the inner dispatcher's own support decides the outcome.
                return (InnerDispatcher is ICoreIncrementGeneration incrementGeneration) ? incrementGeneration.IncrementGeneration()
                                                                                         : 0;
            }

            /// <summary>
            /// Asks the inner dispatcher to advance to a new generation using a long bubble-up age when supported.
            /// </summary>
            /// <param name="bubbleUpAge">The bubble-up age associated with the new generation.</param>
            /// <returns>The resulting generation if the inner dispatcher supports long-based generation management; otherwise <c>0</c>.</returns>
            public int IncrementGeneration(long bubbleUpAge)
            {
                // The long-based interface is tested on its own, independent of the parameterless
                // one, so support for one form says nothing about the other; without support the
                // bubble-up age is ignored and 0 is returned. Because the return type is int while
                // the age is long, any range limit on the returned generation is set by the inner
                // dispatcher, not by this relay.
                return (InnerDispatcher is ICoreDispatcher_HighGeneration incrementGeneration) ? incrementGeneration.IncrementGeneration(bubbleUpAge)
                                                                                               : 0;
            }
        }

    }
}
