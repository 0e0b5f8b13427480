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
    internal sealed class CoreDispatcherSignal<TParameter1, TParameter2> : CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2>>, ICoreDispatcherSignal<TParameter1, TParameter2>
    {
        #region Private Fields

        /// <summary>
        /// Static per closed generic type; set once in the static constructor and shared by every
        /// instance with the same type arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Supplies reusable tuples so that raising a signal does not allocate a new container each
        /// time.
        /// </summary>
        private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>> _tupleInstancePool;

        /// <summary>
        /// Receives the filled tuple when the dispatcher runs the queued item.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2>> _invocator;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes the type information of the CoreDispatcherSignal class.
        /// </summary>
        static CoreDispatcherSignal()
        {
            (_parameterCount, _parameterTypes, _parameterTypeInfos) = GetTypeInformation(new Type[] { typeof(TParameter1), typeof(TParameter2) });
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
            CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>> signalCache,
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>> tupleInstancePool,
            CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2>> invocator,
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
        /// The tuple comes from the pool and is queued by reference. Callers must not hold on to
        /// it, because the pool can hand it out again.
        /// </summary>
        public void Invoke(TParameter1 parameter1, TParameter2 parameter2)
        {
            var parameter = _tupleInstancePool.GetInstance();
            parameter.Item1 = parameter1;
            parameter.Item2 = parameter2;
            // Both items are set before queuing so the dispatcher never sees a half-filled tuple.
            BeginInvoke(parameter);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds the queued item from an untyped array, for example new object[] { a, b } for two
        /// parameters.
        /// </summary>
        protected override CoreEditableTuple<TParameter1, TParameter2> CreateDynamicItem(object[] parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            // The length must equal exactly 2. A shorter array also throws this exception, despite
            // its name.
            if (parameter.Length != _parameterCount)
                throw new CoreCollectionTooLargeException(nameof(parameter));

            // The tuple is taken only after both checks pass, so a rejected array takes nothing
            // from the pool.
            var result = _tupleInstancePool.GetInstance();
            result.SetAll(parameter);
            return result;
        }

        protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2> item) => _invocator.Invoke(item);

        #endregion
    }
}
