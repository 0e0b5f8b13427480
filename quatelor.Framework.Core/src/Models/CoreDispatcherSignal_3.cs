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
    internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3> : CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>
    {
        #region Private Fields

        /// <summary>
        /// Static per closed generic type, computed once in the static constructor for this set of
        /// three parameter types.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Pooled tuples avoid an allocation each time the signal is raised; instances are reused.
        /// </summary>
        private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> _tupleInstancePool;

        /// <summary>
        /// Called with the tuple once the dispatcher runs the queued item.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> _invocator;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes the type information of the CoreDispatcherSignal class.
        /// </summary>
        static CoreDispatcherSignal()
        {
            (_parameterCount, _parameterTypes, _parameterTypeInfos) = GetTypeInformation(new Type[] { typeof(TParameter1), typeof(TParameter2), typeof(TParameter3) });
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
            CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> signalCache,
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> tupleInstancePool,
            CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> invocator,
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
        /// The pooled tuple is queued by reference and handlers read it later, so it must not be
        /// kept or changed after this call.
        /// </summary>
        public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3)
        {
            var parameter = _tupleInstancePool.GetInstance();
            parameter.Item1 = parameter1;
            parameter.Item2 = parameter2;
            // All three items are written before BeginInvoke, so the queued tuple is complete when
            // it is dispatched.
            parameter.Item3 = parameter3;
            BeginInvoke(parameter);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises the signal from an untyped array such as new object[] { a, b, c }. How SetAll
        /// converts each element is left to the tuple.
        /// </summary>
        protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3> CreateDynamicItem(object[] parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            // The length must equal exactly 3. A shorter or longer array throws the same
            // exception.
            if (parameter.Length != _parameterCount)
                throw new CoreCollectionTooLargeException(nameof(parameter));

            // Taken from the pool only after validation, so a bad array does not take an instance.
            var result = _tupleInstancePool.GetInstance();
            result.SetAll(parameter);
            return result;
        }

        protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3> item) => _invocator.Invoke(item);

        #endregion
    }
}
