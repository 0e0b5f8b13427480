using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides capabilities for sorting an other collection. This implementation has
/// the additional goal of preserving the original order of elements with the same or equal pririty.
/// </summary>
internal sealed class CoreCollectionSorter<[DynamicallyAccessedMembers(
        DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass, TInterface>
    : CoreCollectionSorterBase<TClass, TInterface>
    where TClass : TInterface
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CoreCollectionSorter{TClass, TInterface}"/> class.
    /// </summary>
    internal CoreCollectionSorter(
        ICoreOwnerTokenFactory tokenFactory,
        ICoreEventFactory eventFactory,
        ICoreCollectionObserverFactory collectionObserverFactory,
        ICoreCollectionHelper collectionHelper,
        ICoreCollectionFactory collectionFactory,
        ICoreReflectionHelper reflectionHelper,
        ICoreCollectionSortSpecifictaion<TClass> sortSpecifictaion,
        IEqualityComparer<TClass> equalityComparer,
        bool useWeakEvents,
        ICoreInstancePool<CoreCollectionSorterNode<TClass>> nodeInstancePool)
        : base(
            tokenFactory,
            eventFactory,
            collectionObserverFactory,
            collectionHelper,
            collectionFactory,
            reflectionHelper,
            sortSpecifictaion,
            equalityComparer,
            useWeakEvents,
            nodeInstancePool)
    {
    }
}

/// <summary>
/// Provides capabilities for sorting an other collection. This implementation has
/// the additional goal of preserving the original order of elements with the same or equal pririty.
/// </summary>
internal sealed class CoreCollectionSorter<[DynamicallyAccessedMembers(
        DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem>
    : CoreCollectionSorterBase<TItem, TItem>,
    ICoreCollectionSorter<TItem>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CoreCollectionSorter{TItem}"/> class.
    /// </summary>
    internal CoreCollectionSorter(
        ICoreOwnerTokenFactory tokenFactory,
        ICoreEventFactory eventFactory,
        ICoreCollectionObserverFactory collectionObserverFactory,
        ICoreCollectionHelper collectionHelper,
        ICoreCollectionFactory collectionFactory,
        ICoreReflectionHelper reflectionHelper,
        ICoreCollectionSortSpecifictaion<TItem> sortSpecifictaion,
        IEqualityComparer<TItem> equalityComparer,
        bool useWeakEvents,
        ICoreInstancePool<CoreCollectionSorterNode<TItem>> nodeInstancePool)
        : base(
            tokenFactory,
            eventFactory,
            collectionObserverFactory,
            collectionHelper,
            collectionFactory,
            reflectionHelper,
            sortSpecifictaion,
            equalityComparer,
            useWeakEvents,
            nodeInstancePool)
    {
    }
}

/// <summary>
/// Provides base class for sorting an other collection. This implementation has
/// the additional goal of preserving the original order of elements with the same or equal pririty.
/// </summary>
internal abstract class CoreCollectionSorterBase
    : ICoreCollectionSorter
{
    #region Fields

    /// <summary>
    /// Stores the PropertyChanged event.
    /// </summary>
    private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;

    /// <summary>
    /// Stores the ItemsSourceChanged event.
    /// </summary>
    private readonly ICoreEvent<CoreValueChangedEventArgs<object>> _itemsSourceChanged;

    /// <summary>
    /// Stores a collection observer factory injected.
    /// </summary>
    private readonly ICoreCollectionObserverFactory _collectionObserverFactory;

    /// <summary>
    /// Informs if observers created by this sorter use weak events.
    /// </summary>
    private readonly bool _useWeakEvents;
    #endregion //Fields

    #region Events

    /// <summary>
    /// A null handler throws; the non-generic view of the event keeps the weak or strong option
    /// chosen in the constructor.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            _propertyChanged.NonGeneric
                .AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
        }

        remove
        {
            _propertyChanged.NonGeneric
                .RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
        }
    }

    public event EventHandler<CoreValueChangedEventArgs<object>> ItemsSourceChanged
    {
        add
        {
            _itemsSourceChanged.AddHandler(value);
        }

        remove
        {
            _itemsSourceChanged.RemoveHandler(value);
        }
    }

    #endregion //Events

    #region Properties

    /// <summary>
    /// Stores a token factory injected.
    /// </summary>
    protected ICoreOwnerTokenFactory TokenFactory { get; }

    public ICoreCollectionSortSpecifictaion SortSpecifictaion => GetSortSpecification();

    public abstract object ItemsSource { get; set; }

    public abstract bool IsBoundToSource { get; }

    public abstract int Count { get; }

    public abstract bool IsEmpty { get; }
    #endregion //Properties

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CoreCollectionSorterBase"/> class.
    /// </summary>
    protected CoreCollectionSorterBase(
        ICoreOwnerTokenFactory tokenFactory,
        ICoreEventFactory eventFactory,
        ICoreCollectionObserverFactory collectionObserverFactory,
        bool useWeakEvents)
    {
        // Both events share one option, so they are either both weak or both strong.
        var options = CoreEventOptions.Default.Weak(useWeakEvents);

        _propertyChanged = eventFactory
            .CreateEvent<PropertyChangedEventArgs>(options);

        _itemsSourceChanged = eventFactory
            .CreateEvent<CoreValueChangedEventArgs<object>>(options);

        this.TokenFactory = tokenFactory;
        _collectionObserverFactory = collectionObserverFactory;
        _useWeakEvents = useWeakEvents;
    }
    #endregion //Constructors

    #region Static Methods

    /// <summary>
    /// Detaches the observer from its source when its token is released, so the observer stops
    /// following the sorter.
    /// </summary>
    internal static void ReleaseObserver<TCustom>(
        ICoreCollectionObserver<TCustom> observer)
    {
        observer.ItemsSource = null;
    }
    #endregion //Static Methods

    #region Methods
    protected abstract ICoreCollectionSortSpecifictaion GetSortSpecification();

    /// <summary>
    /// Notifies clients that a property value has changed.
    /// </summary>
    protected void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        _propertyChanged.Invoke(this, e);
    }

    protected void OnItemsSourceChanged(CoreValueChangedEventArgs<object> e)
    {
        _itemsSourceChanged.Invoke(this, e);
    }

    protected abstract object GetEqualityComparer();

    protected abstract object GetItemsReadOnly();
    protected abstract IEnumerable GetItemsAsEnumerable();


    public IEnumerator GetEnumerator()
    {
        return this.GetItemsAsEnumerable().GetEnumerator();
    }

    public ICoreOwnerToken<ICoreCollectionObserverOutput<TCustom>> CreateObserver<TCustom>(
        IEqualityComparer<TCustom> equalityComparer = null,
        eCoreTriState useWeakEvents = eCoreTriState.UseDefault)
    {
        // If no comparer is given, the sorter's comparer is used, but only when it is an
        // IEqualityComparer of TCustom; otherwise null is passed on.
        var observer = _collectionObserverFactory
            .CreateCollectionObserver<TCustom>(
                equalityComparer: equalityComparer ?? this.GetEqualityComparer() as IEqualityComparer<TCustom>,
                useWeakEvents: useWeakEvents == eCoreTriState.UseDefault ? _useWeakEvents : useWeakEvents == eCoreTriState.True);

        observer.ItemsSource = this.GetItemsReadOnly();

        // The token returns the observer only as output, and releasing it calls ReleaseObserver to
        // unbind it.
        return this.TokenFactory
            .RelayToken
                .WithInstance<ICoreCollectionObserverOutput<TCustom>, ICoreCollectionObserver<TCustom>>(observer)
                .Call(CoreCollectionSorterBase.ReleaseObserver)
            .Create();
    }
    #endregion //Methods
}
