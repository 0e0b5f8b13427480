using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using ICoreLockFactory =quatelor.Framework.Components.ICoreLockFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Provides an <see cref="ICoreDispatcherSignal{TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11}"/> implementation.
    /// </summary>
    [DebuggerStepThrough]
    internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
        TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> : CoreDispatcherSignalBase
            <CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>,
            ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Contains the information about the number of parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            int _parameterCount;

        /// <summary>
        /// Contains the information about the type of each parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            IReadOnlyList<
                Type> _parameterTypes;

        /// <summary>
        /// Contains the information about the type of each parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            IReadOnlyList<
                TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Instance pool for tuple instances.
        /// </summary>
        private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
            _tupleInstancePool;

        /// <summary>
        /// Invocator.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
            _invocator;

        /// <summary>
        /// Initializes an instance of this type.
        /// </summary>
        static CoreDispatcherSignal()
        {
            // A static constructor runs once per closed generic type, so the count and type lists
            // are computed once for each distinct set of eleven type arguments. All instances with
            // the same type arguments share the result.
            var result =

                GetTypeInformation(typeof (TParameter1), typeof (TParameter2), typeof (TParameter3), typeof (TParameter4),
                    typeof (TParameter5), typeof (TParameter6), typeof (TParameter7), typeof (TParameter8), typeof (TParameter9), typeof (TParameter10), typeof (TParameter11));

            // CreateDynamicItem compares incoming arrays against this count, so it must hold the
            // number of type parameters.
            _parameterCount =

                result.Item1;
            // These types are given in parameter order, from TParameter1 to TParameter11, because
            // they are passed in that order.
            _parameterTypes =

                result.Item2;
            // This is the TypeInfo counterpart of the list above, taken from the same call, so
            // both lists describe the same parameters.
            _parameterTypeInfos =

                result.Item3;
        }

        ///<summary>
        ///The number of parameter.
        ///</summary>
        public override int ParameterCount
            => _parameterCount;

        ///<summary>
        ///The type of each parameter.
        ///</summary>
        public override IReadOnlyList<Type> ParameterTypes
            => _parameterTypes;

        ///<summary>
        ///The type of each parameter.
        ///</summary>
        public override IReadOnlyList<TypeInfo> ParameterTypeInfos
            => _parameterTypeInfos;

        /// <summary>
        /// Initializes an instance of this type.
        /// </summary>
        /// <param name="dispatcher">Target dispatcher.</param>
        /// <param name="lockFactory">Lock factory instance.</param>
        /// <param name="signalCache">Signal cache instance.</param>
        /// <param name="tupleInstancePool">An instance pool for storing <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11}"/> instances.</param>
        /// <param name="invocator">An invocator.</param>
        /// <param name="coalesceMode">Defines how invocations are handled within the dispatcher.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dispatcher"/> or <paramref name="signalCache"/> or <paramref name="lockFactory"/> is null.
        /// </exception>
        /// <exception cref="ArgumentValueException">
        /// <paramref name="coalesceMode"/> is not a member of <see cref="eCoreDispatcherCoalesceMode"/>.
        /// </exception>
        internal CoreDispatcherSignal(ICoreEnqueueOne<ICoreTask> dispatcher, ICoreLockFactory lockFactory, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> signalCache, 
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> tupleInstancePool,
            CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> invocator,
            eCoreDispatcherCoalesceMode? coalesceMode)
            : base(dispatcher, lockFactory, signalCache, coalesceMode)
        {
            // Both Invoke and CreateDynamicItem draw tuples from this pool, so it serves typed and
            // untyped calls alike.
            _tupleInstancePool =

                tupleInstancePool;

            // EndInvoke forwards each parameter set to this invocator, so it decides how the
            // values reach the receivers.
            _invocator =

                invocator;
        }

        /// <summary>
        /// Invokes signal receivers asynchronously.
        /// </summary>
        /// <param name="parameter1">Parameter value.</param>
        /// <param name="parameter2">Parameter value.</param>
        /// <param name="parameter3">Parameter value.</param>
        /// <param name="parameter4">Parameter value.</param>
        /// <param name="parameter5">Parameter value.</param>
        /// <param name="parameter6">Parameter value.</param>
        /// <param name="parameter7">Parameter value.</param>
        /// <param name="parameter8">Parameter value.</param>
        /// <param name="parameter9">Parameter value.</param>
        /// <param name="parameter10">Parameter value.</param>
        /// <param name="parameter11">Parameter value.</param>
        public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3,
                TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7,
                    TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11)
        {
            // The pooled tuple may have been used before, so every item from Item1 to Item11 is
            // assigned below, and no earlier values survive into this invocation.
            var tuple =

                _tupleInstancePool.GetInstance();

            tuple.Item1 =

                parameter1;
            tuple.Item2 =

                parameter2;
            tuple.Item3 =

                parameter3;
            tuple.Item4 =

                parameter4;
            tuple.Item5 =

                parameter5;
            tuple.Item6 =

                parameter6;
            tuple.Item7 =

                parameter7;
            tuple.Item8 =

                parameter8;
            tuple.Item9 =

                parameter9;
            tuple.Item10 =

                parameter10;
            tuple.Item11 =

                parameter11;

            // The tuple is handed over only after all eleven items are set, because once it is
            // passed on it may be read by the dispatcher at a later time. This method does not
            // touch the tuple after this call.
            BeginInvoke(tuple);
        }

        /// <summary>
        /// Creates an instance of <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11}"/>.
        /// </summary>
        /// <param name="parameter">Parameter value.</param>
        /// <returns>Returns a value of type <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11}"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameter"/> is null.
        /// </exception>
        /// <exception cref="CoreCollectionTooLargeException">
        /// <paramref name="parameter"/> does not contain as many elements as the signal has parameters.
        /// </exception>
        protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> CreateDynamicItem(object[] parameter)
        {
            // The null test must come first, because the length check that follows dereferences
            // the array.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The length must match exactly, so arrays that are too short are rejected as well as
            // those that are too long, despite the exception's name. For this eleven-parameter
            // signal, arrays of 10 or 12 elements both throw and only 11 passes. The check comes
            // before a tuple is taken from the pool, so a rejected call never draws a pooled
            // instance.
            if (parameter.Length != _parameterCount)
            {
                throw new CoreCollectionTooLargeException(nameof(parameter));
            }

            // The array has been checked at this point, so this is the only place where a tuple is
            // drawn for untyped input.
            var result =

                _tupleInstancePool.GetInstance();

            // All eleven items are overwritten from the array, in order, which also clears values
            // left over from earlier use of the pooled instance.
            result.SetAll(parameter);

            return result;
        }

        /// <summary>
        /// Handles the invocation of single signal parameter set.
        /// </summary>
        /// <param name="item">Tuple.</param>
        protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> item)
        {
            // This runs once for each parameter set that the base class hands back, and the tuple
            // is passed on to the invocator unchanged.
            _invocator.Invoke(item);
        }
    }

    /// <summary>
    /// Provides an <see cref="ICoreDispatcherSignal{TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12}"/> implementation.
    /// </summary>
    [DebuggerStepThrough]
    internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
        TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> : CoreDispatcherSignalBase
            <CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7,
                TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, ICoreDispatcherSignal<TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Contains the information about the number of parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            int _parameterCount;

        /// <summary>
        /// Contains the information about the type of each parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            IReadOnlyList<
                Type> _parameterTypes;

        /// <summary>
        /// Contains the information about the type of each parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            IReadOnlyList<
                TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Instance pool for tuple instances.
        /// </summary>
        private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>
            _tupleInstancePool;

        /// <summary>
        /// Invocator.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>
            _invocator;

        /// <summary>
        /// Initializes an instance of this type.
        /// </summary>
        static CoreDispatcherSignal()
        {
            // This runs once per closed generic type, so every instance with the same twelve type
            // arguments shares one computed count and one pair of type lists.
            var result =

                GetTypeInformation(typeof (TParameter1), typeof (TParameter2), typeof (TParameter3), typeof (TParameter4),
                    typeof (TParameter5), typeof (TParameter6), typeof (TParameter7), typeof (TParameter8), typeof (TParameter9), typeof (TParameter10), typeof (TParameter11), typeof (TParameter12));

            // CreateDynamicItem compares incoming arrays against this count, so it must hold the
            // number of type parameters.
            _parameterCount =

                result.Item1;
            // These types are given in parameter order, from TParameter1 to TParameter12, because
            // they are passed in that order.
            _parameterTypes =

                result.Item2;
            // This is the TypeInfo counterpart of the list above, taken from the same call, so
            // both lists describe the same parameters.
            _parameterTypeInfos =

                result.Item3;
        }

        ///<summary>
        ///The number of parameter.
        ///</summary>
        public override int ParameterCount
            => _parameterCount;

        ///<summary>
        ///The type of each parameter.
        ///</summary>
        public override IReadOnlyList<Type> ParameterTypes
            => _parameterTypes;

        ///<summary>
        ///The type of each parameter.
        ///</summary>
        public override IReadOnlyList<TypeInfo> ParameterTypeInfos
            => _parameterTypeInfos;

        /// <summary>
        /// Initializes an instance of this type.
        /// </summary>
        /// <param name="dispatcher">Target dispatcher.</param>
        /// <param name="lockFactory">Lock factory instance.</param>
        /// <param name="signalCache">Signal cache instance.</param>
        /// <param name="tupleInstancePool">An instance pool for storing <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12}"/> instances.</param>
        /// <param name="invocator">An invocator.</param>
        /// <param name="coalesceMode">Defines how invocations are handled within the dispatcher.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dispatcher"/> or <paramref name="signalCache"/> or <paramref name="lockFactory"/> is null.
        /// </exception>
        /// <exception cref="ArgumentValueException">
        /// <paramref name="coalesceMode"/> is not a member of <see cref="eCoreDispatcherCoalesceMode"/>.
        /// </exception>
        internal CoreDispatcherSignal(ICoreEnqueueOne<ICoreTask> dispatcher, ICoreLockFactory lockFactory, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> signalCache, 
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> tupleInstancePool,
            CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> invocator,
            eCoreDispatcherCoalesceMode? coalesceMode)
            : base(dispatcher, lockFactory, signalCache, coalesceMode)
        {
            // Both Invoke and CreateDynamicItem draw tuples from this pool, so it serves typed and
            // untyped calls alike.
            _tupleInstancePool =

                tupleInstancePool;

            // EndInvoke forwards each parameter set to this invocator, so it decides how the
            // values reach the receivers.
            _invocator =

                invocator;
        }

        /// <summary>
        /// Invokes signal receivers asynchronously.
        /// </summary>
        /// <param name="parameter1">Parameter value.</param>
        /// <param name="parameter2">Parameter value.</param>
        /// <param name="parameter3">Parameter value.</param>
        /// <param name="parameter4">Parameter value.</param>
        /// <param name="parameter5">Parameter value.</param>
        /// <param name="parameter6">Parameter value.</param>
        /// <param name="parameter7">Parameter value.</param>
        /// <param name="parameter8">Parameter value.</param>
        /// <param name="parameter9">Parameter value.</param>
        /// <param name="parameter10">Parameter value.</param>
        /// <param name="parameter11">Parameter value.</param>
        /// <param name="parameter12">Parameter value.</param>
        public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3,
                TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6,
                    TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10,
                        TParameter11 parameter11, TParameter12 parameter12)
        {
            // The pooled tuple may have been used before, so all twelve items are assigned below.
            // Skipping one would hand a value from an earlier use to the receivers.
            var tuple =

                _tupleInstancePool.GetInstance();

            tuple.Item1 =

                parameter1;
            tuple.Item2 =

                parameter2;
            tuple.Item3 =

                parameter3;
            tuple.Item4 =

                parameter4;
            tuple.Item5 =

                parameter5;
            tuple.Item6 =

                parameter6;
            tuple.Item7 =

                parameter7;
            tuple.Item8 =

                parameter8;
            tuple.Item9 =

                parameter9;
            tuple.Item10 =

                parameter10;
            tuple.Item11 =

                parameter11;
            tuple.Item12 =

                parameter12;

            // The tuple is handed over only after all twelve items are set, because it may be read
            // later on the dispatcher. This method does not touch it again after this call.
            BeginInvoke(tuple);
        }

        /// <summary>
        /// Creates an instance of <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12}"/>.
        /// </summary>
        /// <param name="parameter">Parameter value.</param>
        /// <returns>Returns a value of type <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12}"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameter"/> is null.
        /// </exception>
        /// <exception cref="CoreCollectionTooLargeException">
        /// <paramref name="parameter"/> does not contain as many elements as the signal has parameters.
        /// </exception>
        protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> CreateDynamicItem(object[] parameter)
        {
            // The null test must come first, because the length check that follows reads the
            // array's length.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The length must equal the parameter count exactly, so both short and long arrays are
            // rejected. For this twelve-parameter signal, 11 or 13 elements throw and only 12
            // passes. The check runs before the pool is touched, so a failed call takes no
            // instance from it.
            if (parameter.Length != _parameterCount)
            {
                throw new CoreCollectionTooLargeException(nameof(parameter));
            }

            // The array has been checked at this point, so this is the only place where a tuple is
            // drawn for untyped input.
            var result =

                _tupleInstancePool.GetInstance();

            // All twelve items are overwritten from the array, in order, which also clears values
            // left over from earlier use of the pooled instance.
            result.SetAll(parameter);

            return result;
        }

        /// <summary>
        /// Handles the invocation of single signal parameter set.
        /// </summary>
        /// <param name="item">Tuple.</param>
        protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> item)
        {
            // This runs once for each parameter set that the base class hands back, and the tuple
            // is passed on to the invocator unchanged.
            _invocator.Invoke(item);
        }
    }

    /// <summary>
    /// Provides an <see cref="ICoreDispatcherSignal{TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13}"/> implementation.
    /// </summary>
    [DebuggerStepThrough]
    internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
        TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> : CoreDispatcherSignalBase
            <CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
                TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, ICoreDispatcherSignal<TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Contains the information about the number of parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            int _parameterCount;

        /// <summary>
        /// Contains the information about the type of each parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            IReadOnlyList<
                Type> _parameterTypes;

        /// <summary>
        /// Contains the information about the type of each parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly

            IReadOnlyList<
                TypeInfo> _parameterTypeInfos;

        /// <summary>
        /// Instance pool for tuple instances.
        /// </summary>
        private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>
            _tupleInstancePool;

        /// <summary>
        /// Invocator.
        /// </summary>
        private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>
            _invocator;

        /// <summary>
        /// Initializes an instance of this type.
        /// </summary>
        static CoreDispatcherSignal()
        {
            // This runs once per closed generic type, so every instance with the same thirteen
            // type arguments shares one computed count and one pair of type lists.
            var result =

                GetTypeInformation(typeof (TParameter1), typeof (TParameter2), typeof (TParameter3), typeof (TParameter4),
                    typeof (TParameter5), typeof (TParameter6), typeof (TParameter7), typeof (TParameter8), typeof (TParameter9), typeof (TParameter10), typeof (TParameter11), typeof (TParameter12), typeof (TParameter13));

            // CreateDynamicItem compares incoming arrays against this count, so it must hold the
            // number of type parameters.
            _parameterCount =

                result.Item1;
            // These types are given in parameter order, from TParameter1 to TParameter13, because
            // they are passed in that order.
            _parameterTypes =

                result.Item2;
            // This is the TypeInfo counterpart of the list above, taken from the same call, so
            // both lists describe the same parameters.
            _parameterTypeInfos =

                result.Item3;
        }

        ///<summary>
        ///The number of parameter.
        ///</summary>
        public override int ParameterCount
            => _parameterCount;

        ///<summary>
        ///The type of each parameter.
        ///</summary>
        public override IReadOnlyList<Type> ParameterTypes
            => _parameterTypes;

        ///<summary>
        ///The type of each parameter.
        ///</summary>
        public override IReadOnlyList<TypeInfo> ParameterTypeInfos
            => _parameterTypeInfos;

        /// <summary>
        /// Initializes an instance of this type.
        /// </summary>
        /// <param name="dispatcher">Target dispatcher.</param>
        /// <param name="lockFactory">Lock factory instance.</param>
        /// <param name="signalCache">Signal cache instance.</param>
        /// <param name="tupleInstancePool">An instance pool for storing <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12,TParameter13}"/> instances.</param>
        /// <param name="invocator">An invocator.</param>
        /// <param name="coalesceMode">Defines how invocations are handled within the dispatcher.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dispatcher"/> or <paramref name="signalCache"/> or <paramref name="lockFactory"/> is null.
        /// </exception>
        /// <exception cref="ArgumentValueException">
        /// <paramref name="coalesceMode"/> is not a member of <see cref="eCoreDispatcherCoalesceMode"/>.
        /// </exception>
        internal CoreDispatcherSignal(ICoreEnqueueOne<ICoreTask> dispatcher, ICoreLockFactory lockFactory, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> signalCache, 
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> tupleInstancePool,
            CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> invocator,
            eCoreDispatcherCoalesceMode? coalesceMode)
            : base(dispatcher, lockFactory, signalCache, coalesceMode)
        {
            // Both Invoke and CreateDynamicItem draw tuples from this pool, so it serves typed and
            // untyped calls alike.
            _tupleInstancePool =

                tupleInstancePool;

            // EndInvoke forwards each parameter set to this invocator, so it decides how the
            // values reach the receivers.
            _invocator =

                invocator;
        }

        /// <summary>
        /// Invokes signal receivers asynchronously.
        /// </summary>
        /// <param name="parameter1">Parameter value.</param>
        /// <param name="parameter2">Parameter value.</param>
        /// <param name="parameter3">Parameter value.</param>
        /// <param name="parameter4">Parameter value.</param>
        /// <param name="parameter5">Parameter value.</param>
        /// <param name="parameter6">Parameter value.</param>
        /// <param name="parameter7">Parameter value.</param>
        /// <param name="parameter8">Parameter value.</param>
        /// <param name="parameter9">Parameter value.</param>
        /// <param name="parameter10">Parameter value.</param>
        /// <param name="parameter11">Parameter value.</param>
        /// <param name="parameter12">Parameter value.</param>
        /// <param name="parameter13">Parameter value.</param>
        public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3,
                TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6,
                    TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10,
                        TParameter11 parameter11, TParameter12 parameter12, TParameter13 parameter13)
        {
            // The pooled tuple may have been used before, so all thirteen items are assigned
            // below. Leaving any out would carry a value from an earlier use to the receivers.
            var tuple =

                _tupleInstancePool.GetInstance();

            tuple.Item1 =

                parameter1;
            tuple.Item2 =

                parameter2;
            tuple.Item3 =

                parameter3;
            tuple.Item4 =

                parameter4;
            tuple.Item5 =

                parameter5;
            tuple.Item6 =

                parameter6;
            tuple.Item7 =

                parameter7;
            tuple.Item8 =

                parameter8;
            tuple.Item9 =

                parameter9;
            tuple.Item10 =

                parameter10;
            tuple.Item11 =

                parameter11;
            tuple.Item12 =

                parameter12;
            tuple.Item13 =

                parameter13;

            // The tuple is handed over only after all thirteen items are set, because it may be
            // read later on the dispatcher. This method does not touch it again after this call.
            BeginInvoke(tuple);
        }

        /// <summary>
        /// Creates an instance of <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12,TParameter13}"/>.
        /// </summary>
        /// <param name="parameter">Parameter value.</param>
        /// <returns>Returns a value of type <see cref="CoreEditableTuple{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12,TParameter13}"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameter"/> is null.
        /// </exception>
        /// <exception cref="CoreCollectionTooLargeException">
        /// <paramref name="parameter"/> does not contain as many elements as the signal has parameters.
        /// </exception>
        protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> CreateDynamicItem(object[] parameter)
        {
            // The null test must come first, because the length check below reads the array's
            // length.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The element count must equal the parameter count exactly, so too few and too many
            // both throw. For this thirteen-parameter signal, 12 or 14 elements fail and only 13
            // passes. Validation happens before a pooled tuple is drawn, so a failure leaves the
            // pool untouched.
            if (parameter.Length != _parameterCount)
            {
                throw new CoreCollectionTooLargeException(nameof(parameter));
            }

            // The array has been checked at this point, so this is the only place where a tuple is
            // drawn for untyped input.
            var result =

                _tupleInstancePool.GetInstance();

            // All thirteen items are overwritten from the array, in order, which also clears
            // values left over from earlier use of the pooled instance.
            result.SetAll(parameter);

            return result;
        }

        /// <summary>
        /// Handles the invocation of single signal parameter set.
        /// </summary>
        /// <param name="item">Tuple.</param>
        protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> item)
        {
            // This runs once for each parameter set that the base class hands back, and the tuple
            // is passed on to the invocator unchanged.
            _invocator.Invoke(item);
        }
    }
}
