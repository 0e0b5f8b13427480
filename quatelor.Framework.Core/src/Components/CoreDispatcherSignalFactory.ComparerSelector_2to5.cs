using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Components;

/// <summary>
/// Represents a factory that creates dispatcher signal instances.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory
    : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
    /// <summary>
    /// Represents the base implementation of a comparer selector.
    /// </summary>
    /// <typeparam name="TDispatcherSignal">
    /// The type of the dispatcher signal.
    /// </typeparam>
    /// <typeparam name="TItem">
    /// The type of the objects that gets compared by this <see cref="ComparerSelectorBase{TDispatcherSignal, TItem}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TItem"/> for all
    /// available comparers by default. Equality comparison for specific objects gets compared
    /// against <see cref="object.Equals(object)"/> for those objects. Types that do not use
    /// default comparers must provide an implementation of the comparison operation. Two
    /// values must have the same hash code if they are considered equal. May be an interface
    /// or struct.
    /// </typeparam>
    private abstract class ComparerSelectorBase<TDispatcherSignal,
        [global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(
            global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.Interfaces)] TItem>
        : ComparerSelectorBase<TDispatcherSignal>
        where TItem : notnull
    {
        protected ComparerSelectorBase(CoreDispatcherSignalFactory owner,
            eCoreDispatcherCoalesceMode coalesceMode)
            : base(owner, coalesceMode) { }
    }

    /// <summary>
    /// Represents the base implementation of a comparer selector.
    /// </summary>
    /// <typeparam name="TDispatcherSignal">
    /// The type of the dispatcher signal.
    /// </typeparam>
    /// <typeparam name="TItem">
    /// The type of the objects that gets compared by this <see cref="ComparerSelectorBase{TDispatcherSignal,TItem,TCurrentStep}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TItem"/> for all
    /// available comparers by default. Equality comparison for specific objects gets compared
    /// against <see cref="object.Equals(object)"/> for those objects. Types that do not use
    /// default comparers must provide an implementation of the comparison operation. Two
    /// values must have the same hash code if they are considered equal. May be an interface
    /// or struct.
    /// </typeparam>
    /// <typeparam name="TCurrentStep">
    /// The next step that can be run.
    /// </typeparam>
    private abstract class ComparerSelectorBase<TDispatcherSignal,
        [global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(
            global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.Interfaces)] TItem,
        TCurrentStep>
        : ComparerSelectorBase<TDispatcherSignal, TItem>,
        ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep>
        where TItem : notnull
        where TCurrentStep : ComparerSelectorBase<TDispatcherSignal, TItem, TCurrentStep>
    {
        /// <summary>
        /// Supplied by the owner; turns the resolved cache and coalesce mode into the concrete
        /// signal, so this base class never needs to know the signal's constructor.
        /// </summary>
        private readonly Func<CoreDispatcherSignalCache<TItem>,
            eCoreDispatcherCoalesceMode, TDispatcherSignal> _createDispatcherSignal;

        /// <summary>
        /// Optional callback asked per parameter type; null means it is not in use. Set at most
        /// once.
        /// </summary>
        private Func<Type, object?>? _getCustomEqualityComparerByParameterType;

        /// <summary>
        /// Optional callback asked per parameter position; null means it is not in use. Set at most
        /// once.
        /// </summary>
        private Func<int, object?>? _getCustomEqualityComparerByParameterIndex;

        /// <summary>
        /// One slot per parameter, filled by ParameterRequiresCustomEqualityComparer; these take
        /// priority over both callbacks.
        /// </summary>
        private readonly object?[] _customEqualityComparers;

        protected abstract int ParameterCount { get; }

        protected abstract IReadOnlyList<Type> ParameterTypes { get; }

        /// <summary>
        /// Receives one entry per parameter, each either null or an IEqualityComparer for that
        /// parameter's type, already checked for custom ones; it must treat null as default
        /// equality.
        /// </summary>
        protected abstract IEqualityComparer<TItem> CreateItemEqualityComparer(
            object?[] parameterComparers);

        protected ComparerSelectorBase(CoreDispatcherSignalFactory owner,
            Func<CoreDispatcherSignalCache<TItem>,
            eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
            eCoreDispatcherCoalesceMode coalesceMode)
            : base(owner, coalesceMode)
        {
            _createDispatcherSignal = createDispatcherSignal;
            _getCustomEqualityComparerByParameterType = default;
            _getCustomEqualityComparerByParameterIndex = default;
            // ParameterCount is virtual and read here before any derived constructor runs; this
            // works only because each derived selector answers it from a static field already
            // filled by its static constructor. The slots start null, and null means no explicit
            // comparer for that position.
            _customEqualityComparers = new object[ParameterCount];
        }

        /// <summary>
        /// Each call resolves comparers again, so a callback may return different comparers between
        /// calls and each created signal gets a cache matching that moment's configuration.
        /// </summary>
        protected sealed override TDispatcherSignal Create(eCoreDispatcherCoalesceMode coalesceMode)
        {
            var cache = GetSignalCache();
            return _createDispatcherSignal(cache, coalesceMode);
        }

        /// <summary>
        /// Resolves one comparer per parameter position with a fixed priority: an explicit
        /// per-position comparer first, then the by-type callback, then the by-index callback. A
        /// fresh array is built on every call, so the explicit comparers registered earlier are
        /// never overwritten by callback results.
        /// </summary>
        private CoreDispatcherSignalCache<TItem> GetSignalCache()
        {
            var amountOfCustomComparers = 0;

            var comparers = new object?[ParameterCount];
            for (var i = 0; i < ParameterCount; ++i)
            {
                // An explicit comparer wins outright; the callbacks are not even consulted for
                // that position.
                if ((comparers[i] = _customEqualityComparers[i]) is not null)
                {
                    ++amountOfCustomComparers;
                }
                else if (_getCustomEqualityComparerByParameterType is not null
                    || _getCustomEqualityComparerByParameterIndex is not null)
                {
                    // The expected comparer type is built from the parameter type at run time,
                    // because the callbacks return object and their results must be checked before
                    // being cast later in CreateItemEqualityComparer.
                    var parameterType = ParameterTypes[i];
                    var comparerType = typeof(IEqualityComparer<>)
                        .MakeGenericType(parameterType);

                    // The by-type callback is asked first; a null result means it has no opinion
                    // and falls through to the by-index callback, while a non-null result of the
                    // wrong type throws instead of falling through.
                    if (_getCustomEqualityComparerByParameterType is not null)
                    {
                        var comparer = _getCustomEqualityComparerByParameterType(
                            parameterType);
                        if (comparer is not null)
                        {
                            // Without this check a mismatched comparer would only fail later as an
                            // invalid cast inside CreateItemEqualityComparer, far from the
                            // callback that produced it.
                            if (!comparerType.IsInstanceOfType(comparer))
                            {
                                throw new CoreTypeNotSupportedException(
                                    comparer.GetType(), comparerType);
                            }

                            comparers[i] = comparer;
                            ++amountOfCustomComparers;

                            // Skips the by-index callback so a position never counts twice toward
                            // amountOfCustomComparers.
                            continue;
                        }
                    }

                    // Reached when there is no by-type callback or it returned null for this type.
                    // If this callback also returns null, the position stays null and the default
                    // comparer is used for it.
                    if (_getCustomEqualityComparerByParameterIndex is not null)
                    {
                        var comparer = _getCustomEqualityComparerByParameterIndex(i);
                        if (comparer is not null)
                        {
                            if (!comparerType.IsInstanceOfType(comparer))
                            {
                                throw new CoreTypeNotSupportedException(
                                    comparer.GetType(), comparerType);
                            }

                            comparers[i] = comparer;
                            ++amountOfCustomComparers;
                        }
                    }
                }
            }

            // Only when at least one position got a custom comparer is a private cache built for
            // this signal; otherwise the owner's shared cache for TItem is reused, so signals with
            // default equality share entries. Example: with three parameters and one custom
            // comparer, amountOfCustomComparers is 1 and a new cache is created whose item
            // comparer mixes the custom one with defaults for the other two positions.
            return amountOfCustomComparers > 0
                ? new CoreDispatcherSignalCache<TItem>(
                    Owner._instancePoolFactory, CreateItemEqualityComparer(comparers))
                : Owner.GetSignalCache<TItem>();
        }

        /// <inheritdoc/>
        public TCurrentStep UseCustomEqualityComparer(
            Func<Type, object?> getCustomEqualityComparer)
        {
            // A null callback is rejected here because null in the field means no callback is set.
            if (getCustomEqualityComparer is null)
            {
                throw new ArgumentNullException(nameof(getCustomEqualityComparer));
            }

            // Each kind of callback may be set only once per selector; a second call throws rather
            // than silently replacing the first. Setting one by-type and one by-index callback is
            // allowed and both are then used.
            if (_getCustomEqualityComparerByParameterType is not null)
            {
                throw new CoreInvalidOperationException(this,
                    nameof(UseCustomEqualityComparer));
            }

            _getCustomEqualityComparerByParameterType = getCustomEqualityComparer;
            // The cast relies on the constraint that TCurrentStep is the concrete derived selector
            // itself, so the fluent chain keeps the most specific interface.
            return (TCurrentStep)this;
        }

        /// <inheritdoc/>
        public TCurrentStep UseCustomEqualityComparer(Func<int, object?> getCustomEqualityComparer)
        {
            if (getCustomEqualityComparer is null)
            {
                throw new ArgumentNullException(nameof(getCustomEqualityComparer));
            }

            if (_getCustomEqualityComparerByParameterIndex is not null)
            {
                throw new CoreInvalidOperationException(this,
                    nameof(UseCustomEqualityComparer));
            }

            _getCustomEqualityComparerByParameterIndex = getCustomEqualityComparer;
            return (TCurrentStep)this;
        }

        /// <summary>
        /// Registers an explicit comparer for one position. The index must be in 0 to
        /// ParameterCount - 1; with four parameters, 4 is reported as too high with 3 as the limit.
        /// Registering the same position twice throws.
        /// </summary>
        protected TCurrentStep ParameterRequiresCustomEqualityComparer<TParameter>(
            int parameterIndex, IEqualityComparer<TParameter> customEqualityComparer)
        {
            if (customEqualityComparer is null)
            {
                throw new ArgumentNullException(nameof(customEqualityComparer));
            }

            // Checked before the upper bound so a negative index gets its own too-low report with
            // 0 as the limit.
            if (parameterIndex < 0)
            {
                throw new CoreArgumentValueTooLowException(
                    nameof(parameterIndex), parameterIndex, 0);
            }

            if (parameterIndex >= ParameterCount)
            {
                throw new CoreArgumentValueTooHighException(
                    nameof(parameterIndex), parameterIndex, ParameterCount - 1);
            }

            // A position already holding a comparer is never replaced; the caller must decide on
            // one comparer per position.
            if (_customEqualityComparers[parameterIndex] is not null)
            {
                throw new CoreInvalidOperationException(this,
                    nameof(ParameterRequiresCustomEqualityComparer));
            }

            _customEqualityComparers[parameterIndex] = customEqualityComparer;
            return (TCurrentStep)this;
        }

        /// <summary>
        /// Hides the concrete generic types behind the non-generic selector interface so callers
        /// can work with any arity uniformly; the wrapper shares this selector instance, so
        /// configuration done through it changes this selector.
        /// </summary>
        internal sealed override ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> Wrap()
            => new ComparerSelectorWrapper<TDispatcherSignal, TItem, TCurrentStep>((TCurrentStep)this);
    }

    /// <summary>
    /// Provides wrapper functionality for <see cref="ComparerSelectorBase{TDispatcherSignal,TItem,TCurrentStep}"/>.
    /// </summary>
    /// <typeparam name="TDispatcherSignal">
    /// The type of the dispatcher signal.
    /// </typeparam>
    /// <typeparam name="TItem">
    /// The type of the objects that gets compared by this
    /// <see cref="ComparerSelectorWrapper{TDispatcherSignal,TItem,TCurrentStep}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TItem"/> for all
    /// available comparers by default. Equality comparison for specific objects gets compared
    /// against <see cref="object.Equals(object)"/> for those objects. Types that do not use
    /// default comparers must provide an implementation of the comparison operation. Two
    /// values must have the same hash code if they are considered equal. May be an interface
    /// or struct.
    /// </typeparam>
    /// <typeparam name="TCurrentStep">
    /// The next step that can be run.
    /// </typeparam>
    private sealed class ComparerSelectorWrapper<TDispatcherSignal,
        [global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(
            global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.Interfaces)] TItem,
        TCurrentStep>
        : ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>
        where TItem : notnull
        where TCurrentStep : ComparerSelectorBase<TDispatcherSignal, TItem, TCurrentStep>
    {
        /// <summary>
        /// The wrapper holds no state of its own; every call is forwarded to this selector.
        /// </summary>
        private readonly TCurrentStep _selector;

        /// <summary>
        /// Each fluent call on the wrapper returns a new wrapper around the same selector, since
        /// the selector methods return this.
        /// </summary>
        internal ComparerSelectorWrapper(TCurrentStep selector) => _selector = selector;

        /// <inheritdoc/>
        public ICoreDispatcherSignalBase Create()
            => (ICoreDispatcherSignalBase)_selector.Create()!;

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> UseCustomEqualityComparer(
            Func<Type, object?> getCustomEqualityComparer)
            => new ComparerSelectorWrapper<TDispatcherSignal, TItem, TCurrentStep>(
                _selector.UseCustomEqualityComparer(getCustomEqualityComparer));

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> UseCustomEqualityComparer(
            Func<int, object?> getCustomEqualityComparer)
            => new ComparerSelectorWrapper<TDispatcherSignal, TItem, TCurrentStep>(
                _selector.UseCustomEqualityComparer(getCustomEqualityComparer));
    }

    /// <summary>
    /// Implements easy access methods to create objects of the
    /// <see cref="ICoreDispatcherSignalFactory{TParameter}"/>.
    /// </summary>
    /// <typeparam name="TDispatcherSignal">
    /// The type of the dispatcher signal.
    /// </typeparam>
    /// <typeparam name="TParameter">
    /// The type of the objects that gets compared by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter"/> for all
    /// available comparers by default. Equality comparison for specific objects gets compared
    /// against <see cref="object.Equals(object)"/> for those objects. Types that do not use
    /// default comparers must provide an implementation of the comparison operation. Two
    /// values must have the same hash code if they are considered equal.
    /// </typeparam>
    private sealed class ComparerSelector<TDispatcherSignal,
        [global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(
            global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.Interfaces)] TParameter>
        : ComparerSelectorBase<TDispatcherSignal, TParameter, ComparerSelector<TDispatcherSignal, TParameter>>,
        ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter>
        where TParameter : notnull
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        /// <summary>
        /// Runs once per closed generic type, before any instance exists, so ParameterCount is
        /// ready for the base constructor's array allocation.
        /// </summary>
        static ComparerSelector()
        {
            // Parameter count and types come from the signal type information rather than being
            // assumed from the number of generic arguments.
            var typeInformation = CoreDispatcherSignalBase.GetTypeInformation(
                (typeof(TParameter)));
            _parameterCount = typeInformation.ParameterCount;
            _parameterTypes = typeInformation.ParameterTypes;
        }

        protected override int ParameterCount => _parameterCount;

        protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

        internal ComparerSelector(CoreDispatcherSignalFactory owner,
            Func<CoreDispatcherSignalCache<TParameter>,
            eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
            eCoreDispatcherCoalesceMode coalesceMode)
            : base(owner, createDispatcherSignal, coalesceMode) { }

        /// <summary>
        /// The single-parameter signal compares the parameter itself, so no tuple comparer is
        /// needed; a null slot falls back to the default equality comparer for TParameter.
        /// </summary>
        protected override IEqualityComparer<TParameter> CreateItemEqualityComparer(
            object?[] parameterComparers)
            => (IEqualityComparer<TParameter>?)parameterComparers[0]
                ?? EqualityComparer<TParameter>.Default;

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter> UseCustomEqualityComparer(
            Func<Type, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter> UseCustomEqualityComparer(Func<int, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter> Parameter1RequiresCustomEqualityComparer(
            IEqualityComparer<TParameter> customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);
    }

    /// <summary>
    /// Implements easy access methods to create objects of the
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2}"/>.
    /// </summary>
    /// <typeparam name="TDispatcherSignal">
    /// The type of the dispatcher signal.
    /// </typeparam>
    /// <typeparam name="TParameter1">
    /// The type of the first parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter1"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    /// <typeparam name="TParameter2">
    /// The type of the second parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter2"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    private sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2>
        : ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2>>,
        ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2>
        where TParameter1 : notnull
        where TParameter2 : notnull
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        static ComparerSelector()
        {
            var typeInformation = CoreDispatcherSignalBase.GetTypeInformation(
                typeof(TParameter1), typeof(TParameter2));
            _parameterCount = typeInformation.ParameterCount;
            _parameterTypes = typeInformation.ParameterTypes;
        }

        protected override int ParameterCount => _parameterCount;

        protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

        internal ComparerSelector(CoreDispatcherSignalFactory owner,
            Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>>,
            eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
            eCoreDispatcherCoalesceMode coalesceMode)
            : base(owner, createDispatcherSignal, coalesceMode) { }

        /// <summary>
        /// Builds a tuple comparer where each null position keeps default equality for that
        /// element. The three leading nulls are passed as shown; the per-position comparers follow
        /// in parameter order, index 0 for the first parameter.
        /// </summary>
        protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2>>
            CreateItemEqualityComparer(object?[] parameterComparers)
            => Owner._tupleComparerFactory.CreateEqualityComparer<
                CoreEditableTuple<TParameter1, TParameter2>, TParameter1, TParameter2>(
                    null, null, null,
                    (IEqualityComparer<TParameter1>?)parameterComparers[0],
                    (IEqualityComparer<TParameter2>?)parameterComparers[1]);

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2> UseCustomEqualityComparer(
            Func<Type, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2> UseCustomEqualityComparer(Func<int, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);
    }

    /// <summary>
    /// Implements easy access methods to create objects of the
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3}"/>.
    /// </summary>
    /// <typeparam name="TDispatcherSignal">
    /// The type of the dispatcher signal.
    /// </typeparam>
    /// <typeparam name="TParameter1">
    /// The type of the first parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter1"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    /// <typeparam name="TParameter2">
    /// The type of the second parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter2"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    /// <typeparam name="TParameter3">
    /// The type of the third parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter3"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    private sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3>
        : ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3>>,
        ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3>
        where TParameter1 : notnull
        where TParameter2 : notnull
        where TParameter3 : notnull
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        static ComparerSelector()
        {
            var typeInformation = CoreDispatcherSignalBase.GetTypeInformation(
                typeof(TParameter1), typeof(TParameter2), typeof(TParameter3));
            _parameterCount = typeInformation.ParameterCount;
            _parameterTypes = typeInformation.ParameterTypes;
        }

        protected override int ParameterCount => _parameterCount;

        protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

        internal ComparerSelector(CoreDispatcherSignalFactory owner,
            Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>,
            eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
            eCoreDispatcherCoalesceMode coalesceMode)
            : base(owner, createDispatcherSignal, coalesceMode) { }

        /// <summary>
        /// Same rule as the two-parameter selector: positions are passed in order 0, 1, 2, and a
        /// null entry leaves that element on its default comparison.
        /// </summary>
        protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>
            CreateItemEqualityComparer(object?[] parameterComparers)
            => Owner._tupleComparerFactory.CreateEqualityComparer<
                CoreEditableTuple<TParameter1, TParameter2, TParameter3>, TParameter1, TParameter2, TParameter3>(
                    null, null, null,
                    (IEqualityComparer<TParameter1>?)parameterComparers[0],
                    (IEqualityComparer<TParameter2>?)parameterComparers[1],
                    (IEqualityComparer<TParameter3>?)parameterComparers[2]);

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3> UseCustomEqualityComparer(Func<Type, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3> UseCustomEqualityComparer(Func<int, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);
    }

    /// <summary>
    /// Implements easy access methods to create objects of the
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3,TParameter4}"/>.
    /// </summary>
    /// <typeparam name="TDispatcherSignal">
    /// The type of the dispatcher signal.
    /// </typeparam>
    /// <typeparam name="TParameter1">
    /// The type of the first parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3,TParameter4}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter1"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    /// <typeparam name="TParameter2">
    /// The type of the second parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3,TParameter4}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter2"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    /// <typeparam name="TParameter3">
    /// The type of the third parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3,TParameter4}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter3"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    /// <typeparam name="TParameter4">
    /// The type of the fourth parameter of the objects to compare by this
    /// <see cref="ICoreDispatcherSignalFactory{TParameter1,TParameter2,TParameter3,TParameter4}"/>.
    /// Must implement <see cref="IEquatable{T}"/> for <typeparamref name="TParameter4"/> for
    /// all available comparers by default. Equality comparison for specific objects gets
    /// compared against <see cref="object.Equals(object)"/> for those objects. Types that do
    /// not use default comparers must provide an implementation of the comparison operation.
    /// Two values must have the same hash code if they are considered equal.
    /// </typeparam>
    private sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4>
        : ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4>>,
        ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4>
        where TParameter1 : notnull
        where TParameter2 : notnull
        where TParameter3 : notnull
        where TParameter4 : notnull
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        static ComparerSelector()
        {
            var typeInformation = CoreDispatcherSignalBase.GetTypeInformation(
                typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4));
            _parameterCount = typeInformation.ParameterCount;
            _parameterTypes = typeInformation.ParameterTypes;
        }

        protected override int ParameterCount => _parameterCount;

        protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

        internal ComparerSelector(CoreDispatcherSignalFactory owner,
            Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>,
            eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
            eCoreDispatcherCoalesceMode coalesceMode)
            : base(owner, createDispatcherSignal, coalesceMode) { }

        /// <summary>
        /// Same rule for four positions, passed in order 0 to 3; a null entry leaves that element
        /// on its default comparison.
        /// </summary>
        protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>
            CreateItemEqualityComparer(object?[] parameterComparers)
            => Owner._tupleComparerFactory.CreateEqualityComparer<
                CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>, TParameter1, TParameter2, TParameter3, TParameter4>(
                    null, null, null,
                    (IEqualityComparer<TParameter1>?)parameterComparers[0],
                    (IEqualityComparer<TParameter2>?)parameterComparers[1],
                    (IEqualityComparer<TParameter3>?)parameterComparers[2],
                    (IEqualityComparer<TParameter4>?)parameterComparers[3]);

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4> UseCustomEqualityComparer(Func<Type, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4> UseCustomEqualityComparer(Func<int, object?> getCustomEqualityComparer)
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        /// <inheritdoc/>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4> Parameter1RequiresCustomEqualityComparer(
            IEqualityComparer<TParameter1> customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);
    }
}
