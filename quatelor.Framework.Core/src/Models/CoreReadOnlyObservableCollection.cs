/*
 * Gives read and observe access to a CoreObservableCollection without the ability to change it.
 * The wrapper holds the collection's inner BaseCollection rather than the outer object, so counts,
 * lookups, copies, enumeration and ForEach calls all go straight to the shared store and see
 * changes made through the owner. Event subscriptions are registered in the base collection's
 * handler lists together with this wrapper, while the mutating members of IList, IList<T> and
 * ICollection<T> throw CoreCollectionIsReadOnlyException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

public sealed class CoreReadOnlyObservableCollection<TItem> : ICoreReadOnlyObservableCollection<TItem>, IList<TItem>, IList, INotifyCollectionChanged
{
    /// <summary>
    /// Shared with the owning CoreObservableCollection; the wrapper keeps no state of its own.
    /// </summary>
    private readonly CoreObservableCollection.BaseCollection<TItem> _baseCollection;

    bool ICoreIsReadOnly.IsReadOnly => true;
    bool IList.IsReadOnly => true;
    bool ICollection<TItem>.IsReadOnly => true;

    /// <summary>
    /// Setters exist only to satisfy the writable interfaces and throw on every call; getters go
    /// through the public indexer.
    /// </summary>
    TItem IList<TItem>.this[int index] { get => this[index]; set => throw new CoreCollectionIsReadOnlyException(); }
    object IList.this[int index] { get => this[index]; set => throw new CoreCollectionIsReadOnlyException(); }
    bool ICollection.IsSynchronized => false;
    object ICollection.SyncRoot => this;
    /// <summary>
    /// Reported as variable-size even though this wrapper cannot add or remove, since Count follows
    /// the shared base collection.
    /// </summary>
    bool IList.IsFixedSize => false;

    /// <summary>
    /// Generic handlers go to the base collection's CoreCollectionChanged list with this wrapper
    /// passed alongside each one.
    /// </summary>
    public event EventHandler<CoreNotifyCollectionChangedEventArgs<TItem>> CollectionChanged
    {
        add => _baseCollection.CoreCollectionChanged.AddHandler(value, this);
        remove => _baseCollection.CoreCollectionChanged.RemoveHandler(value, this);
    }

    event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
    {
        add
        {
            // A null handler is rejected here before it reaches the base collection's non-generic
            // list.
            _ = value ?? throw new ArgumentNullException(nameof(value));
            _baseCollection.NetCollectionChanged.NonGeneric.AddHandler(value, this);
        }
        remove
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            _baseCollection.NetCollectionChanged.NonGeneric.RemoveHandler(value, this);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            _baseCollection.PropertyChanged.NonGeneric.AddHandler(value, this);
        }
        remove
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            _baseCollection.PropertyChanged.NonGeneric.RemoveHandler(value, this);
        }
    }

    /// <summary>
    /// These read the base collection on every call, so they change whenever the shared store does.
    /// </summary>
    public int Count => _baseCollection.Count;
    public int Capacity => _baseCollection.Capacity;
    public bool IsEmpty => _baseCollection.IsEmpty;
    public bool IsFull => _baseCollection.IsFull;

    public TItem this[int index] => _baseCollection[index];

    public CoreReadOnlyObservableCollection(CoreObservableCollection<TItem> collection)
    {
        if (collection is null)
        {
            throw new ArgumentNullException(nameof(collection));
        }

        // Only the inner store is kept, so this wrapper reads and observes the same state as
        // collection.
        _baseCollection = collection.BaseCollection;
    }

    /// <summary>
    /// Internal path for code that already holds a BaseCollection; unlike the public constructor it
    /// does no null check.
    /// </summary>
    internal CoreReadOnlyObservableCollection(CoreObservableCollection.BaseCollection<TItem> baseCollection)
    {
        _baseCollection = baseCollection;
    }

    public void CopyTo(int index, Array array, int arrayIndex, int count) => _baseCollection.CopyTo(index, array, arrayIndex, count);
    public void CopyTo(Array array, int arrayIndex) => _baseCollection.CopyTo(array, arrayIndex);
    public void CopyTo(Array array) => _baseCollection.CopyTo(array);

    public void CopyTo(int index, TItem[] array, int arrayIndex, int count) => _baseCollection.CopyTo(index, array, arrayIndex, count);
    public void CopyTo(TItem[] array, int arrayIndex) => _baseCollection.CopyTo(array, arrayIndex);
    public void CopyTo(TItem[] array) => _baseCollection.CopyTo(array);

    public ICoreArrayList<TItem> GetRange(int index, int count) => _baseCollection.GetRange(index, count);

    /// <summary>
    /// Callbacks, skip and break predicates and the cancelled flag pass through unchanged; the
    /// count returned is the base collection's.
    /// </summary>
    public int ForEach(Action<TItem> itemCallback) => _baseCollection.ForEach(itemCallback);
    public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem) => _baseCollection.ForEach(itemCallback, skipItem);
    public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled) => _baseCollection.ForEach(itemCallback, skipItem, breakCondition, out cancelled);
    public int ForEach(Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled) => _baseCollection.ForEach(itemCallback, breakCondition, out cancelled);
    public int ForEach(Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled) => _baseCollection.ForEach(itemCallback, breakCondition, out cancelled);
    public int ForEach(Func<TItem, bool> itemCallback) => _baseCollection.ForEach(itemCallback);

    public IEnumerator<TItem> GetEnumerator() => _baseCollection.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => _baseCollection.GetEnumerator();

    public int IndexOf(TItem item) => _baseCollection.IndexOf(item);
    public int IndexOf(TItem item, int startIndex, int count) => _baseCollection.IndexOf(item, startIndex, count);
    /// <summary>
    /// The object is cast to TItem before searching, so a value of another type makes the cast
    /// throw.
    /// </summary>
    int IList.IndexOf(object value) => IndexOf((TItem)value);

    public int LastIndexOf(TItem item) => _baseCollection.LastIndexOf(item);
    public int LastIndexOf(TItem item, int startIndex, int count) => _baseCollection.LastIndexOf(item, startIndex, count);

    public bool Contains(TItem item) => _baseCollection.Contains(item);
    bool IList.Contains(object value) => Contains((TItem)value);

    public bool CanCast<TBaseItem>() => _baseCollection.CanCast<TBaseItem>();

    public ICoreReadOnlyObservableCollection<TBaseItem> Cast<TBaseItem>() => _baseCollection.Cast<TBaseItem>(this);

    /// <summary>
    /// Every mutating member throws CoreCollectionIsReadOnlyException; contents change only through
    /// the collection that owns the shared store.
    /// </summary>
    void IList.Clear() { throw new CoreCollectionIsReadOnlyException(); }
    void ICollection<TItem>.Clear() { throw new CoreCollectionIsReadOnlyException(); }

    int IList.Add(object value) { throw new CoreCollectionIsReadOnlyException(); }
    void ICollection<TItem>.Add(TItem item) { throw new CoreCollectionIsReadOnlyException(); }

    void IList.Insert(int index, object value) { throw new CoreCollectionIsReadOnlyException(); }
    void IList<TItem>.Insert(int index, TItem item) { throw new CoreCollectionIsReadOnlyException(); }

    void IList.Remove(object value) { throw new CoreCollectionIsReadOnlyException(); }
    /// <summary>
    /// Throws even for an item that isn't present, instead of returning false.
    /// </summary>
    bool ICollection<TItem>.Remove(TItem item) { throw new CoreCollectionIsReadOnlyException(); }

    void IList.RemoveAt(int index) { throw new CoreCollectionIsReadOnlyException(); }
    void IList<TItem>.RemoveAt(int index) { throw new CoreCollectionIsReadOnlyException(); }
}
