/*
 * Builds observers, key splitters, mergers, sorters and splitters over item types that are given
 * either as generic arguments or only as Type values at run time. Type-based calls go through
 * private non-generic interfaces to small nested generic factories. Each nested factory is built
 * once per type combination by reflection, cached in a concurrent dictionary, and calls back into
 * this class's typed private methods, where the real objects are constructed. Node pools and
 * branch-set pools are also created on first request and cached per type key, so every object this
 * instance makes for the same types shares one pool.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using quatelor.Framework;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// All mutable state lives in the concurrent dictionaries below. This class only fills them
    /// through GetOrAdd and never removes or clears entries, so a cached factory or pool lives as
    /// long as this instance.
    /// </summary>
    public sealed class CoreCollectionObserverFactory : ICoreCollectionObserverFactory
    {
        #region Properties private
        /// <summary>
        /// The constructor rejects null for each of these services, so none is ever null
        /// afterwards. They are passed unchanged into every object created here.
        /// </summary>
        private readonly ICoreOwnerTokenFactory _tokenFactory;
        private readonly ICoreEventFactory _eventFactory;
        private readonly ICoreCollectionHelper _collectionHelper;
        private readonly ICoreCollectionFactory _collectionFactory;
        private readonly ICoreInstancePoolFactory _instancePoolFactory;
        /// <summary>
        /// Used only to run the caller-supplied constructor delegates in the sorter overloads,
        /// which turn it into a sort specification.
        /// </summary>
        private readonly ICoreCollectionSortSpecifictaionFactory _sortSpecifictaionFactory;

        /// <summary>
        /// The reflection helper is handed only to sorters. The expression helper is used to read
        /// member names from key selectors and is also handed to splitters.
        /// </summary>
        private readonly ICoreReflectionHelper _reflectionHelper;
        private readonly ICoreExpressionHelper _expressionHelper;

        /// <summary>
        /// Holds one nested observer factory per item type. The value stored under key T is always
        /// a CollectionObserverFactory&lt;T&gt;, and the downcast in the generic getter relies on
        /// that.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ICollectionObserverFactory>
            _collectionObserverFactoryByTypeOfItem;

        /// <summary>
        /// Holds one nested merger factory per item type, filled by GetCollectionMergerFactory for
        /// the Type-based merger overload.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ICollectionMergerFactory>
            _collectionMergerFactoryByTypeOfItem;

        /// <summary>
        /// Holds sorter factories for single-type sorters. Class/interface pairs are cached
        /// separately below, because a pair such as (T, T) maps to a different nested class and
        /// produces a different sorter type than T alone.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ICollectionSorterFactory>
            _collectionSorterFactoryByTypeOfItem;

        /// <summary>
        /// Keyed by the (class, interface) pair, with one two-parameter sorter factory per pair.
        /// </summary>
        private readonly ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface), ICollectionSorterFactory>
            _collectionSorterFactoryByTypeKey;

        /// <summary>
        /// The key here is the item type only. A single-type sorter over T and a class/interface
        /// sorter whose class is T therefore draw nodes from the same pool.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ICoreInstancePool>
            _collectionSorterNodeInstancePoolByTypeOfItem;

        /// <summary>
        /// Holds one key splitter factory per (class, interface, key) triple, used only by the
        /// Type-based key splitter overloads.
        /// </summary>
        private readonly ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface, Type TypeOfKey), ICollectionKeySplitterFactory>
            _collectionKeySplitterFactoryByTypeKey;

        /// <summary>
        /// The key is (item, key type) without the interface type, so key splitters that differ
        /// only in interface type share node pools.
        /// </summary>
        private readonly ConcurrentDictionary<(Type TypeOfItem, Type TypeOfKey), ICoreInstancePool>
            _collectionKeySplitterNodeInstancePoolByTypeKey;

        /// <summary>
        /// Holds one splitter factory per (class, interface, priority) triple, used only by the
        /// Type-based splitter overloads.
        /// </summary>
        private readonly ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface, Type TypeOfPriority), ICollectionSplitterFactory>
            _collectionSplitterFactoryByTypeKey;

        /// <summary>
        /// A single provider shared by every splitter this instance creates. It caches branch
        /// factories by key type for all of them.
        /// </summary>
        private readonly CollectionSplitterBranchFactoryProvider _collectionSplitterBranchFactoryProvider;

        /// <summary>
        /// The key is the class type alone, so splitters over the same class share this node pool
        /// whatever their interface or priority types are.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ICoreInstancePool>
            _collectionSplitterNodeInstancePoolByTypeOfItem;

        /// <summary>
        /// Holds pools of hash sets of branch objects, keyed by (class, interface). Both the key
        /// splitters and the priority splitters draw from these pools, so they share a pool when
        /// their types match.
        /// </summary>
        private readonly ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface), ICoreInstancePool>
            _collectionSplitterBranchItemsSetPoolByTypeKey;
        #endregion
        #region Constructors

        public CoreCollectionObserverFactory(
            ICoreOwnerTokenFactory tokenFactory,
            ICoreEventFactory eventFactory,
            ICoreCollectionHelper collectionHelper,
            ICoreCollectionFactory collectionFactory,
            ICoreInstancePoolFactory instancePoolFactory,
            ICoreCollectionSortSpecifictaionFactory sortSpecifictaionFactory,
            ICoreReflectionHelper reflectionHelper,
            ICoreExpressionHelper expressionHelper)
        {
            // The checks run in parameter order, so when several arguments are null the exception
            // names the first of them.
            if (tokenFactory is null)
                throw new ArgumentNullException(nameof(tokenFactory));

            if (eventFactory is null)
                throw new ArgumentNullException(nameof(eventFactory));

            if (collectionHelper is null)
                throw new ArgumentNullException(nameof(collectionHelper));

            if (collectionFactory is null)
                throw new ArgumentNullException(nameof(collectionFactory));

            if (instancePoolFactory is null)
                throw new ArgumentNullException(nameof(instancePoolFactory));

            if (sortSpecifictaionFactory is null)
                throw new ArgumentNullException(nameof(sortSpecifictaionFactory));

            if (reflectionHelper is null)
                throw new ArgumentNullException(nameof(reflectionHelper));

            if (expressionHelper is null)
                throw new ArgumentNullException(nameof(expressionHelper));

            this._tokenFactory = tokenFactory;
            this._eventFactory = eventFactory;
            this._collectionHelper = collectionHelper;
            this._collectionFactory = collectionFactory;
            this._instancePoolFactory = instancePoolFactory;
            this._sortSpecifictaionFactory = sortSpecifictaionFactory;
            this._reflectionHelper = reflectionHelper;
            this._expressionHelper = expressionHelper;

            // Every cache starts empty and is filled only on the first request for a given type or
            // type combination.
            this._collectionObserverFactoryByTypeOfItem = new ConcurrentDictionary<Type, ICollectionObserverFactory>();
            this._collectionMergerFactoryByTypeOfItem = new ConcurrentDictionary<Type, ICollectionMergerFactory>();
            this._collectionSorterFactoryByTypeOfItem = new ConcurrentDictionary<Type, ICollectionSorterFactory>();
            this._collectionSorterFactoryByTypeKey = new ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface), ICollectionSorterFactory>();
            this._collectionSorterNodeInstancePoolByTypeOfItem = new ConcurrentDictionary<Type, ICoreInstancePool>();
            this._collectionKeySplitterFactoryByTypeKey = new ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface, Type TypeOfKey), ICollectionKeySplitterFactory>();
            this._collectionKeySplitterNodeInstancePoolByTypeKey = new ConcurrentDictionary<(Type TypeOfItem, Type TypeOfKey), ICoreInstancePool>();
            this._collectionSplitterFactoryByTypeKey = new ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface, Type TypeOfPriority), ICollectionSplitterFactory>();
            this._collectionSplitterBranchFactoryProvider = new CollectionSplitterBranchFactoryProvider();
            this._collectionSplitterNodeInstancePoolByTypeOfItem = new ConcurrentDictionary<Type, ICoreInstancePool>();
            this._collectionSplitterBranchItemsSetPoolByTypeKey = new ConcurrentDictionary<(Type TypeOfClass, Type TypeOfInterface), ICoreInstancePool>();
        }
        #endregion
        #region Methods private

        #region CreateCollectionObserver

        /// <summary>
        /// The downcast cannot fail for a cached entry, because CreateCollectionObserverFactory
        /// only ever stores CollectionObserverFactory&lt;TItem&gt; under typeof(TItem).
        /// </summary>
        private CollectionObserverFactory<TItem> GetCollectionObserverFactory<TItem>()
        {
            return (CollectionObserverFactory<TItem>)GetCollectionObserverFactory(typeof(TItem));
        }

        private ICollectionObserverFactory GetCollectionObserverFactory(Type typeOfItem)
        {
            // Under contention GetOrAdd may run the creation delegate more than once, but only one
            // result is stored and returned to every caller. An extra factory that is discarded
            // costs little, because its node pool is built lazily and is never created.
            return _collectionObserverFactoryByTypeOfItem.GetOrAdd(typeOfItem, CreateCollectionObserverFactory);
        }

        private ICollectionObserverFactory CreateCollectionObserverFactory(Type typeOfItem)
        {
            // Closes the generic nested class over the item type, for example
            // CollectionObserverFactory<int> for typeof(int). It is instantiated through the
            // CreateInstance helper with this object as the argument, which matches the nested
            // class's single owner constructor.
            return (ICollectionObserverFactory)typeof(CollectionObserverFactory<>)
                .MakeGenericType(typeOfItem)
                .CreateInstance(this);
        }

        #endregion
        #region CreateCollectionKeySplitter

        private ICollectionKeySplitterFactory GetCollectionKeySplitterFactory(Type typeOfClass, Type typeOfInterface, Type typeOfKey)
        {
            // The full triple is the key, so two requests with the same class, interface and key
            // types receive the same cached factory.
            return _collectionKeySplitterFactoryByTypeKey.GetOrAdd(
                (typeOfClass, typeOfInterface, typeOfKey),
                CreateCollectionKeySplitterFactory);
        }

        private ICollectionKeySplitterFactory CreateCollectionKeySplitterFactory(
            (Type TypeOfClass, Type TypeOfInterface, Type TypeOfKey) typeKey)
        {
            // MakeGenericType throws ArgumentException when TClass does not satisfy the TClass :
            // TInterface constraint. The public Type-based overloads check assignability first, so
            // callers get CoreInvalidCastException instead.
            return (ICollectionKeySplitterFactory)typeof(CollectionKeySplitterFactory<,,>)
                .MakeGenericType(typeKey.TypeOfClass, typeKey.TypeOfInterface, typeKey.TypeOfKey)
                .CreateInstance(this);
        }

        /// <summary>
        /// This bridge serves the Type-based public overloads. The cached typed factory casts the
        /// object arguments and then calls the generic CreateCollectionSplitter&lt;TClass,
        /// TInterface, TKey&gt; below.
        /// </summary>
        private ICoreCollectionKeySplitter CreateCollectionSplitter(
            Type typeOfClass,
            Type typeOfInterface,
            Type typeOfKey, 
            LambdaExpression keySelector,
            object? itemEqualityComparer,
            object? keyEqualityComparer,
            bool useWeakEvents)
        {
            return GetCollectionKeySplitterFactory(typeOfClass, typeOfInterface, typeOfKey)
                .CreateCollectionSplitter(keySelector, itemEqualityComparer, keyEqualityComparer, useWeakEvents);
        }

        /// <summary>
        /// The downcast assumes the pool built for the node type also implements the typed pool
        /// interface. If it does not, the cast throws InvalidCastException.
        /// </summary>
        private ICoreInstancePool<CoreCollectionKeySplitterNode<TItem, TKey>> GetCollectionSplitterNodeInstancePool<TItem, TKey>()
        {
            return (ICoreInstancePool<CoreCollectionKeySplitterNode<TItem, TKey>>)
                _collectionKeySplitterNodeInstancePoolByTypeKey.GetOrAdd(
                    (typeof(TItem), typeof(TKey)), CreateCollectionSplitterNodeInstancePool);
        }

        private ICoreInstancePool CreateCollectionSplitterNodeInstancePool((Type TypeOfItem, Type TypeOfKey) typeKey)
        {
            var nodeType = typeof(CoreCollectionKeySplitterNode<,>)
                .MakeGenericType(typeKey.TypeOfItem, typeKey.TypeOfKey);

            // The pool is thread-safe and, unlike the observer node pool, is created without a
            // cleanup delegate.
            return _instancePoolFactory.CreateInstancePool(nodeType, isThreadSafe: true);
        }

        /// <summary>
        /// Collects the property names the key selector reads, compiles the selector, replaces
        /// missing comparers with defaults, fetches the shared node pool, and then picks the
        /// splitter class depending on whether the class and interface types are the same.
        /// </summary>
        private ICoreCollectionKeySplitter CreateCollectionSplitter<TClass, TInterface, TKey>(
            Expression<Func<TClass, TKey>> keySelector,
            IEqualityComparer<TClass>? itemEqualityComparer,
            IEqualityComparer<TKey>? keyEqualityComparer,
            bool useWeakEvents)
            where TClass : TInterface
        {
            //- Collect member infos by key selector

            var memberNameSet = _expressionHelper
                .GetMemberInfos(keySelector)
                .OfType<PropertyInfo>()
                .Select(x => x.Name)
                .ToHashSet();

            // The selector is compiled anew on every call. The compiled delegate is not cached
            // between splitters.
            var keyBuilder = keySelector.Compile();
            //-

            //- Create comparers if necessary

            if (itemEqualityComparer is null)
            {
                itemEqualityComparer = EqualityComparer<TClass>.Default;
            }

            if (keyEqualityComparer is null)
            {
                keyEqualityComparer = EqualityComparer<TKey>.Default;
            }
            //-

            //- Get node pool

            var nodePool = GetCollectionSplitterNodeInstancePool<TClass, TKey>();
            //-

            //- Create splitter

            if (typeof(TClass) == typeof(TInterface))
            {
                // Reached when class and interface are the same type, which is always the case
                // from the generic single-type public overload because it passes TItem twice. The
                // two-parameter splitter is built with the branch-set pool keyed (TClass, TClass).
                var branchSetPool = GetCollectionSplitterBranchSetPool<TClass, TClass>();

                return new CoreCollectionKeySplitter<TClass, TKey>(
                    _eventFactory, _tokenFactory,
                    this,
                    _collectionFactory,
                    itemEqualityComparer,
                    keyEqualityComparer,
                    useWeakEvents,
                    nodePool, branchSetPool, keyBuilder,
                    memberNameSet!);
            }

            // Otherwise the three-parameter splitter is used. For TClass string and TInterface
            // IComparable, the branch-set pool key would be (string, IComparable).
            var interfaceBranchSetPool = GetCollectionSplitterBranchSetPool<TClass, TInterface>();

            return new CoreCollectionKeySplitter<TClass, TInterface, TKey>(
                _eventFactory, _tokenFactory,
                this,
                _collectionFactory,
                itemEqualityComparer,
                keyEqualityComparer,
                useWeakEvents,
                nodePool, interfaceBranchSetPool, keyBuilder,
                memberNameSet);
            //-
        }
        #endregion
        #region CreateCollectionMerger

        private ICollectionMergerFactory GetCollectionMergerFactory(Type typeOfItem)
        {
            // Same caching pattern as for observer factories: one merger factory per item type,
            // and any duplicate created during a race is discarded.
            return _collectionMergerFactoryByTypeOfItem.GetOrAdd(typeOfItem, CreateCollectionMergerFactory);
        }

        private ICollectionMergerFactory CreateCollectionMergerFactory(Type typeOfItem)
        {
            // For typeof(int) this builds CollectionMergerFactory<int>, with this object as its
            // owner.
            return (ICollectionMergerFactory)typeof(CollectionMergerFactory<>)
                .MakeGenericType(typeOfItem)
                .CreateInstance(this);
        }

        /// <summary>
        /// No comparer default is applied here, so a null comparer reaches the merger as null. The
        /// level range has already been checked by both public overloads before they get here.
        /// </summary>
        private ICoreCollectionMerger<TItem> CreateCollectionMerger<TItem>(
            IEqualityComparer<TItem>? equalityComparer,
            bool useWeakEvents,
            int minMergeLevel,
            int maxMergeLevel,
            Func<int, Type, bool>? filter)
        {
            return new CoreCollectionMerger<TItem>(
                _tokenFactory, 
                _eventFactory,
                _collectionFactory,
                this,
                equalityComparer,
                useWeakEvents,
                minMergeLevel,
                maxMergeLevel, 
                filter);
        }

        #endregion
        #region CreateCollectionSorter

        /// <summary>
        /// The DynamicallyAccessedMembers annotations tell the trimmer to keep the public and
        /// non-public properties of the type. Repeating them along the call chain lets that
        /// requirement flow from the public overloads down to the generic type argument.
        /// </summary>
        private ICollectionSorterFactory GetCollectionSorterFactory(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfItem)
        {
            return _collectionSorterFactoryByTypeOfItem.GetOrAdd(typeOfItem, CreateCollectionSorterFactory);
        }

        private ICollectionSorterFactory GetCollectionSorterFactory(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfClass, 
            Type typeOfInterface)
        {
            // The tuple key keeps pair factories apart from single-type ones. For example,
            // (string, IComparable) and (string, object) get separate factories.
            return _collectionSorterFactoryByTypeKey.GetOrAdd((typeOfClass, typeOfInterface), CreateCollectionSorterFactory);
        }

        private ICollectionSorterFactory CreateCollectionSorterFactory(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfItem)
        {
            // For typeof(int) this builds CollectionSorterFactory<int>, with this object as its
            // owner.
            return (ICollectionSorterFactory)typeof(CollectionSorterFactory<>)
                .MakeGenericType(typeOfItem)
                .CreateInstance(this);
        }

        private ICollectionSorterFactory CreateCollectionSorterFactory((Type TypeOfClass, Type TypeOfInterface) key)
        {
            // Builds the two-parameter nested sorter factory. MakeGenericType enforces the TClass
            // : TInterface constraint, and the callers have already checked it.
            return (ICollectionSorterFactory)typeof(CollectionSorterFactory<,>)
                .MakeGenericType(key.TypeOfClass, key.TypeOfInterface)
                .CreateInstance(this);
        }

        private ICoreInstancePool<CoreCollectionSorterNode<TItem>> GetSorterNodeInstancePool<TItem>()
        {
            // The downcast relies on the pool created for CoreCollectionSorterNode<TItem>
            // implementing the matching typed pool interface.
            return (ICoreInstancePool<CoreCollectionSorterNode<TItem>>)
                _collectionSorterNodeInstancePoolByTypeOfItem.GetOrAdd(typeof(TItem), CreateSorterNodeInstancePool);
        }

        private ICoreInstancePool CreateSorterNodeInstancePool(Type typeOfItem)
        {
            var nodeType = typeof(CoreCollectionSorterNode<>).MakeGenericType(typeOfItem);
            // The pool is thread-safe and has no cleanup delegate.
            return _instancePoolFactory.CreateInstancePool(nodeType, isThreadSafe: true);
        }

        private ICoreCollectionSorter<TItem> CreateCollectionSorter<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem>(
            ICoreCollectionSortSpecifictaion<TItem> sortSpecifictaion,
            IEqualityComparer<TItem>? equalityComparer,
            bool useWeakEvents)
        {
            // The node pool is keyed by TItem alone and shared by every sorter over TItem that
            // this instance creates.
            var nodePool = GetSorterNodeInstancePool<TItem>();

            return new CoreCollectionSorter<TItem>(
                this._tokenFactory,
                this._eventFactory,
                this,
                this._collectionHelper,
                this._collectionFactory,
                this._reflectionHelper,
                sortSpecifictaion,
                equalityComparer,
                useWeakEvents,
                nodePool);
        }

        /// <summary>
        /// The sort specification and comparer are typed on TClass, not on TInterface. The node
        /// pool is keyed by TClass, so this sorter shares nodes with single-type sorters over
        /// TClass.
        /// </summary>
        private ICoreCollectionSorter<TClass, TInterface> CreateCollectionSorter<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass, TInterface>(
            ICoreCollectionSortSpecifictaion<TClass> sortSpecifictaion,
            IEqualityComparer<TClass>? equalityComparer,
            bool useWeakEvents)
            where TClass : TInterface
        {
            var nodePool = GetSorterNodeInstancePool<TClass>();

            return new CoreCollectionSorter<TClass, TInterface>(
                this._tokenFactory, 
                this._eventFactory,
                this,
                this._collectionHelper,
                this._collectionFactory,
                this._reflectionHelper,
                sortSpecifictaion,
                equalityComparer,
                useWeakEvents,
                nodePool);
        }

        #endregion
        #region CreateCollectionSplitter

        private ICollectionSplitterFactory GetCollectionSplitterFactory(Type typeOfClass, Type typeOfInterface, Type typeOfPriority)
        {
            // The triple key means that a change of priority type alone yields a separate factory.
            return _collectionSplitterFactoryByTypeKey.GetOrAdd(
                (typeOfClass, typeOfInterface, typeOfPriority), 
                CreateCollectionSplitterFactory);
        }

        private ICollectionSplitterFactory CreateCollectionSplitterFactory((Type TypeOfClass, Type TypeOfInterface, Type TypeOfPriority) typeKey)
        {
            // Closes the three-parameter nested splitter factory. As with the key splitter,
            // MakeGenericType enforces the class/interface constraint.
            return (ICollectionSplitterFactory)typeof(CollectionSplitterFactory<,,>)
                .MakeGenericType(typeKey.TypeOfClass, typeKey.TypeOfInterface, typeKey.TypeOfPriority)
                .CreateInstance(this);
        }

        private ICoreInstancePool<CoreCollectionSplitterNode<TItem>> GetCollectionSplitterNodeInstancePool<TItem>()
        {
            // The downcast relies on the pool built for CoreCollectionSplitterNode<TItem>
            // implementing the typed pool interface.
            return (ICoreInstancePool<CoreCollectionSplitterNode<TItem>>)
                _collectionSplitterNodeInstancePoolByTypeOfItem.GetOrAdd(
                    typeof(TItem), CreateCollectionSplitterNodeInstancePool);
        }

        private ICoreInstancePool CreateCollectionSplitterNodeInstancePool(Type typeOfItem)
        {
            var nodeType = typeof(CoreCollectionSplitterNode<>).MakeGenericType(typeOfItem);
            // The pool is thread-safe and has no cleanup delegate.
            return _instancePoolFactory.CreateInstancePool(nodeType, isThreadSafe: true);
        }

        /// <summary>
        /// This bridge serves the Type-based splitter overloads. The cached typed factory converts
        /// the object arguments and then calls the generic method below.
        /// </summary>
        private ICoreCollectionSplitter CreateCollectionSplitter(
            Type typeOfClass, 
            Type typeOfInterface,
            Type typeOfPriority,
            object? itemEqualityComparer,
            object? defaultPriority,
            object? priorityComparer,
            bool useWeakEvents)
        {
            return GetCollectionSplitterFactory(typeOfClass, typeOfInterface, typeOfPriority)
                .CreateCollectionSplitter(itemEqualityComparer, defaultPriority, priorityComparer, useWeakEvents);
        }

        /// <summary>
        /// Applies default comparers when none are given, fetches the node pool keyed by the class
        /// type, and then chooses the two- or three-parameter splitter. The default priority is
        /// passed on unchecked, and may be default(TPriority).
        /// </summary>
        private ICoreCollectionSplitter CreateCollectionSplitter<TClass, TInterface, TPriority>(
            IEqualityComparer<TClass>? itemEqualityComparer,
            TPriority defaultPriority,
            IComparer<TPriority>? priorityComparer, 
            bool useWeakEvents)
            where TClass : TInterface
        {
            //- Create comparers if necessary

            if (itemEqualityComparer is null)
            {
                itemEqualityComparer = EqualityComparer<TClass>.Default;
            }

            if (priorityComparer is null)
            {
                // For an int priority, Comparer<int>.Default orders 1 before 2. For types that
                // implement neither IComparable<T> nor IComparable, the default comparer throws
                // when it is first asked to compare.
                priorityComparer = Comparer<TPriority>.Default;
            }
            //-

            //- Get node pool
            
            var nodePool = GetCollectionSplitterNodeInstancePool<TClass>();
            //-

            //- Create splitter

            if (typeof(TClass) == typeof(TInterface))
            {
                // This same-type branch is always taken from the generic single-type overload,
                // which passes TItem for both the class and the interface.
                var branchSetPool = GetCollectionSplitterBranchSetPool<TClass, TClass>();

                return new CoreCollectionSplitter<TClass, TPriority>(
                    _eventFactory, _tokenFactory, _expressionHelper, 
                    _collectionHelper,
                    this,
                    _collectionFactory, _collectionSplitterBranchFactoryProvider,
                    nodePool, branchSetPool,
                    itemEqualityComparer,
                    defaultPriority, priorityComparer,
                    useWeakEvents);
            }
            else
            {
                // The branch-set pool is keyed by the real (TClass, TInterface) pair, which is the
                // same pool a key splitter over that pair would receive.
                var branchSetPool = GetCollectionSplitterBranchSetPool<TClass, TInterface>();

                return new CoreCollectionSplitter<TClass, TInterface, TPriority>(
                    _eventFactory, _tokenFactory, _expressionHelper, 
                    _collectionHelper,
                    this,
                    _collectionFactory, _collectionSplitterBranchFactoryProvider,
                    nodePool, branchSetPool,
                    itemEqualityComparer,
                    defaultPriority, priorityComparer,
                    useWeakEvents);
            }
            //-
        }

        #endregion
        #region CollectionSplitterBranchSetPool

        /// <summary>
        /// Shared by key splitters and priority splitters alike. The downcast relies on the pool
        /// created for the HashSet type implementing the typed pool interface.
        /// </summary>
        private ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>> GetCollectionSplitterBranchSetPool<TClass, TInterface>()
            where TClass : TInterface
        {
            return (ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>>)
                _collectionSplitterBranchItemsSetPoolByTypeKey.GetOrAdd(
                    (typeof(TClass), typeof(TInterface)), CreateCollectionSplitterBranchSetPool);
        }

        private ICoreInstancePool CreateCollectionSplitterBranchSetPool((Type TypeOfClass, Type TypeOfInterface) typeKey)
        {
            var branchType = typeof(CoreCollectionSplitterBranchBase<,>)
                .MakeGenericType(typeKey.TypeOfClass, typeKey.TypeOfInterface);
            // For (string, IComparable) the pooled type is
            // HashSet<CoreCollectionSplitterBranchBase<string, IComparable>>.
            var setType = typeof(HashSet<>).MakeGenericType(branchType);

            // The pool holds whole sets, not single branches, and is created without a cleanup
            // delegate.
            return _instancePoolFactory.CreateInstancePool(setType, isThreadSafe: true);
        }

        #endregion

        #region CollectionObserverFactory

        /// <summary>
        /// Because this nested factory is cached per item type, it ends up owning the single
        /// observer node pool for that type. It also converts an untyped comparer into a typed one
        /// for the Type-based path.
        /// </summary>
        private sealed class CollectionObserverFactory<TItem> : ICollectionObserverFactory
        {
            #region Properties private
            /// <summary>
            /// Lazy&lt;T&gt; with no mode argument uses ExecutionAndPublication, so even concurrent
            /// first reads build the pool only once.
            /// </summary>
            private readonly Lazy<ICoreInstancePool<CoreCollectionObserverNode<TItem>>> _nodePool;
            private readonly CoreCollectionObserverFactory _owner;

            /// <summary>
            /// Hiding the property from the debugger means that inspecting an instance does not
            /// read Value, and so does not build the pool as a side effect.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ICoreInstancePool<CoreCollectionObserverNode<TItem>> NodePool => _nodePool.Value;
            #endregion
            #region
            internal CollectionObserverFactory(CoreCollectionObserverFactory owner)
            {
                this._owner = owner;
                // The pool is built on the first read of NodePool, which happens when this factory
                // creates its first observer.
                this._nodePool = new Lazy<ICoreInstancePool<CoreCollectionObserverNode<TItem>>>(this.CreateNodePool);
            }
            #endregion
            #region Methods private

            private ICoreInstancePool<CoreCollectionObserverNode<TItem>> CreateNodePool()
            {
                // This is the only pool in the class that is given a cleanup delegate.
                // CoreCollectionObserverNode<TItem>.Cleanup is handed to the pool factory, and the
                // pool is thread-safe.
                return _owner._instancePoolFactory
                    .CreateInstancePool<CoreCollectionObserverNode<TItem>>(
                        cleanup: CoreCollectionObserverNode<TItem>.Cleanup,
                        isThreadSafe: true);
            }
            #endregion
            #region Methods internal

            /// <summary>
            /// The typed generic public overload calls this method directly and skips the object
            /// cast. A null comparer is passed to the observer unchanged.
            /// </summary>
            internal ICoreCollectionObserver<TItem> CreateCollectionObserver(IEqualityComparer<TItem>? equalityComparer, bool useWeakEvents)
            {
                return new CoreCollectionObserver<TItem>(
                    _owner._tokenFactory, 
                    _owner._eventFactory,
                    _owner._collectionHelper,
                    _owner._collectionFactory,
                    NodePool,
                    equalityComparer,
                    useWeakEvents);
            }
            #endregion

            /// <summary>
            /// A null comparer stays null. A comparer of the wrong type throws
            /// CoreInvalidCastException naming both types; for example, an
            /// IEqualityComparer&lt;string&gt; given to the int factory fails here.
            /// </summary>
            ICoreCollectionObserver ICollectionObserverFactory.CreateCollectionObserver(object? equalityComparer, bool useWeakEvents)
            {
                IEqualityComparer<TItem>? typedEqualityComparer
                    = equalityComparer is not null
                      ? equalityComparer as IEqualityComparer<TItem>
                        ?? throw new CoreInvalidCastException(equalityComparer.GetType(), typeof(IEqualityComparer<TItem>))
                      : null;

                return CreateCollectionObserver(typedEqualityComparer, useWeakEvents);
            }
        }
        #endregion
        #region CollectionKeySplitterFactory

        /// <summary>
        /// Converts the untyped key selector and comparers into typed values, then delegates to the
        /// owner's generic key splitter method.
        /// </summary>
        private sealed class CollectionKeySplitterFactory<TClass, TInterface, TKey> : ICollectionKeySplitterFactory
            where TClass : TInterface
        {
            private readonly CoreCollectionObserverFactory _owner;
            internal CollectionKeySplitterFactory(CoreCollectionObserverFactory owner)
            {
                this._owner = owner;
            }
        
            public ICoreCollectionKeySplitter CreateCollectionSplitter(LambdaExpression keySelector, object? itemEqualityComparer, object? keyEqualityComparer,
                bool useWeakEvents)
            {
                // The selector must be exactly Expression<Func<TClass, TKey>>. Expression<T> is a
                // class and is not variant, so a lambda typed Func<TClass, object> fails this cast
                // when TKey is int, even though every int converts to object.
                var typedKeySelector = keySelector as Expression<Func<TClass, TKey>>
                                       ?? throw new CoreInvalidCastException(keySelector.GetType(), typeof(Expression<Func<TClass, TKey>>));

                // Either comparer may be null, in which case the owner replaces it with the
                // default. A non-null comparer of the wrong type throws instead of being replaced.
                IEqualityComparer<TClass>? typedItemEqualityComparer
                    = itemEqualityComparer is not null
                      ? itemEqualityComparer as IEqualityComparer<TClass>
                        ?? throw new CoreInvalidCastException(itemEqualityComparer.GetType(), typeof(IEqualityComparer<TClass>))
                      : null;

                IEqualityComparer<TKey>? typedKeyEqualityComparer
                    = keyEqualityComparer is not null
                      ? keyEqualityComparer as IEqualityComparer<TKey>
                        ?? throw new CoreInvalidCastException(keyEqualityComparer.GetType(), typeof(IEqualityComparer<TKey>))
                      : null;

                // The explicit type arguments select the generic overload and carry TInterface,
                // which cannot be inferred from the arguments.
                return _owner.CreateCollectionSplitter<TClass, TInterface, TKey>(
                    typedKeySelector, 
                    typedItemEqualityComparer, typedKeyEqualityComparer,
                    useWeakEvents);
            }
        }
        #endregion
        #region CollectionMergerFactory

        /// <summary>
        /// Converts an untyped comparer for the Type-based merger overload and forwards the level
        /// bounds and filter unchanged.
        /// </summary>
        private sealed class CollectionMergerFactory<TItem> : ICollectionMergerFactory
        {
            private readonly CoreCollectionObserverFactory _owner;
            internal CollectionMergerFactory(CoreCollectionObserverFactory owner)
            {
                this._owner = owner;
            }

            public ICoreCollectionMerger CreateCollectionMerger(object? equalityComparer, bool useWeakEvents,
                int minMergeLevel, int maxMergeLevel,
                Func<int, Type, bool>? filter)
            {
                if (equalityComparer is null)
                {
                    // TItem is given explicitly because a null argument carries no type from which
                    // it could be inferred.
                    return _owner.CreateCollectionMerger<TItem>(null, useWeakEvents, minMergeLevel, maxMergeLevel, filter);
                }

                // A non-null comparer must implement IEqualityComparer<TItem>; otherwise
                // CoreInvalidCastException reports the actual type and the expected type.
                if (equalityComparer is not IEqualityComparer<TItem> typedEqualityComparer)
                {
                    throw new CoreInvalidCastException(equalityComparer.GetType(), typeof(IEqualityComparer<TItem>));
                }

                // Here TItem is inferred from the typed comparer, so no explicit type argument is
                // needed.
                return _owner.CreateCollectionMerger(typedEqualityComparer, useWeakEvents, minMergeLevel, maxMergeLevel, filter);
            }
        }

        #endregion
        #region CollectionSorterFactory

        /// <summary>
        /// Checks that the untyped specification and comparer match TItem, then calls the owner's
        /// single-type sorter method.
        /// </summary>
        private sealed class CollectionSorterFactory<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem> : ICollectionSorterFactory
        {
            private readonly CoreCollectionObserverFactory _owner;
            internal CollectionSorterFactory(CoreCollectionObserverFactory owner)
            {
                this._owner = owner;
            }

            public ICoreCollectionSorter CreateCollectionSorter(ICoreCollectionSortSpecifictaion sortSpecifictaion, object? equalityComparer, bool useWeakEvents)
            {
                // This null check also catches a null result from a caller's specification
                // delegate on the Type-based overloads, which do not check that result themselves.
                if (sortSpecifictaion is null)
                    throw new ArgumentNullException(nameof(sortSpecifictaion));

                // A specification built for another item type is rejected; for example, one for
                // int given to the string factory throws CoreInvalidCastException.
                if (sortSpecifictaion is not ICoreCollectionSortSpecifictaion<TItem> typedSortSpecification)
                    throw new CoreInvalidCastException(sortSpecifictaion.GetType(), typeof(ICoreCollectionSortSpecifictaion<TItem>));

                // A null comparer goes straight through as null, and no default is substituted.
                if (equalityComparer is null)
                    return _owner.CreateCollectionSorter<TItem>(typedSortSpecification, null, useWeakEvents);

                var typedEqualityComparer =
                    equalityComparer as IEqualityComparer<TItem> ??
                    throw new CoreInvalidCastException(equalityComparer.GetType(), typeof(IEqualityComparer<TItem>));

                return _owner.CreateCollectionSorter<TItem>(typedSortSpecification, typedEqualityComparer, useWeakEvents);
            }
        }

        /// <summary>
        /// The pair variant types the specification and comparer on TClass, while the sorter it
        /// returns is also parameterised by TInterface.
        /// </summary>
        private sealed class CollectionSorterFactory<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass, TInterface> : ICollectionSorterFactory
            where TClass : TInterface
        {
            private readonly CoreCollectionObserverFactory _owner;
            internal CollectionSorterFactory(CoreCollectionObserverFactory owner)
            {
                this._owner = owner;
            }

            public ICoreCollectionSorter CreateCollectionSorter(ICoreCollectionSortSpecifictaion sortSpecifictaion, object? equalityComparer, bool useWeakEvents)
            {
                if (sortSpecifictaion is null)
                    throw new ArgumentNullException(nameof(sortSpecifictaion));

                // The specification must be typed on the class, not on the interface. A
                // specification for TInterface is rejected unless it also implements the TClass
                // form.
                if (sortSpecifictaion is not ICoreCollectionSortSpecifictaion<TClass> typedSortSpecification)
                    throw new CoreInvalidCastException(sortSpecifictaion.GetType(), typeof(ICoreCollectionSortSpecifictaion<TClass>));

                if (equalityComparer is null)
                    return _owner.CreateCollectionSorter<TClass, TInterface>(typedSortSpecification, null, useWeakEvents);

                var typedEqualityComparer =
                    equalityComparer as IEqualityComparer<TClass> ??
                    throw new CoreInvalidCastException(equalityComparer.GetType(), typeof(IEqualityComparer<TClass>));

                return _owner.CreateCollectionSorter<TClass, TInterface>(typedSortSpecification, typedEqualityComparer, useWeakEvents);
            }
        }
        #endregion
        #region CollectionSplitterFactory

        /// <summary>
        /// Converts the untyped comparers and default priority for the Type-based splitter
        /// overloads, then calls the owner's generic splitter method.
        /// </summary>
        private sealed class CollectionSplitterFactory<TClass, TInterface, TPriority> : ICollectionSplitterFactory
            where TClass : TInterface
        {
            private readonly CoreCollectionObserverFactory _owner;
            internal CollectionSplitterFactory(CoreCollectionObserverFactory owner)
            {
                this._owner = owner;
            }

            public ICoreCollectionSplitter CreateCollectionSplitter(object? itemEqualityComparer, object? defaultPriority, object? priorityComparer,
                bool useWeakEvents)
            {
                // Null stays null here and is replaced later with EqualityComparer<TClass>.Default
                // by the owner.
                IEqualityComparer<TClass>? typedItemEqualityComparer = null;

                if (itemEqualityComparer is not null)
                {
                    typedItemEqualityComparer = itemEqualityComparer as IEqualityComparer<TClass>
                                                ?? throw new CoreInvalidCastException(itemEqualityComparer.GetType(), typeof(IEqualityComparer<TClass>));
                }

                TPriority typedDefaultPriority;

                // A null default priority becomes default(TPriority): 0 for int, and null for
                // reference types.
                if (defaultPriority is null)
                {
                    typedDefaultPriority = default!;
                }
                else if (defaultPriority is TPriority tmpDefaultPriority)
                {
                    typedDefaultPriority = tmpDefaultPriority;
                }
                else
                {
                    throw new CoreInvalidCastException(defaultPriority.GetType(), typeof(TPriority));
                }

                // A null priority comparer is replaced by Comparer<TPriority>.Default in the
                // owner. A comparer of the wrong type throws here.
                IComparer<TPriority>? typedPriorityComparer = null;

                if (priorityComparer is not null)
                {
                    typedPriorityComparer = priorityComparer as IComparer<TPriority>
                                            ?? throw new CoreInvalidCastException(priorityComparer.GetType(), typeof(IComparer<TPriority>));
                }

                // The explicit type arguments carry TInterface and TPriority into the generic
                // method, where neither could be inferred.
                return _owner.CreateCollectionSplitter<TClass, TInterface, TPriority>(
                    typedItemEqualityComparer, typedDefaultPriority, typedPriorityComparer, useWeakEvents);
            }
        }
        #endregion

        #region CollectionSplitterBranchFactoryProvider

        /// <summary>
        /// Shared by all splitters from one owner. It keeps one branch factory per key type, so
        /// repeated requests for the same key type return the same instance.
        /// </summary>
        private sealed class CollectionSplitterBranchFactoryProvider : ICoreCollectionSplitterBranchFactoryProvider
        {
            #region Properties private
            private readonly ConcurrentDictionary<Type, ICoreCollectionSplitterBranchFactory> _branchFactoryByTypeOfKey;
            #endregion
            #region Methods private

            /// <summary>
            /// The method is static, so the delegate given to GetOrAdd captures nothing.
            /// CreateInstance is called without arguments, matching the branch factory's own
            /// construction.
            /// </summary>
            private static ICoreCollectionSplitterBranchFactory CreateFactory(
                Type typeOfKey) 
            {
                return (ICoreCollectionSplitterBranchFactory)typeof(CoreCollectionSplitterBranchFactory<>)
                    .MakeGenericType(typeOfKey)
                    .CreateInstance();
            }
            #endregion
            #region Methods internal

            internal CollectionSplitterBranchFactoryProvider()
            {
                this._branchFactoryByTypeOfKey = new ConcurrentDictionary<Type, ICoreCollectionSplitterBranchFactory>();
            }
            #endregion

            public ICoreCollectionSplitterBranchFactory GetFactory(Type typeOfKey)
            {
                // Concurrent first requests may each build a factory, but only one is stored and
                // returned to all callers.
                return this._branchFactoryByTypeOfKey.GetOrAdd(typeOfKey, CreateFactory);
            }
        }
        #endregion
        #region Interfaces

        /// <summary>
        /// These private non-generic contracts let one dictionary value type hold closed generics
        /// with different type arguments. They also let Type-based entry points reach typed code by
        /// passing object arguments.
        /// </summary>
        private interface ICollectionKeySplitterFactory
        {
            ICoreCollectionKeySplitter CreateCollectionSplitter(LambdaExpression keySelector, object? itemEqualityComparer, object? keyEqualityComparer,
                bool useWeakEvents);
        }

        private interface ICollectionMergerFactory
        {
            /// <summary>
            /// Implemented only by CollectionMergerFactory&lt;TItem&gt;; the comparer is checked
            /// against TItem inside it.
            /// </summary>
            ICoreCollectionMerger CreateCollectionMerger(object? equalityComparer, bool useWeakEvents,
                int minMergeLevel, int maxMergeLevel,
                Func<int, Type, bool>? filter);
        }

        private interface ICollectionObserverFactory
        {
            /// <summary>
            /// Implemented only by CollectionObserverFactory&lt;TItem&gt;.
            /// </summary>
            ICoreCollectionObserver CreateCollectionObserver(object? equalityComparer, bool useWeakEvents);
        }

        private interface ICollectionSorterFactory
        {
            /// <summary>
            /// Implemented by both nested sorter factories. The specification is untyped here and
            /// is cast to the typed form by the implementation.
            /// </summary>
            ICoreCollectionSorter CreateCollectionSorter(ICoreCollectionSortSpecifictaion sortSpecifictaion, object? equalityComparer, bool useWeakEvents);
        }

        private interface ICollectionSplitterFactory
        {
            /// <summary>
            /// Implemented only by CollectionSplitterFactory&lt;TClass, TInterface, TPriority&gt;,
            /// which converts all three object arguments.
            /// </summary>
            ICoreCollectionSplitter CreateCollectionSplitter(object? itemEqualityComparer, object? defaultPriority, object? priorityComparer,
                bool useWeakEvents);
        }
        #endregion
        #endregion
        #region Methods public

        #region CreateCollectionObserver

        /// <summary>
        /// The `_` parameter is not read. The call goes through the cached per-type factory to its
        /// typed method, so no comparer cast is needed.
        /// </summary>
        public ICoreCollectionObserver<TItem> CreateCollectionObserver<TItem>(NCObject? _ = null, IEqualityComparer<TItem>? equalityComparer = null,
            bool useWeakEvents = false)
        {
            return GetCollectionObserverFactory<TItem>()
                .CreateCollectionObserver(equalityComparer, useWeakEvents);
        }

        /// <summary>
        /// With a Type argument the comparer is untyped and is checked against the item type by the
        /// nested factory.
        /// </summary>
        public ICoreCollectionObserver CreateCollectionObserver(Type typeOfItem, NCObject? _ = null, object? equalityComparer = null,
            bool useWeakEvents = false)
        {
            if (typeOfItem is null)
                throw new ArgumentNullException(nameof(typeOfItem));

            return GetCollectionObserverFactory(typeOfItem)
                .CreateCollectionObserver(equalityComparer, useWeakEvents);
        }
        #endregion
        #region CreateCollectionKeySplitter

        public ICoreCollectionKeySplitter<TItem, TKey> CreateCollectionSplitter<TItem, TKey>(
            Expression<Func<TItem, TKey>> keySelector, NCObject? _ = null,
            IEqualityComparer<TItem>? itemEqualityComparer = null, IEqualityComparer<TKey>? keyEqualityComparer = null,
            bool useWeakEvents = false)
        {
            if (keySelector is null)
                throw new ArgumentNullException(nameof(keySelector));

            // Passing TItem as both class and interface makes the private method build the
            // two-parameter splitter. The cast throws InvalidCastException if the returned object
            // does not implement the requested interface.
            return (ICoreCollectionKeySplitter<TItem, TKey>)CreateCollectionSplitter<TItem, TItem, TKey>(keySelector, itemEqualityComparer, keyEqualityComparer, useWeakEvents);
        }

        public ICoreCollectionKeySplitter<TClass, TInterface, TKey> CreateCollectionSplitter<TClass, TInterface, TKey>(
            Expression<Func<TClass, TKey>> keySelector, NCObject? _ = null,
            IEqualityComparer<TClass>? itemEqualityComparer = null, IEqualityComparer<TKey>? keyEqualityComparer = null,
            bool useWeakEvents = false)
            where TClass : TInterface
        {
            if (keySelector is null)
                throw new ArgumentNullException(nameof(keySelector));

            // The generic constraint already ensures the class-to-interface relation, so unlike
            // the Type-based overload this one needs no run-time assignability check.
            return (ICoreCollectionKeySplitter<TClass, TInterface, TKey>)CreateCollectionSplitter<TClass, TInterface, TKey>(keySelector, itemEqualityComparer, keyEqualityComparer, useWeakEvents);
        }

        public ICoreCollectionKeySplitter CreateCollectionSplitter(Type typeOfItem, Type typeOfKey,
            LambdaExpression keySelector, NCObject? _ = null,
            object? itemEqualityComparer = null, object? keyEqualityComparer = null,
            bool useWeakEvents = false)
        {
            if (typeOfItem is null)
                throw new ArgumentNullException(nameof(typeOfItem));

            if (typeOfKey is null)
                throw new ArgumentNullException(nameof(typeOfKey));

            if (keySelector is null)
                throw new ArgumentNullException(nameof(keySelector));

            // Passing typeOfItem twice makes the class/interface relation hold trivially. The call
            // resolves to the private seven-argument bridge, not to a public overload, because the
            // fifth argument is an object and not an NCObject.
            return CreateCollectionSplitter(typeOfItem, typeOfItem, typeOfKey, keySelector, itemEqualityComparer, keyEqualityComparer, useWeakEvents);
        }

        public ICoreCollectionKeySplitter CreateCollectionSplitter(Type typeOfClass, Type typeOfInterface, Type typeOfKey,
            LambdaExpression keySelector, NCObject? _ = null,
            object? itemEqualityComparer = null, object? keyEqualityComparer = null,
            bool useWeakEvents = false)
        {
            if (typeOfClass is null)
                throw new ArgumentNullException(nameof(typeOfClass));

            if (typeOfInterface is null)
                throw new ArgumentNullException(nameof(typeOfInterface));

            if (typeOfKey is null)
                throw new ArgumentNullException(nameof(typeOfKey));

            if (keySelector is null)
                throw new ArgumentNullException(nameof(keySelector));

            // The check fails unless the class can be assigned to the interface. For example,
            // class string with interface IComparable passes, while the reverse order throws
            // before any generic type is built.
            if (!typeOfInterface.IsAssignableFrom(typeOfClass))
                throw new CoreInvalidCastException(typeOfClass, typeOfInterface);

            return CreateCollectionSplitter(typeOfClass, typeOfInterface, typeOfKey, keySelector, itemEqualityComparer, keyEqualityComparer, useWeakEvents);
        }
        #endregion
        #region CreateCollectionMerger

        public ICoreCollectionMerger<TItem> CreateCollectionMerger<TItem>(NCObject? _ = null, IEqualityComparer<TItem>? equalityComparer = null,
            bool useWeakEvents = false, int minMergeLevel = 0, int maxMergeLevel = -1, Func<int, Type, bool>? filter = null)
        {
            // A negative maximum, such as the default -1, skips the check. With min 2 and max 1 it
            // throws and reports the lower bound Math.Max(0, 2) = 2. With min 2 and max 5, or min
            // -3 and max 0, it passes.
            if ((maxMergeLevel >= 0) && (maxMergeLevel < minMergeLevel))
                throw new CoreArgumentValueTooLowException(nameof(maxMergeLevel), maxMergeLevel, Math.Max(0, minMergeLevel));

            // This resolves to the private generic merger method, with TItem inferred from the
            // comparer argument.
            return CreateCollectionMerger(equalityComparer, useWeakEvents, minMergeLevel, maxMergeLevel, filter);
        }

        public ICoreCollectionMerger CreateCollectionMerger(Type typeOfItem, NCObject? _ = null, object? equalityComparer = null,
            bool useWeakEvents = false, int minMergeLevel = 0, int maxMergeLevel = -1, Func<int, Type, bool>? filter = null)
        {
            if (typeOfItem is null)
                throw new ArgumentNullException(nameof(typeOfItem));

            // This is the same range rule as in the generic overload, checked before any factory
            // is created or fetched.
            if ((maxMergeLevel >= 0) && (maxMergeLevel < minMergeLevel))
                throw new CoreArgumentValueTooLowException(nameof(maxMergeLevel), maxMergeLevel, Math.Max(0, minMergeLevel));

            return GetCollectionMergerFactory(typeOfItem)
                .CreateCollectionMerger(equalityComparer, useWeakEvents, minMergeLevel, maxMergeLevel, filter);
        }
        #endregion
        #region CreateCollectionSorter

        #region CreateCollectionSorter<TItem>(ICoreCollectionSortSpecifictactionFactory) + CreateCollectionSorter<TClass, TInterface>(ICoreCollectionSortSpecifictactionFactory)
        /// <summary>
        /// Only a null specification is rejected. A null comparer is passed on as null.
        /// </summary>
        public ICoreCollectionSorter<TItem> CreateCollectionSorter
            <[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem>(
                ICoreCollectionSortSpecifictaion<TItem> sortSpecification, 
                NCObject? _ = null,
                EqualityComparer<TItem>? equalityComparer = null, bool useWeakEvents = false)
        {
            if (sortSpecification is null)
                throw new ArgumentNullException(nameof(sortSpecification));

            // Calls the private typed method with the comparer viewed through its interface. The
            // `_` argument is not passed further.
            return CreateCollectionSorter<TItem>(sortSpecification, (IEqualityComparer<TItem>?)equalityComparer, useWeakEvents);
        }

        public ICoreCollectionSorter<TItem> CreateCollectionSorter
            <[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem>(
                Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion<TItem>> sortSpecificationConstructor,
                NCObject? _ = null, EqualityComparer<TItem>? equalityComparer = null, bool useWeakEvents = false)
        {
            if (sortSpecificationConstructor is null)
                throw new ArgumentNullException(nameof(sortSpecificationConstructor));

            // The delegate runs with the injected specification factory, and its result goes to
            // the overload above, which rejects null.
            var sortSpecification = sortSpecificationConstructor(_sortSpecifictaionFactory);

            // Passes the `_` argument through unchanged to the specification-taking overload.
            return CreateCollectionSorter<TItem>(sortSpecification, _, equalityComparer, useWeakEvents);
        }


        public ICoreCollectionSorter<TClass, TInterface> CreateCollectionSorter
            <[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass, TInterface>(
                ICoreCollectionSortSpecifictaion<TClass> sortSpecification, NCObject? _ = null,
                EqualityComparer<TClass>? equalityComparer = null, bool useWeakEvents = false)
            where TClass : TInterface
        {
            if (sortSpecification is null)
                throw new ArgumentNullException(nameof(sortSpecification));

            // Forwards to the private pair method, which draws from the node pool keyed by TClass.
            return CreateCollectionSorter<TClass, TInterface>(sortSpecification, (IEqualityComparer<TClass>?)equalityComparer, useWeakEvents);
        }

        public ICoreCollectionSorter<TClass, TInterface> CreateCollectionSorter
            <[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass, TInterface>(
                Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion<TClass>> sortSpecificationConstructor,
                NCObject? _ = null,
                EqualityComparer<TClass>? equalityComparer = null, bool useWeakEvents = false)
            where TClass : TInterface
        {
            if (sortSpecificationConstructor is null)
                throw new ArgumentNullException(nameof(sortSpecificationConstructor));

            // As in the single-type form, a null specification returned by the delegate is caught
            // by the overload it is forwarded to.
            var sortSpecification = sortSpecificationConstructor(_sortSpecifictaionFactory);

            return CreateCollectionSorter<TClass, TInterface>(sortSpecification, _, equalityComparer, useWeakEvents);
        }
        #endregion
        #region CreateCollectionSorter(Type)

        public ICoreCollectionSorter CreateCollectionSorter(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
            Type typeOfItem,
            ICoreCollectionSortSpecifictaion sortSpecification, NCObject? _ = null, object? equalityComparer = null,
            bool useWeakEvents = false)
        {
            if (typeOfItem is null)
                throw new ArgumentNullException(nameof(typeOfItem));

            if (sortSpecification is null)
                throw new ArgumentNullException(nameof(sortSpecification));

            // The untyped specification and comparer are checked against typeOfItem inside the
            // cached nested factory.
            return GetCollectionSorterFactory(typeOfItem)
                .CreateCollectionSorter(sortSpecification, equalityComparer, useWeakEvents);
        }

        public ICoreCollectionSorter CreateCollectionSorter(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
            Type typeOfItem,
            Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion> sortSpecificationConstructor, NCObject? _ = null,
            object? equalityComparer = null, bool useWeakEvents = false)
        {
            if (typeOfItem is null)
                throw new ArgumentNullException(nameof(typeOfItem));

            if (sortSpecificationConstructor is null)
                throw new ArgumentNullException(nameof(sortSpecificationConstructor));

            // This overload does not check the delegate's result for null. The nested sorter
            // factory checks the specification and throws ArgumentNullException.
            var sortSpecification = sortSpecificationConstructor(_sortSpecifictaionFactory);
        
            return GetCollectionSorterFactory(typeOfItem)
                .CreateCollectionSorter(sortSpecification, equalityComparer, useWeakEvents);
        }


        public ICoreCollectionSorter CreateCollectionSorter(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
            Type typeOfClass, 
            Type typeOfInterface,
            ICoreCollectionSortSpecifictaion sortSpecification, NCObject? _ = null,
            object? equalityComparer = null, bool useWeakEvents = false)
        {
            if (typeOfClass is null)
                throw new ArgumentNullException(nameof(typeOfClass));

            if (typeOfInterface is null)
                throw new ArgumentNullException(nameof(typeOfInterface));

            if (sortSpecification is null)
                throw new ArgumentNullException(nameof(sortSpecification));

            // The pair is validated here so that MakeGenericType is never reached with a
            // constraint it would reject.
            if (!typeOfInterface.IsAssignableFrom(typeOfClass))
                throw new CoreInvalidCastException(typeOfClass, typeOfInterface);

            return GetCollectionSorterFactory(typeOfClass, typeOfInterface)
                .CreateCollectionSorter(sortSpecification, equalityComparer, useWeakEvents);
        }

        public ICoreCollectionSorter CreateCollectionSorter(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
            Type typeOfClass, 
            Type typeOfInterface,
            Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion> sortSpecificationConstructor,
            NCObject? _ = null, object? equalityComparer = null, bool useWeakEvents = false)
        {
            if (typeOfClass is null)
                throw new ArgumentNullException(nameof(typeOfClass));

            if (typeOfInterface is null)
                throw new ArgumentNullException(nameof(typeOfInterface));

            if (sortSpecificationConstructor is null)
                throw new ArgumentNullException(nameof(sortSpecificationConstructor));

            // Assignability is checked before the delegate runs, so a bad type pair fails without
            // calling the caller's constructor delegate.
            if (!typeOfInterface.IsAssignableFrom(typeOfClass))
                throw new CoreInvalidCastException(typeOfClass, typeOfInterface);

            var sortSpecification = sortSpecificationConstructor(_sortSpecifictaionFactory);

            // The (class, interface) tuple selects the pair sorter factory, not the single-type
            // cache.
            return GetCollectionSorterFactory(typeOfClass, typeOfInterface)
                .CreateCollectionSorter(sortSpecification, equalityComparer, useWeakEvents);
        }
        #endregion
        #endregion
        #region CreateCollectionSplitter

        #region CreateCollectionSplitter<TItem, TPriority> + CreateCollectionSplitter<TClass, TInterface, TPriority>
        /// <summary>
        /// There is nothing to null-check, because every argument is optional. The default priority
        /// is default(TPriority) unless a value is given.
        /// </summary>
        public ICoreCollectionSplitter<TItem, TPriority> CreateCollectionSplitter<TItem, TPriority>(NCObject? _ = null,
            IEqualityComparer<TItem>? itemEqualityComparer = null,
            TPriority defaultPriority = default!,
            IComparer<TPriority>? priorityComparer = null, bool useWeakEvents = false)
        {
            // Passes TItem twice, so the private method takes its same-type branch. The cast
            // throws InvalidCastException if the splitter returned does not implement the typed
            // interface.
            return (ICoreCollectionSplitter<TItem, TPriority>)
                CreateCollectionSplitter<TItem, TItem, TPriority>(itemEqualityComparer,
                    defaultPriority, priorityComparer, useWeakEvents);
        }

        public ICoreCollectionSplitter<TClass, TInterface, TPriority> CreateCollectionSplitter
            <TClass, TInterface, TPriority>(NCObject? _ = null,
                IEqualityComparer<TClass>? itemEqualityComparer = null,
                TPriority defaultPriority = default!,
                IComparer<TPriority>? priorityComparer = null,
                bool useWeakEvents = false)
            where TClass : TInterface
        {
            // The constraint TClass : TInterface holds at compile time, so no assignability check
            // is needed.
            return (ICoreCollectionSplitter<TClass, TInterface, TPriority>)
                CreateCollectionSplitter<TClass, TInterface, TPriority>(itemEqualityComparer,
                    defaultPriority, priorityComparer, useWeakEvents);
        }
        #endregion
        #region CreateCollectionSplitter(Type)

        public ICoreCollectionSplitter CreateCollectionSplitter(Type typeOfItem, Type typeOfPriority, NCObject? _ = null,
            object? itemEqualityComparer = null, object? defaultPriority = null,
            object? priorityComparer = null,
            bool useWeakEvents = false)
        {
            if (typeOfItem is null)
                throw new ArgumentNullException(nameof(typeOfItem));

            if (typeOfPriority is null)
                throw new ArgumentNullException(nameof(typeOfPriority));

            // Passes typeOfItem as both class and interface, which resolves to the private bridge
            // with the object comparers and priority.
            return CreateCollectionSplitter(typeOfItem, typeOfItem, typeOfPriority,
                itemEqualityComparer, defaultPriority, priorityComparer, useWeakEvents);
        }

        public ICoreCollectionSplitter CreateCollectionSplitter(Type typeOfClass, Type typeOfInterface,
            Type typeOfPriority, NCObject? _ = null,
            object? itemEqualityComparer = null, object? defaultPriority = null,
            object? priorityComparer = null,
            bool useWeakEvents = false)
        {
            if (typeOfClass is null)
                throw new ArgumentNullException(nameof(typeOfClass));

            if (typeOfInterface is null)
                throw new ArgumentNullException(nameof(typeOfInterface));

            if (typeOfPriority is null)
                throw new ArgumentNullException(nameof(typeOfPriority));

            // This is the same run-time replacement for the generic constraint as the sorter and
            // key splitter Type-based overloads use.
            if (!typeOfInterface.IsAssignableFrom(typeOfClass))
                throw new CoreInvalidCastException(typeOfClass, typeOfInterface);

            return CreateCollectionSplitter(typeOfClass, typeOfInterface, typeOfPriority,
                itemEqualityComparer, defaultPriority, priorityComparer, useWeakEvents);
        }
        #endregion
        #endregion
        #endregion
    }
}
