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
    /// <typeparam name="TParameter">Type of the parameter of the event.</typeparam>
    internal sealed class CoreDispatcherSignal<TParameter> : CoreDispatcherSignalBase<TParameter>, ICoreDispatcherSignal<TParameter>
    {
        #region Private Fields

        /// <summary>
        /// Static fields are per closed generic type, so each TParameter combination computes its
        /// own type information once, in the static constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Receives the item when the dispatcher runs it, so handlers run after Invoke has
        /// returned.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<TParameter> _invocator;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes the type information of the CoreDispatcherSignal class.
        /// </summary>
        static CoreDispatcherSignal()
        {
            (_parameterCount, _parameterTypes, _parameterTypeInfos) = GetTypeInformation(new Type[] { typeof(TParameter) });
        }

        /// <summary>
        /// Initializes a new instance of the CoreDispatcherSignal class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher instance where this event is invoked.</param>
        /// <param name="lockFactory">The lockFactory instance used to create thread synchronisation locks.</param>
        /// <param name="signalCache">The signal cache instance.</param>
        /// <param name="invocator">The invocator instance used to invoke the handlers registered on this event.</param>
        /// <param name="coalesceMode">Defines the method used when coalescing events triggered during slow task execution. Leave null for 'None'.</param>
        internal CoreDispatcherSignal(
            ICoreEnqueueOne<ICoreTask> dispatcher,
            ICoreLockFactory lockFactory,
            CoreDispatcherSignalCache<TParameter> signalCache,
            CoreDispatcherSignalInvocatorBase<TParameter> invocator,
            eCoreDispatcherCoalesceMode? coalesceMode
            ) : base(dispatcher, lockFactory, signalCache, coalesceMode)
        {
            // The invocator is stored as given; no null check is done here.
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
        /// With one parameter the value itself is the queued item, so no pooled container is taken.
        /// </summary>
        public void Invoke(TParameter parameter) => BeginInvoke(parameter);

        #endregion

        #region Protected Methods

        /// <summary>
        /// Used when the signal is raised from an untyped argument array. The cast below throws
        /// InvalidCastException if the element does not match TParameter.
        /// </summary>
        protected override TParameter CreateDynamicItem(object[] parameter)
        {
            // A null array or any length other than 1 is rejected with the same exception, even
            // when the array is too short or empty.
            if (parameter == null || parameter.Length != 1)
                throw new CoreCollectionTooLargeException(nameof(parameter));

            return (TParameter)parameter[0];
        }

        /// <summary>
        /// Runs later through the dispatcher, never inside Invoke itself.
        /// </summary>
        protected override void EndInvoke(TParameter item) => _invocator.Invoke(item);

        #endregion
    }
}
