/*
 * Presents an observable collection of TDerivedItem as a read-only list of TBaseItem without
 * copying its items. Reads, searches, copies and ForEach calls go straight to the wrapped base
 * collection, converting items or callbacks between the two item types on the way. The typed
 * change event belongs to this wrapper. The wrapper listens to the base collection's change event
 * only after its own event reports a handler gained, stops when one is lost, and re-raises each
 * change with the added and removed items translated to TBaseItem. The non-generic change and
 * property-changed events are forwarded to the base collection's handler lists instead, and every
 * mutating interface member throws CoreCollectionIsReadOnlyException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Because TDerivedItem derives from TBaseItem, every stored item can be handed out as a TBaseItem.
/// A TBaseItem passed in only matches when it is null or a TDerivedItem.
/// </summary>
internal sealed class CoreReadOnlyObservableCollection<TBaseItem, TDerivedItem> :
    ICoreReadOnlyObservableCollection<TBaseItem>, IList<TBaseItem>, IList, INotifyCollectionChanged
    where TDerivedItem : TBaseItem
{
    /// <summary>
    /// The wrapper keeps no copy of the items, so Count, the indexer and all searches read this
    /// collection directly and see its later changes.
    /// </summary>
    private readonly CoreObservableCollection.BaseCollection<TDerivedItem> _baseCollection;
    /// <summary>
    /// This typed change event is made by the event factory. Its GotHandler and LostHandler
    /// notifications drive the subscription to the base collection's event.
    /// </summary>
    private readonly ICoreEvent<CoreNotifyCollectionChangedEventArgs<TBaseItem>> _collectionChanged;

    internal CoreReadOnlyObservableCollection(CoreObservableCollection.BaseCollection<TDerivedItem> collection, ICoreEventFactory eventFactory)
    {
        _collectionChanged = eventFactory.CreateEvent<CoreNotifyCollectionChangedEventArgs<TBaseItem>>();
        _baseCollection = collection;

        // These are hooked in the constructor, before any handler can be added, so the very first
        // subscriber already leads to the base subscription.
        _collectionChanged.GotHandler += CollectionChanged_GotHandler;
        _collectionChanged.LostHandler += CollectionChanged_LostHandler;
    }

    private void CollectionChanged_GotHandler(object? sender, EventArgs e)
    {
        _baseCollection.CoreCollectionChanged.AddHandler(BaseCollection_CoreCollectionChanged);
    }

    private void CollectionChanged_LostHandler(object? sender, EventArgs e)
    {
        _baseCollection.CoreCollectionChanged.RemoveHandler(BaseCollection_CoreCollectionChanged);
    }

    /// <summary>
    /// New args are built for every base change because the base args carry item lists typed as
    /// TDerivedItem, which this event cannot expose as they are.
    /// </summary>
    private void BaseCollection_CoreCollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<TDerivedItem> e)
    {
        var args = new CoreNotifyCollectionChangedEventArgs<TBaseItem>(
            TranslateItems(e.AddedItems), TranslateItems(e.RemovedItems));

        _collectionChanged.Invoke(this, args);
    }

    /// <summary>
    /// Takes the cheapest conversion available. An empty list gives the shared empty array. A
    /// TDerivedItem[] of a reference type already passes the TBaseItem[] check through array
    /// covariance and is returned as is, so both event args share that array. A TDerivedItem[] that
    /// fails that check, such as one of a value type, is copied with Array.Copy into a new
    /// TBaseItem[]. Any other list is cast item by item into a new array.
    /// </summary>
    private static IReadOnlyList<TBaseItem> TranslateItems(IReadOnlyList<TDerivedItem> items)
    {
        if (items.Count == 0)
        {
            return Array.Empty<TBaseItem>();
        }

        if (items is TBaseItem[] array)
        {
            return array;
        }

        if (items is TDerivedItem[] derivedItemArray)
        {
            var baseItemArray = new TBaseItem[items.Count];
            Array.Copy(derivedItemArray, 0, baseItemArray, 0, items.Count);
            return baseItemArray;
        }

        return items.Cast<TBaseItem>().ToArray();
    }

    public event EventHandler<CoreNotifyCollectionChangedEventArgs<TBaseItem>>? CollectionChanged
    {
        add => _collectionChanged.AddHandler(value);
        remove => _collectionChanged.RemoveHandler(value);
    }

    /// <summary>
    /// The non-generic event skips the translation. Handlers go to the base collection's own list
    /// together with this wrapper, and a null handler throws ArgumentNullException instead of being
    /// ignored.
    /// </summary>
    event NotifyCollectionChangedEventHandler? INotifyCollectionChanged.CollectionChanged
    {
        add => _baseCollection.NetCollectionChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
        remove => _baseCollection.NetCollectionChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
    }
    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => _baseCollection.PropertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
        remove => _baseCollection.PropertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
    }

    public int Count => _baseCollection.Count;
    public int Capacity => _baseCollection.Capacity;
    public bool IsEmpty => _baseCollection.IsEmpty;
    public bool IsFull => _baseCollection.IsFull;
    /// <summary>
    /// All three IsReadOnly views report true even though the base collection itself can still
    /// change underneath.
    /// </summary>
    bool ICoreIsReadOnly.IsReadOnly => true;
    bool IList.IsReadOnly => true;
    bool ICollection<TBaseItem>.IsReadOnly => true;

    public TBaseItem this[int index] => _baseCollection[index];
    /// <summary>
    /// Setters on both indexer views throw, in the same way as the explicit mutating members at the
    /// end of the class.
    /// </summary>
    object? IList.this[int index]
    {
        get => this[index];
        set => throw new CoreCollectionIsReadOnlyException();
    }
    TBaseItem IList<TBaseItem>.this[int index]
    {
        get => this[index];
        set => throw new CoreCollectionIsReadOnlyException();
    }

    /// <summary>
    /// IsFixedSize is false because the size follows the base collection, which adds and removes
    /// items as its change events show.
    /// </summary>
    bool ICollection.IsSynchronized => false;
    object ICollection.SyncRoot => this;
    bool IList.IsFixedSize => false;


    public void CopyTo(int index, Array array, int arrayIndex, int count)
    {
        _baseCollection.CopyTo(index, array, arrayIndex, count);
    }
    public void CopyTo(Array array, int arrayIndex)
    {
        _baseCollection.CopyTo(array, arrayIndex);
    }
    public void CopyTo(Array array)
    {
        _baseCollection.CopyTo(array);
    }

    /// <summary>
    /// The cast to Array lets these overloads fill a TBaseItem[] from items stored as TDerivedItem
    /// without needing a TDerivedItem[].
    /// </summary>
    public void CopyTo(int index, TBaseItem[] array, int arrayIndex, int count)
    {
        _baseCollection.CopyTo(index, (Array)array, arrayIndex, count);
    }
    public void CopyTo(TBaseItem[] array, int arrayIndex)
    {
        _baseCollection.CopyTo((Array)array, arrayIndex);
    }
    public void CopyTo(TBaseItem[] array)
    {
        _baseCollection.CopyTo((Array)array);
    }

    /// <summary>
    ///     This method does not create an observable array list.
    /// </summary>
    public ICoreArrayList<TBaseItem> GetRange(int index, int count)
    {
        // This is a snapshot of the range, and later base changes do not reach it. Example: index
        // 2 with count 3 copies the items at 2, 3 and 4 into a three-element array.
        var items = new TBaseItem[count];

        _baseCollection.CopyTo(index, (Array)items, 0, count);

        return new CoreArrayList<TBaseItem>(items, null);
    }

    /// <summary>
    /// Each ForEach overload checks its delegates up front. Otherwise the wrapping lambdas would
    /// only hit a null callback once an item is visited, and never on an empty collection. Each
    /// overload returns whatever the base collection's matching ForEach returns.
    /// </summary>
    public int ForEach(Action<TBaseItem> itemCallback)
    {
        if (itemCallback is null)
        {
            throw new ArgumentNullException(nameof(itemCallback));
        }

        // The TBaseItem callback is wrapped in a TDerivedItem delegate, and each item is upcast
        // implicitly when passed to it.
        return _baseCollection.ForEach(new Action<TDerivedItem>(x => itemCallback(x)));
    }
    public int ForEach(Action<TBaseItem> itemCallback, Func<TBaseItem, bool> skipItem)
    {
        if (itemCallback is null)
        {
            throw new ArgumentNullException(nameof(itemCallback));
        }

        if (skipItem is null)
        {
            throw new ArgumentNullException(nameof(skipItem));
        }

        return _baseCollection.ForEach(new Action<TDerivedItem>(x => itemCallback(x)), new Func<TDerivedItem, bool>(x => skipItem(x)));
    }
    /// <param name="skipItem">
    ///     The item callback method is called for an item if this method returns false for that item.
    ///     Otherwise the item is skipped.
    /// </param>
    public int ForEach(Action<TBaseItem> itemCallback, Func<TBaseItem, bool> skipItem,
        Func<bool> breakCondition, out bool cancelled)
    {
        if (itemCallback is null)
        {
            throw new ArgumentNullException(nameof(itemCallback));
        }

        if (skipItem is null)
        {
            throw new ArgumentNullException(nameof(skipItem));
        }

        if (breakCondition is null)
        {
            throw new ArgumentNullException(nameof(breakCondition));
        }

        return _baseCollection.ForEach(new Action<TDerivedItem>(x => itemCallback(x)), new Func<TDerivedItem, bool>(x => skipItem(x)), breakCondition, out cancelled);
    }
    public int ForEach(Action<TBaseItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
    {
        if (itemCallback is null)
        {
            throw new ArgumentNullException(nameof(itemCallback));
        }

        if (breakCondition is null)
        {
            throw new ArgumentNullException(nameof(breakCondition));
        }

        return _baseCollection.ForEach(new Action<TDerivedItem>(x => itemCallback(x)), breakCondition, out cancelled);
    }
    public int ForEach(Func<TBaseItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
    {
        if (itemCallback is null)
        {
            throw new ArgumentNullException(nameof(itemCallback));
        }

        if (breakCondition is null)
        {
            throw new ArgumentNullException(nameof(breakCondition));
        }

        return _baseCollection.ForEach(new Func<TDerivedItem, bool>(x => itemCallback(x)), breakCondition, out cancelled);
    }
    public int ForEach(Func<TBaseItem, bool> itemCallback)
    {
        if (itemCallback is null)
        {
            throw new ArgumentNullException(nameof(itemCallback));
        }

        return _baseCollection.ForEach(new Func<TDerivedItem, bool>(x => itemCallback(x)));
    }

    /// <summary>
    /// Cast over the non-generic enumerable upcasts each TDerivedItem lazily, one item at a time as
    /// enumeration proceeds.
    /// </summary>
    public IEnumerator<TBaseItem> GetEnumerator()
    {
        return ((IEnumerable)_baseCollection).Cast<TBaseItem>().GetEnumerator();
    }
    /// <summary>
    /// The non-generic enumerator comes straight from the base collection, since items typed as
    /// object need no conversion.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return _baseCollection.GetEnumerator();
    }

    public int IndexOf(TBaseItem item)
    {
        // A TBaseItem that is not a TDerivedItem is reported as not found, as it is by Contains
        // and LastIndexOf.
        return item is null || item is TDerivedItem ? _baseCollection.IndexOf((TDerivedItem)item!) : -1;
    }
    /// <summary>
    /// Null passes the type test and goes to the base search instead of being reported as missing.
    /// The ! only silences the nullable warning on the cast.
    /// </summary>
    public int IndexOf(TBaseItem item, int startIndex, int count)
    {
        return item is null || item is TDerivedItem ? _baseCollection.IndexOf((TDerivedItem)item!, startIndex, count) : -1;
    }
    int IList.IndexOf(object? value)
    {
        // The object overloads report a value that is not a TDerivedItem as not found.
        return value is null || value is TDerivedItem ? IndexOf((TDerivedItem)value!) : -1;
    }

    public int LastIndexOf(TBaseItem item)
    {
        return item is null || item is TDerivedItem ? _baseCollection.LastIndexOf((TDerivedItem)item!) : -1;
    }
    public int LastIndexOf(TBaseItem item, int startIndex, int count)
    {
        return item is null || item is TDerivedItem ? _baseCollection.LastIndexOf((TDerivedItem)item!, startIndex, count) : -1;
    }

    public bool Contains(TBaseItem item)
    {
        // The && short-circuits, so the cast to TDerivedItem only runs once the type test has
        // passed.
        return (item is null || item is TDerivedItem) && _baseCollection.Contains((TDerivedItem)item!);
    }
    bool IList.Contains(object? value)
    {
        return (value is null || value is TDerivedItem) && Contains((TDerivedItem)value!);
    }

    /// <summary>
    /// Both casting members defer to the base collection, and Cast passes this wrapper along with
    /// the call.
    /// </summary>
    public bool CanCast<TNewBaseItem>()
    {
        return _baseCollection.CanCast<TNewBaseItem>();
    }
    public ICoreReadOnlyObservableCollection<TNewBaseItem> Cast<TNewBaseItem>()
    {
        return _baseCollection.Cast<TNewBaseItem>(this);
    }

    /// <summary>
    /// Every mutating member from here on throws CoreCollectionIsReadOnlyException and never
    /// touches the base collection.
    /// </summary>
    void IList.Clear()
    {
        throw new CoreCollectionIsReadOnlyException();
    }
    void ICollection<TBaseItem>.Clear()
    {
        throw new CoreCollectionIsReadOnlyException();
    }

    int IList.Add(object? value)
    {
        throw new CoreCollectionIsReadOnlyException();
    }
    void ICollection<TBaseItem>.Add(TBaseItem item)
    {
        throw new CoreCollectionIsReadOnlyException();
    }

    void IList.Insert(int index, object? value)
    {
        throw new CoreCollectionIsReadOnlyException();
    }
    void IList<TBaseItem>.Insert(int index, TBaseItem item)
    {
        throw new CoreCollectionIsReadOnlyException();
    }
    void IList.Remove(object? value)
    {
        throw new CoreCollectionIsReadOnlyException();
    }
    void IList<TBaseItem>.RemoveAt(int index)
    {
        throw new CoreCollectionIsReadOnlyException();
    }
    void IList.RemoveAt(int index)
    {
        throw new CoreCollectionIsReadOnlyException();
    }
    bool ICollection<TBaseItem>.Remove(TBaseItem item)
    {
        throw new CoreCollectionIsReadOnlyException();
    }
}
