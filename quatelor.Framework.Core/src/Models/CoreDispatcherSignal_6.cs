using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using System.Diagnostics;
using System.Reflection;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// A type safe event.
    /// </summary>
    /// <typeparam name="TParameter1">Type of the first parameter of the event.</typeparam>
    /// <typeparam name="TParameter2">Type of the second parameter of the event.</typeparam>
    /// <typeparam name="TParameter3">Type of the third parameter of the event.</typeparam>
    /// <typeparam name="TParameter4">Type of the fourth parameter of the event.</typeparam>
    /// <typeparam name="TParameter5">Type of the fifth parameter of the event.</typeparam>
    /// <typeparam name="TParameter6">Type of the sixth parameter of the event.</typeparam>
    internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> : CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>
    {
        #region Private Fields

        /// <summary>
        /// Static per closed generic type; six-type information is computed once in the static
        /// constructor and shared by all instances.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Reusable tuple containers, so raising the signal does not allocate one per call.
        /// </summary>
        private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> _tupleInstancePool;
        /// <summary>
        /// Receives the tuple once the dispatcher runs the queued item.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> _invocator;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes the type information of the CoreDispatcherSignal class.
        /// </summary>
        static CoreDispatcherSignal()
        {
            (_parameterCount, _parameterTypes, _parameterTypeInfos)
                = GetTypeInformation(new Type[] { typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6) });
        }

        /// <summary>
        /// Initializes a new instance of the CoreDispatcherSignal class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher instance where this event is invoked.</param>
        /// <param name="lockFactory">The lockFactory instance used to create thread synchronisation locks.</param>
        /// <param name="signalCache">The signal cache instance.</param>
        /// <param name="tupleInstancePool">The factory instance used to create parameter tuples.</param>
        /// <param name="invocator">The invocator instance used to invoke the handlers registered on this event.</param>
        /// <param name="coalesceMode">Defines the method used when coalescing events triggered during slow task execution. Leave null for 'None'.</param>
        internal CoreDispatcherSignal(
            ICoreEnqueueOne<ICoreTask> dispatcher,
            ICoreLockFactory lockFactory,
            CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> signalCache,
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> tupleInstancePool,
            CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> invocator,
            eCoreDispatcherCoalesceMode? coalesceMode
            ) : base(dispatcher, lockFactory, signalCache, coalesceMode)
        {
            _tupleInstancePool = tupleInstancePool;
            _invocator = invocator;
        }

        #endregion

        #region Public Properties

        public override int ParameterCount => _parameterCount;

        public override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

        public override IReadOnlyList<TypeInfo> ParameterTypeInfos => _parameterTypeInfos;

        #endregion

        #region Public Methods

        /// <summary>
        /// The pooled tuple is queued by reference. Handlers read it later, so callers must not
        /// keep or reuse it.
        /// </summary>
        public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6)
        {
            var parameter = _tupleInstancePool.GetInstance();
            parameter.Item1 = parameter1;
            parameter.Item2 = parameter2;
            parameter.Item3 = parameter3;
            parameter.Item4 = parameter4;
            parameter.Item5 = parameter5;
            parameter.Item6 = parameter6;
            // All six items are set before queuing, so the dispatched tuple is complete and holds
            // no stale values from an earlier use of the pooled instance.
            BeginInvoke(parameter);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Untyped entry point, for example new object[] { a, b, c, d, e, f }, with elements taken
        /// positionally by SetAll.
        /// </summary>
        protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> CreateDynamicItem(object[] parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            // The length must equal exactly 6. Fewer elements throw the same exception, despite
            // its name.
            if (parameter.Length != _parameterCount)
                throw new CoreCollectionTooLargeException(nameof(parameter));

            // The instance is taken from the pool only after validation, so a rejected array does
            // not take a tuple.
            var result = _tupleInstancePool.GetInstance();
            result.SetAll(parameter);
            return result;
        }

        /// <summary>
        /// Runs later on the dispatcher, never inside Invoke.
        /// </summary>
        protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> item) => _invocator.Invoke(item);

        #endregion
    }
}
