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
    internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4> : CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>
    {
        #region Private Fields

        /// <summary>
        /// Static per closed generic type, filled once in the static constructor for these four
        /// parameter types.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Reuses tuple containers across raises instead of allocating one per call.
        /// </summary>
        private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> _tupleInstancePool;

        /// <summary>
        /// Receives the queued tuple when the dispatcher runs it.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> _invocator;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes the type information of the CoreDispatcherSignal class.
        /// </summary>
        static CoreDispatcherSignal()
        {
            (_parameterCount, _parameterTypes, _parameterTypeInfos)
                = GetTypeInformation(new Type[] { typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4) });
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
            CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> signalCache,
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> tupleInstancePool,
            CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> invocator,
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
        /// The tuple is pooled and queued by reference. Handlers run later, so the caller must not
        /// reuse the container.
        /// </summary>
        public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4)
        {
            var parameter = _tupleInstancePool.GetInstance();
            parameter.Item1 = parameter1;
            parameter.Item2 = parameter2;
            parameter.Item3 = parameter3;
            // Every item is filled before queuing. A pooled tuple may still hold values from an
            // earlier use, and those are all overwritten here.
            parameter.Item4 = parameter4;
            BeginInvoke(parameter);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Untyped entry point, for example new object[] { a, b, c, d }. Elements are passed
        /// positionally to SetAll.
        /// </summary>
        protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4> CreateDynamicItem(object[] parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            // The length must be exactly 4. Fewer elements also throw this exception.
            if (parameter.Length != _parameterCount)
                throw new CoreCollectionTooLargeException(nameof(parameter));

            // The pool is touched only after both checks pass.
            var result = _tupleInstancePool.GetInstance();
            result.SetAll(parameter);
            return result;
        }

        protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4> item) => _invocator.Invoke(item);

        #endregion
    }
}
