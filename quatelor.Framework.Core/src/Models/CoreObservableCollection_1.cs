using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;

using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Represents a collection of objects of a specific type that can be passed around without the constraint of a specific list or array.
/// The collection also maintains an index of its own items, similar to an array List.
/// Implements the <see cref="INotifyCollectionChanged"/> and <see cref="INotifyPropertyChanged"/> interfaces so that the collection elements can be observed by data-bound objects.
/// </summary>
/// <typeparam name="TItem">Type of items in the collection.</typeparam>
/// <remarks>
/// This class can be used to improve the loosely-typed data passed via <see cref="INotifyCollectionChanged.CollectionChanged"/> and <see cref="INotifyPropertyChanged.PropertyChanged"/> to allow type-safe event handling.
/// It should be a mostly compatible replacement for <see cref="name:System.Collections.ObjectModel.ObservableCollection`1"/>
/// However, be minded that this collection provides a mechanism to suspend change notifications.
/// <br/>
/// To avoid name conflicts, the class offers the public methods <see cref="CanCast{TBaseItem}()"/> and <see cref="Cast{TBaseItem}()"/>, only implemented for this type.
/// <para/>
/// For details on how to prevent memory leaks and for additional details please refer remarks in <see cref="ICoreEventFactory.CreateGenericEvent{TDelegate,TEventArgs}"/> or <see cref="ICoreEventFactory.CreateGenericEvent{TDelegate,TEventArgs}(ICoreEventOwner)"/>.
/// </remarks>
public class CoreObservableCollection<TItem> : ICoreObservableCollection<TItem>, IList, ICoreIsReadOnly, INotifyCollectionChanged
{
#pragma warning disable
   /// <summary>
   /// Defines the method to use for create the underlying mutable collection.
   /// </summary>
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private static readonly CoreObservableCollection.BaseCollectionFactory<TItem> CreateBaseCollectionCallback;
#pragma warning restore

   /// <summary>
   /// Initializes the generic class.
   /// </summary>
   static CoreObservableCollection()
   {
      // The item-type-specific factory is resolved once per closed generic type, so every
      // constructor call for the same TItem reuses it instead of looking it up again.
      CreateBaseCollectionCallback = CoreObservableCollection.GetFactoryMethod<TItem>();
   }

   #region Public events

   /// <summary>
   /// Occurs when the collection changes.
   /// </summary>
   public event EventHandler<CoreNotifyCollectionChangedEventArgs<TItem>>? CollectionChanged
   {
      // The generic handler is stored on the base collection with this instance as owner, so
      // subscribers see this wrapper as the sender rather than the inner collection.
      add => BaseCollection.CoreCollectionChanged.AddHandler(value, this);
      // Removal passes the same owner as registration, so a handler added through this event is
      // removed through this event.
      remove => BaseCollection.CoreCollectionChanged.RemoveHandler(value, this);
   }

   #endregion

   #region Explicit events

   /// <summary>
   /// Occurs when the collection changes.
   /// </summary>
   /// <remarks>
   /// This event is used internally to raise the <see cref="CollectionChanged"/> event. It's only
   /// explicitly added as an event to <see cref="INotifyCollectionChanged"/>. In case the class is
   /// accessed via an interface reference, that event will only call the event handler added to this
   /// event. This avoids converting a generic parameter to the <see cref="INotifyCollectionChanged"/>
   /// event parameter which would require a boxing operation.
   /// </remarks>
   event NotifyCollectionChangedEventHandler? INotifyCollectionChanged.CollectionChanged
   {
      // The non-generic event keeps its own handler list on the base collection, so a handler
      // added through the INotifyCollectionChanged interface never receives the generic event
      // arguments and the other way round. A null handler throws here rather than being ignored.
      add => BaseCollection.NetCollectionChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
      // A null handler throws on removal as well, matching the add accessor.
      remove => BaseCollection.NetCollectionChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
   }

   /// <summary>
   /// Occurs when a property value changes.
   /// </summary>
   public event PropertyChangedEventHandler? PropertyChanged
   {
      // PropertyChanged handlers are registered with this instance as owner, and a null handler is
      // rejected instead of being silently ignored.
      add => BaseCollection.PropertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
      // Removal mirrors registration: same owner, and null is rejected.
      remove => BaseCollection.PropertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)), this);
   }

   #endregion

   #region Internal properties

   /// <summary>
   /// The underlying collection which holds the items and raises the change notifications.
   /// </summary>
   internal CoreObservableCollection.BaseCollection<TItem> BaseCollection { get; }

   #endregion

   #region IsSuspended

   /// <summary>
   /// Gets a value whether the collection change notifications are suspended.
   /// </summary>
   public bool IsSuspended => BaseCollection.IsSuspended;

   #endregion

   #region ICoreList members

#pragma warning disable
   /// <summary>
   /// Gets how many items the collection is able to contain without increasing the array length.
   /// </summary>
   public int Capacity
   {
      // Capacity is read from and written to the base collection; this wrapper keeps no separate
      // storage.
      get => BaseCollection.Capacity;
      set => BaseCollection.Capacity = value;
   }

   /// <summary>
   /// Number of items in the collection.
   /// </summary>
   public int Count => BaseCollection.Count;

   /// <summary>
   /// Gets a value whether the collection is empty.
   /// </summary>
   public bool IsEmpty => BaseCollection.IsEmpty;

   /// <summary>
   /// Gets whether the collection has filled all its internal item slots.
   /// </summary>
   public bool IsFull => BaseCollection.IsFull;
#pragma warning restore

   #endregion
   #region ICoreReadOnlyList members

#pragma warning disable
   /// <summary>
   /// Gets a value whether the collection is read-only.
   /// </summary>
   bool ICoreIsReadOnly.IsReadOnly => false;

   /// <summary>
   /// Gets a value which determines if the collection is read-only: <see langword="false"/>.
   /// </summary>
   bool IList.IsReadOnly => false;

   /// <summary>
   /// Gets whether the collection is read-only: <see langword="false"/>.
   /// </summary>
   bool ICollection<TItem>.IsReadOnly => false;
#pragma warning restore

   /// <summary>
   /// Gets the item at the specified index.
   /// </summary>
   /// <param name="index">Zero-based position of the item to return.</param>
   public TItem this[int index]
   {
      // Index checks happen in the base collection, so invalid indexes surface from there.
      get => BaseCollection[index];
      // Setting an item goes through the base collection, which holds the items and raises the
      // change notifications.
      set => BaseCollection[index] = value;
   }

   #endregion
   #region Constructors

   /// <summary>
   /// Initializes a new instance of the <see cref="CoreObservableCollection{TItem}"/> class
   /// that is empty and has the specified initial capacity.
   /// </summary>
   /// <param name="suspendableRelayFactory">Object factory required for stack and recursion protection.</param>
   /// <param name="eventFactory">Factory which creates the generic events.</param>
   /// <param name="capacity">The number of items that the new array list can initially store.</param>
   /// <param name="equalityComparer">The equality comparer to use for comparing items in the collection. If it is <see langword="null"/>, the default equality comparer for <typeparamref name="TItem"/> is used.</param>
   /// <param name="useWeakEvents">Determines whether memory leaks should be prevented via regularly checking for the generic event owners still being allocated. This value overrides <see cref="CoreFramework.UseWeakEvents"/>.</param>
   /// <exception cref="ArgumentOutOfRangeException"><paramref name="capacity"/> is less than zero.</exception>
   public CoreObservableCollection(ICoreSuspendableRelayFactory suspendableRelayFactory, ICoreEventFactory eventFactory, int capacity, IEqualityComparer<TItem>? equalityComparer = default, bool useWeakEvents = default)
   {
      // BaseCollection is created by the static callback and assigned only here or in the other
      // constructor, so every member that forwards to it can rely on it being set once
      // construction finishes.
      BaseCollection = CreateBaseCollectionCallback(this, suspendableRelayFactory, eventFactory, capacity, equalityComparer, useWeakEvents);
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="CoreObservableCollection{TItem}"/> class
   /// that is empty and has the specified initial capacity.
   /// </summary>
   /// <param name="suspendableRelayFactory">Object factory required for stack and recursion protection.</param>
   /// <param name="eventFactory">Factory which creates the generic events.</param>
   /// <param name="equalityComparer">The equality comparer to use for comparing items in the collection. If it is <see langword="null"/>, the default equality comparer for <typeparamref name="TItem"/> is used.</param>
   /// <param name="useWeakEvents">Determines whether memory leaks should be prevented via regularly checking for the generic event owners still being allocated. This value overrides <see cref="CoreFramework.UseWeakEvents"/>.</param>
   public CoreObservableCollection(ICoreSuspendableRelayFactory suspendableRelayFactory, ICoreEventFactory eventFactory, IEqualityComparer<TItem>? equalityComparer = default, bool useWeakEvents = default)
   {
      // Passing default for the capacity starts the collection empty with no requested initial
      // capacity; the rest of the setup matches the capacity constructor.
      BaseCollection = CreateBaseCollectionCallback(this, suspendableRelayFactory, eventFactory, default, equalityComparer, useWeakEvents);
   }

   #endregion
   #region System.Collections.ICollection members

#pragma warning disable
   /// <summary>
   /// This property always returns <see langword="false"/>.
   /// </summary>
   bool ICollection.IsSynchronized => false;

   /// <summary>
   /// Returns this object.
   /// </summary>
   object ICollection.SyncRoot => this;

   /// <summary>
   /// Copies the items of the collection to an array, starting at a particular index.
   /// </summary>
   /// <param name="array">A <see cref="System.Array"/> that receives the elements on success.</param>
   /// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
   /// <exception cref="ArgumentNullException">The array is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentOutOfRangeException">The arrayIndex is not within the bounds of the array.</exception>
   /// <exception cref="ArgumentException">for two-dimensional array / for both array and item types are not compatible.</exception>
   /// <exception cref="ArgumentException">The number of elements in the <paramref name="array"/> is less than the number of items to copy.</exception>
   void ICollection.CopyTo(Array array, int index)
   {
      // The non-generic copy forwards to the untyped array overload, so array rank and element
      // type are checked there.
      BaseCollection.CopyTo(array, index);
   }

   /// <summary>
   /// The list can grow and shrink, so it never reports a fixed size.
   /// </summary>
   bool IList.IsFixedSize => false;

   object? IList.this[int index]
   {
      // Value-type items are boxed when read through the non-generic indexer.
      get => BaseCollection[index];
      // The value is cast to TItem directly, so a value of another type throws
      // InvalidCastException. For a value-type TItem, null throws as well.
      set => BaseCollection[index] = (TItem)value!;
   }

   bool IList.Contains(object? value)
   {
      // A value that is not a TItem is reported as absent without searching. Because the
      // is-pattern is false for null, null is never found through this path.
      return value is TItem item && BaseCollection.Contains(item);
   }

   int IList.IndexOf(object? value)
   {
      // The same type test as Contains: a value that is not a TItem, including null, gives -1
      // without a search.
      if (value is not TItem item)
         return -1;

      return BaseCollection.IndexOf(item);
   }

   int IList.Add(object? value)
   {
      // The value is passed on as an object, so the base collection's non-generic Add checks its
      // type and returns the new index.
      return ((IList)BaseCollection).Add(value);
   }

   void IList.Insert(int index, object? value)
   {
      // Unlike IndexOf, there is no type test here, so an incompatible value throws
      // InvalidCastException at the cast before anything is inserted.
      BaseCollection.Insert(index, (TItem)value!);
   }

   void IList.Remove(object? value)
   {
      // The cast throws for an incompatible value instead of doing nothing, and the boolean result
      // of the removal is dropped.
      BaseCollection.Remove((TItem)value!);
   }
#pragma warning restore
   #endregion
   #region ICoreAdvancedCollection members

   /// <summary>
   /// Temporarily suspends the change notification behavior.
   /// </summary>
   public void Suspend()
   {
      // Suspension and resumption are tracked by the base collection, and IsSuspended reports that
      // state.
      BaseCollection.Suspend();
   }

   /// <summary>
   /// Resumes change notification behavior.
   /// </summary>
   public void Resume()
   {
      // Notifications come back only through this call; changes made while suspended are handled
      // by the base collection.
      BaseCollection.Resume();
   }

   #endregion

   /// <summary>
   /// Returns an enumerator for the collection.
   /// </summary>
   /// <returns>A new enumerator that enumerates the objects in the collection.</returns>
   public IEnumerator<TItem> GetEnumerator()
   {
      // Enumeration comes straight from the base collection, so rules about changes during
      // enumeration are enforced there.
      return BaseCollection.GetEnumerator();
   }

   /// <summary>
   /// Returns an enumerator for the collection that references objects stored in the collection as objects.
   /// </summary>
   /// <returns>A new enumerator that enumerates the objects in the collection.</returns>
   IEnumerator IEnumerable.GetEnumerator()
   {
      // The non-generic enumerator reuses the generic one, so both behave the same way.
      return GetEnumerator();
   }

   /// <summary>
   /// Returns a read-only wrapper for the current collection.
   /// </summary>
   /// <returns>A CoreReadOnlyObservableCollection{TItem} that acts as a read-only wrapper around the current collection.</returns>
   public CoreReadOnlyObservableCollection<TItem> AsReadOnly()
   {
      // The read-only view comes from the base collection.
      return BaseCollection.AsReadOnly();
   }
   IReadOnlyList<TItem> ICoreAsReadOnlyList<TItem>.AsReadOnly()
   {
      // This explicit implementation hands out the same wrapper as the public AsReadOnly.
      return AsReadOnly();
   }
   ICoreReadOnlyObservableCollection<TItem> ICoreObservableCollection<TItem>.AsReadOnly()
   {
      // This returns the same read-only wrapper, typed as the observable read-only interface.
      return BaseCollection.AsReadOnly();
   }
   ICoreReadOnlyList<TItem> ICoreList<TItem>.AsReadOnly()
   {
      // This returns the same read-only wrapper, typed as the read-only list interface.
      return BaseCollection.AsReadOnly();
   }

   #region Public methods

   #region ICoreCopyArrayTo members

   /// <summary>
   /// Copies the items of the collection to an array, starting at a particular index.
   /// </summary>
   /// <param name="index">The zero-based index in the collection at which copying begins.</param>
   /// <param name="array">A <see cref="System.Array"/> that receives the elements on success.</param>
   /// <param name="arrayIndex">The zero-based index relative to <see cref="Array.GetLowerBound(Int32)">Array.GetLowerBound(0)</see> in <paramref name="array"/> at which copying begins.</param>
   /// <param name="count">The number of items to copy.</param>
   /// <exception cref="ArgumentNullException">The array is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentOutOfRangeException">The length of the area to copy, <paramref name="count"/>, is less than zero or not valid for <paramref name="array"/>.</exception>
   /// <exception cref="ArgumentOutOfRangeException">The arrayIndex is not within the bounds of the array.</exception>
   /// <exception cref="ArgumentException">for two-dimensional array / for both array and item types are not compatible.</exception>
   /// <exception cref="ArgumentException">The number of elements in the <paramref name="array"/> is less than the number of items to copy.</exception>
   public void CopyTo(int index, Array array, int arrayIndex, int count)
   {
      // The range arguments are validated by the base collection; this wrapper forwards them
      // unchanged.
      BaseCollection.CopyTo(index, array, arrayIndex, count);
   }

   /// <summary>
   /// Copies the items of the collection to an array, starting at a particular index.
   /// </summary>
   /// <param name="array">A <see cref="System.Array"/> that receives the elements on success.</param>
   /// <param name="arrayIndex">The zero-based index relative to <see cref="Array.GetLowerBound(Int32)">Array.GetLowerBound(0)</see> in <paramref name="array"/> at which copying begins.</param>
   /// <exception cref="ArgumentNullException">The array is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentOutOfRangeException">The arrayIndex is not within the bounds of the array.</exception>
   /// <exception cref="ArgumentException">for two-dimensional array / for both array and item types are not compatible.</exception>
   /// <exception cref="ArgumentException">The number of elements in the <paramref name="array"/> is less than the number of items to copy.</exception>
   public void CopyTo(Array array, int arrayIndex)
   {
      BaseCollection.CopyTo(array, arrayIndex);
   }

   /// <summary>
   /// Copies the items of the collection to an array, starting at a particular index.
   /// </summary>
   /// <param name="array">A <see cref="System.Array"/> that receives the elements on success.</param>
   /// <exception cref="ArgumentNullException">The array is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentException">for two-dimensional array / for both array and item types are not compatible.</exception>
   /// <exception cref="ArgumentException">The number of elements in the <paramref name="array"/> is less than the number of items to copy.</exception>
   public void CopyTo(Array array)
   {
      BaseCollection.CopyTo(array);
   }

   /// <summary>
   /// Copies the items of the collection to a typed array, starting at a particular index.
   /// </summary>
   /// <param name="index">The zero-based index in the collection at which copying begins.</param>
   /// <param name="array">A typed array that receives the elements on success.</param>
   /// <param name="arrayIndex">The zero-based index relative to <see cref="Array.GetLowerBound(Int32)">Array.GetLowerBound(0)</see> in <paramref name="array"/> at which copying begins.</param>
   /// <param name="count">The number of items to copy.</param>
   /// <exception cref="ArgumentNullException"><paramref name="array"/> is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentOutOfRangeException">The length of the area to copy, <paramref name="count"/>, is less than zero or not valid for <paramref name="array"/>.</exception>
   /// <exception cref="ArgumentOutOfRangeException">The arrayIndex is not within the bounds of the array.</exception>
   /// <exception cref="ArgumentException">Insufficient space in the destination array up to the size resulting from adding both elements to copy and the arrayIndex.</exception>
   public void CopyTo(int index, TItem[] array, int arrayIndex, int count)
   {
      // The typed overload avoids per-item type checks that an untyped Array needs.
      BaseCollection.CopyTo(index, array, arrayIndex, count);
   }

   /// <summary>
   /// Copies the items of the collection to an array, starting at a particular index.
   /// </summary>
   /// <param name="array">A typed array that receives the elements on success.</param>
   /// <param name="arrayIndex">The zero-based index relative to <see cref="Array.GetLowerBound(Int32)">Array.GetLowerBound(0)</see> in <paramref name="array"/> at which copying begins.</param>
   /// <exception cref="ArgumentNullException"><paramref name="array"/> is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentOutOfRangeException">The arrayIndex is not within the bounds of the array.</exception>
   /// <exception cref="ArgumentException">Insufficient space in the destination array up to the size resulting from adding both elements to copy and the arrayIndex.</exception>
   public void CopyTo(TItem[] array, int arrayIndex)
   {
      BaseCollection.CopyTo(array, arrayIndex);
   }

   /// <summary>
   /// Copies the items of the collection to a typed array, starting at a particular index.
   /// </summary>
   /// <param name="array">A typed array that receives the elements on success.</param>
   /// <exception cref="ArgumentNullException"><paramref name="array"/> is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentException">Insufficient space in the destination array up to the size resulting from adding both elements to copy and the arrayIndex.</exception>
   public void CopyTo(TItem[] array)
   {
      BaseCollection.CopyTo(array);
   }

   #endregion
   #region ICoreForEach members

   /// <summary>
   /// Returns a shallow copy section of the collection.
   /// </summary>
   /// <param name="index">Zero-based start index of the range (inclusive).</param>
   /// <param name="count">Number of items in the range, starting at the index.</param>
   /// <returns>A shallow copy section of the collection.</returns>
   /// <exception cref="ArgumentOutOfRangeException">The specified <paramref name="index"/> is less than zero, or the range is not valid for the current collection.</exception>
   public ICoreArrayList<TItem> GetRange(int index, int count)
   {
      // The range is copied into a new list, so changes to that list do not affect this
      // collection.
      return BaseCollection.GetRange(index, count);
   }

   /// <summary>
   /// Iterates through all items and executes a callback method for each item in the collection.
   /// </summary>
   /// <param name="itemCallback">The method to invoke for each item in the collection.</param>
   /// <returns>The number of processed items.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="itemCallback"/> is <see langword="null"/>.</exception>
   /// <exception cref="InvalidOperationException">The collection is not stationary while the method iterates through all items.</exception>
   /// <remarks>The iteration may run for hours or days (e.g. if you use the collection as work queue). Therefore an action or method must be passed via <paramref name="itemCallback"/> to avoid the realization of the entire collection.</remarks>
   public int ForEach(Action<TItem> itemCallback)
   {
      // The counting and concurrent-change detection described above are done by the base
      // collection.
      return BaseCollection.ForEach(itemCallback);
   }

   /// <summary>
   /// Iterates through all items and executes a callback method for each item in the collection.
   /// </summary>
   /// <param name="itemCallback">The method to invoke for each item in the collection.</param>
   /// <param name="skipItem">Determines whether an item should be skipped before it is passed to <paramref name="itemCallback"/>.</param>
   /// <returns>The number of processed items.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="itemCallback"/> is <see langword="null"/>.</exception>
   /// <exception cref="InvalidOperationException">The collection is not stationary while the method iterates through all items.</exception>
   /// <remarks>The iteration may run for hours or days (e.g. if you use the collection as work queue). Therefore an action or method must be passed via <paramref name="itemCallback"/> to avoid the realization of the entire collection.</remarks>
   public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem)
   {
      return BaseCollection.ForEach(itemCallback, skipItem);
   }

   /// <summary>
   /// Iterates through all items and executes a callback method for each item in the collection.
   /// </summary>
   /// <param name="itemCallback">The method to invoke for each item in the collection.</param>
   /// <param name="skipItem">Determines whether an item should be skipped before it is passed to <paramref name="itemCallback"/>.</param>
   /// <param name="breakCondition">Determines whether the iteration process has finished successfully. If this is the case, the remaining items will be ignored regardless.</param>
   /// <param name="cancelled">Contains <see langword="true"/> if <paramref name="breakCondition"/> was activated or <see langword="false"/> if the iteration has finished regularly.</param>
   /// <returns>The number of processed items.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="itemCallback"/> is <see langword="null"/>.</exception>
   /// <exception cref="InvalidOperationException">The collection is not stationary while the method iterates through all items.</exception>
   /// <remarks>The iteration may run for hours or days (e.g. if you use the collection as work queue). Therefore an action or method must be passed via <paramref name="itemCallback"/> to avoid the realization of the entire collection.</remarks>
   public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled)
   {
      // cancelled is set by the base collection and tells an early stop from a complete run.
      return BaseCollection.ForEach(itemCallback, skipItem, breakCondition, out cancelled);
   }

   /// <summary>
   /// Iterates through all items and executes a callback method for each item in the collection until a specific break condition has been met.
   /// </summary>
   /// <param name="itemCallback">The method to invoke for each item in the collection.</param>
   /// <param name="breakCondition">Determines whether the iteration process has finished successfully. If this is the case, the remaining items will be ignored regardless.</param>
   /// <param name="cancelled">Contains <see langword="true"/> if <paramref name="breakCondition"/> was activated or <see langword="false"/> if the iteration has finished regularly.</param>
   /// <returns>The number of processed items.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="itemCallback"/> is <see langword="null"/>.</exception>
   /// <exception cref="InvalidOperationException">The collection is not stationary while the method iterates through all items.</exception>
   /// <remarks>The iteration may run for hours or days (e.g. if you use the collection as work queue). Therefore an action or method must be passed via <paramref name="itemCallback"/> to avoid the realization of the entire collection.</remarks>
   public int ForEach(Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
   {
      return BaseCollection.ForEach(itemCallback, breakCondition, out cancelled);
   }

   /// <summary>
   /// Iterates through all items and executes a callback method for each item in the collection until a specific break condition has been met.
   /// </summary>
   /// <param name="itemCallback">The method to invoke for each item in the collection.</param>
   /// <param name="breakCondition">Determines whether the iteration process has finished successfully. If this is the case, the remaining items will be ignored regardless.</param>
   /// <param name="cancelled">Contains <see langword="true"/> if <paramref name="breakCondition"/> was activated or <see langword="false"/> if the iteration has finished regularly.</param>
   /// <returns>The number of processed items.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="itemCallback"/> is <see langword="null"/>.</exception>
   /// <exception cref="InvalidOperationException">The collection is not stationary while the method iterates through all items.</exception>
   /// <remarks>The breakCondition callback is called before each item is executed. The iteration may run for hours or days (e.g. if you use the collection as work queue). Therefore an action or method must be passed via <paramref name="itemCallback"/> to avoid the realization of the entire collection.</remarks>
   public int ForEach(Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
   {
      // In this overload the callback returns a bool, and the base collection decides how that
      // result is used.
      return BaseCollection.ForEach(itemCallback, breakCondition, out cancelled);
   }

   /// <summary>
   /// Iterates through all items and executes a callback method for each item in the collection.
   /// </summary>
   /// <param name="itemCallback">The method to invoke for each item in the collection.</param>
   /// <returns>The number of processed items.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="itemCallback"/> is <see langword="null"/>.</exception>
   /// <exception cref="InvalidOperationException">The collection is not stationary while the method iterates through all items.</exception>
   /// <remarks>The iteration may run for hours or days (e.g. if you use the collection as work queue). Therefore an action or method must be passed via <paramref name="itemCallback"/> to avoid the realization of the entire collection.</remarks>
   public int ForEach(Func<TItem, bool> itemCallback)
   {
      return BaseCollection.ForEach(itemCallback);
   }

   #endregion
   #region ICoreGetIndexes members

   /// <summary>
   /// Determines whether an element is in the collection using the default equality comparer.
   /// </summary>
   /// <param name="item">The object (may be <see langword="null"/>) to locate in the collection.</param>
   /// <returns><see langword="true"/> if the <paramref name="item"/> parameter is found using the default equality comparer; otherwise, <see langword="false"/>.</returns>
   public bool Contains(TItem item)
   {
      return BaseCollection.Contains(item);
   }

   /// <summary>
   /// Searches the collection for a given object and returns the index of the first valid item using the default equality comparer.
   /// </summary>
   /// <param name="item">The object (may be <see langword="null"/>) to locate in the collection.</param>
   /// <returns>The index of the first occurrence, or -1 if the item was not found.</returns>
   public int IndexOf(TItem item)
   {
      return BaseCollection.IndexOf(item);
   }

   /// <summary>
   /// Searches a range of elements in the collection for a given object using the default equality comparer and returns the index of the first valid item using the default equality comparer.
   /// </summary>
   /// <param name="item">The object (may be <see langword="null"/>) to locate in the collection.</param>
   /// <param name="startIndex">The zero-based starting index of the search. 0 (zero) is valid in an empty collection.</param>
   /// <param name="count">The number of elements in the collection to search. Can be 0 if <paramref name="startIndex"/> is 0.</param>
   /// <returns>The index of the first occurrence within the range, or -1 if the item was not found.</returns>
   /// <exception cref="ArgumentOutOfRangeException"><paramref name="startIndex"/> is outside the range of valid indexes for the collection, <paramref name="count"/> is less than 0 or the range does not correspond to a valid range in the current collection.</exception>
   /// <remarks>You can use the default indexer getter to determine whether a position in the range between index and index plus count - 1 actually contains a value.</remarks>
   public int IndexOf(TItem item, int startIndex, int count)
   {
      // Ranges are checked by the base collection; an empty collection accepts a start index of 0
      // with a count of 0.
      return BaseCollection.IndexOf(item, startIndex, count);
   }

   /// <summary>
   /// Searches the collection for a given object and returns the index of the last valid item using the default equality comparer.
   /// </summary>
   /// <param name="item">The object (may be <see langword="null"/>) to locate in the collection.</param>
   /// <returns>The index of the last occurrence, or -1 if the item was not found.</returns>
   public int LastIndexOf(TItem item)
   {
      return BaseCollection.LastIndexOf(item);
   }

   /// <summary>
   /// Searches a range of elements in the collection for a given object using the default equality comparer and returns the index of the last valid item using the default equality comparer.
   /// </summary>
   /// <param name="item">The object (may be <see langword="null"/>) to locate in the collection.</param>
   /// <param name="startIndex">The zero-based starting index of the backward search.</param>
   /// <param name="count">The number of elements in the collection to search. Can be 0 if <paramref name="startIndex"/> is 0.</param>
   /// <returns>The index of the last occurrence within the range, or -1 if the item was not found.</returns>
   /// <exception cref="ArgumentOutOfRangeException"><paramref name="startIndex"/> is outside the range of valid indexes for the collection, <paramref name="count"/> is less than 0 or the range does not correspond to a valid range in the current collection.</exception>
   /// <remarks>You can use the default indexer getter to determine whether a position in the range between index and index plus back - 1 actually contains a value.</remarks>
   public int LastIndexOf(TItem item, int startIndex, int count)
   {
      // The search runs backwards from startIndex across count items.
      return BaseCollection.LastIndexOf(item, startIndex, count);
   }

   #endregion
   #region IEditableCollection members

   #region ICoreTrim members

   /// <summary>
   /// Sets the capacity of the array list to the actual number of items.
   /// </summary>
   public void Trim()
   {
      BaseCollection.Trim();
   }

   /// <summary>
   /// Sets the capacity to the actual number of items if that number is less than a specified threshold.
   /// </summary>
   /// <param name="minimumCapacity">Minimum capacity that forces a trim of the array.</param>
   public void Trim(int minimumCapacity)
   {
      // The trim happens only when the threshold condition holds, so smaller surplus capacity is
      // kept.
      BaseCollection.Trim(minimumCapacity);
   }

   #endregion
   #region ICoreClear members

   /// <summary>
   /// Removes all items from the collection.
   /// </summary>
   public void Clear()
   {
      BaseCollection.Clear();
   }

   #endregion
   #region ICoreAdd members

   /// <summary>
   /// Adds a new item into the collection.
   /// </summary>
   /// <param name="item">Object to add.</param>
   public void Add(TItem item)
   {
      // The public Add returns nothing; the explicit ICoreList Add below also returns the index of
      // the new item.
      BaseCollection.Add(item);
   }
   int ICoreList<TItem>.Add(TItem item)
   {
      // The cast selects the base collection's index-returning Add instead of its void overload.
      return ((ICoreList<TItem>)BaseCollection).Add(item);
   }

   /// <summary>
   /// Adds all items of a collection to the collection.
   /// </summary>
   /// <param name="items">Collection with items to add.</param>
   /// <exception cref="ArgumentNullException"><paramref name="items"/> is <see langword="null"/>.</exception>
   public void AddRange(IEnumerable<TItem> items)
   {
      // A null sequence is rejected by the base collection, as documented above.
      BaseCollection.AddRange(items);
   }

   #endregion
   #region ICoreInsert members

   /// <summary>
   /// Inserts an item at a specified position.
   /// </summary>
   /// <param name="index">The index at which the object should be inserted.</param>
   /// <param name="item">The object to insert.</param>
   public void Insert(int index, TItem item)
   {
      BaseCollection.Insert(index, item);
   }

   /// <summary>
   /// Inserts a collection at a specified position.
   /// </summary>
   /// <param name="index">The index at which the collection should be inserted.</param>
   /// <param name="items">The collection of items to insert.</param>
   public void InsertRange(int index, IEnumerable<TItem> items)
   {
      BaseCollection.InsertRange(index, items);
   }

   #endregion
   #region ICoreRemove members

   /// <summary>
   /// Removes an item at a specified position.
   /// </summary>
   /// <param name="index">The index of the item that should be removed.</param>
   public void RemoveAt(int index)
   {
      BaseCollection.RemoveAt(index);
   }

   /// <summary>
   /// Removes the first occurrence of a specific object from the collection.
   /// </summary>
   /// <param name="item">Item to remove.</param>
   /// <returns><see langword="true"/> if any list changes have occurred, otherwise <see langword="false"/>.</returns>
   public bool Remove(TItem item)
   {
      // Returns false when no matching item exists, so the collection stays unchanged.
      return BaseCollection.Remove(item);
   }

   /// <summary>
   /// Removes the first occurrences of a specific range of objects from the collection and returns the number of removed items.
   /// </summary>
   /// <param name="items">Item range to remove.</param>
   /// <returns>The number of removed items.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="items"/> is <see langword="null"/>.</exception>
   public int RemoveRange(IEnumerable<TItem> items)
   {
      // Each item in the sequence removes at most one first occurrence; the result counts only the
      // items actually removed.
      return BaseCollection.RemoveRange(items);
   }

   /// <summary>
   /// Removes a range of items according to a specific criterion.
   /// </summary>
   /// <param name="index">The zero-based starting index of the range of elements to remove.</param>
   /// <param name="count">The number of elements to remove.</param>
   /// <exception cref="ArgumentOutOfRangeException">Index is less than 0.<br/>
   /// -or-<br/>
   /// Count is less than 0.</exception>
   /// <exception cref="ArgumentException">index and count do not specify a valid range in the System.Collections.Generic.List&lt;T&gt;.</exception>
   public void RemoveRange(int index, int count)
   {
      BaseCollection.RemoveRange(index, count);
   }

   /// <summary>
   /// Removes a range of items according to a specific criterion and returns the number of removed items.
   /// </summary>
   /// <param name="predicate">The <see cref="Predicate{T}"/> delegate that defines the conditions of the elements to remove.</param>
   /// <returns>The number of removed items.</returns>
   /// <exception cref="ArgumentNullException">match is <see langword="null"/>.</exception>
   public int RemoveAll(Predicate<TItem> predicate)
   {
      return BaseCollection.RemoveAll(predicate);
   }

   /// <summary>
   /// Removes the first occurrence in the collection which matches a specific criterion.
   /// </summary>
   /// <param name="predicate">The <see cref="Predicate{T}"/> delegate that defines the conditions of the elements to remove.</param>
   /// <returns><see langword="true"/> if any list changes have occurred, otherwise <see langword="false"/>.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="predicate"/> is a <see langword="null"/> reference.</exception>
   public bool RemoveFirst(Predicate<TItem> predicate)
   {
      return BaseCollection.RemoveFirst(predicate);
   }

   /// <summary>
   /// Removes the last occurrence in the collection which matches a specific criterion.
   /// </summary>
   /// <param name="predicate">The <see cref="Predicate{T}"/> delegate that defines the conditions of the elements to remove.</param>
   /// <returns><see langword="true"/> if any list changes have occurred, otherwise <see langword="false"/>.</returns>
   /// <exception cref="ArgumentNullException"><paramref name="predicate"/> is a <see langword="null"/> reference.</exception>
   public bool RemoveLast(Predicate<TItem> predicate)
   {
      return BaseCollection.RemoveLast(predicate);
   }

   #endregion

   #region ICoreMove members

   /// <summary>
   /// Moves a range of items to a new location.
   /// </summary>
   /// <param name="oldIndex">The index of the first item of the range to move. Range start position.</param>
   /// <param name="newIndex">The index of the first item of the range to move into. Range start position.</param>
   /// <remarks>if <paramref name="newIndex"/> is greater than <paramref name="oldIndex"/>, the items will shift towards the start. The items before the actual move operation shift towards the end accordingly.</remarks>
   public void Move(int oldIndex, int newIndex)
   {
      // Single-item move; the index shifting described in the remarks applies.
      BaseCollection.Move(oldIndex, newIndex);
   }

   /// <summary>
   /// Moves a range of items to a new location.
   /// </summary>
   /// <param name="oldIndex">The index of the first item of the range to move. Range start position.</param>
   /// <param name="newIndex">The index of the first item of the range to move into. Range start position.</param>
   /// <param name="count">The items to move.</param>
   /// <remarks>if <paramref name="newIndex"/> is greater than <paramref name="oldIndex"/>, the items will shift towards the start. The items before the actual move operation shift towards the end accordingly.</remarks>
   public void MoveRange(int oldIndex, int newIndex, int count)
   {
      // The whole block of count items keeps its order while the items in between shift to make
      // room.
      BaseCollection.MoveRange(oldIndex, newIndex, count);
   }

   #endregion
   #region ICoreSort members

   /// <summary>
   /// Sorts the items of the entire collection using the default comparer.
   /// </summary>
   public void Sort()
   {
      BaseCollection.Sort();
   }

   /// <summary>
   /// Sorts the items of the entire collection using the specified comparer.
   /// </summary>
   /// <param name="comparer">The <see cref="IComparer{T}"/> implementation to use when comparing items, or <see langword="null"/> to use the default comparer <see cref="Comparer{T}.Default"/>.</param>
   /// <exception cref="ArgumentOutOfRangeException"> <see cref="IComparer{T}"/> implementation has encountered an error while comparing two elements. -or- <paramref name="comparer" /> is <see langword="null" />, and the default comparer <see cref="Comparer{T}.Default" /> cannot find an implementation of the <see cref="IComparable{T}" />generic interface or the <see cref="IComparable" /> interface for type <typeparamref name="TItem" />.</exception>
   public void Sort(IComparer<TItem>? comparer)
   {
      BaseCollection.Sort(comparer);
   }

   /// <summary>
   /// Sorts the items of the entire collection using a comparison delegate.
   /// </summary>
   /// <param name="comparison">The <see cref="Comparison{T}"/> to use when comparing items.</param>
   /// <exception cref="ArgumentNullException"><paramref name="comparison"/> is <see langword="null"/>.</exception>
   public void Sort(Comparison<TItem> comparison)
   {
      BaseCollection.Sort(comparison);
   }

   /// <summary>
   /// Sorts the items of the entire collection using the default comparer.
   /// </summary>
   /// <param name="startIndex">The zero-based starting index of the range to sort.</param>
   /// <param name="count">The length of the range to sort.</param>
   public void Sort(int startIndex, int count)
   {
      BaseCollection.Sort(startIndex, count);
   }

   /// <summary>
   /// Sorts the items of the entire collection using the specified comparer.
   /// </summary>
   /// <param name="startIndex">The zero-based starting index of the range to sort.</param>
   /// <param name="count">The length of the range to sort.</param>
   /// <param name="comparer">The <see cref="IComparer{T}"/> implementation to use when comparing items, or <see langword="null"/> to use the default comparer <see cref="Comparer{T}.Default"/>.</param>
   /// <exception cref="ArgumentOutOfRangeException"><paramref name="startIndex"/> is less than 0.</exception>
   /// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is less than 0.</exception>
   /// <exception cref="ArgumentException"><paramref name="startIndex"/> and <paramref name="count"/> do not specify a valid range in the collection.</exception>
   /// <exception cref="InvalidOperationException"><paramref name="comparer"/> is <see langword="null"/>, and the default comparer <see cref="Comparer{T}.Default"/> cannot find an implementation of the <see cref="IComparable{T}"/> generic interface or the <see cref="IComparable"/> interface for type <typeparamref name="TItem"/>.</exception>
   /// <exception cref="ArgumentException">The implementation of <paramref name="comparer"/> caused an error during the sort. For example, <paramref name="comparer"/> might not return 0 when comparing an item with itself.</exception>
   public void Sort(int startIndex, int count, IComparer<TItem>? comparer)
   {
      BaseCollection.Sort(startIndex, count, comparer);
   }

   /// <summary>
   /// Sorts the items of the entire collection using the specified comparer.
   /// </summary>
   /// <param name="startIndex">The zero-based starting index of the range to sort.</param>
   /// <param name="count">The length of the range to sort.</param>
   /// <param name="comparison">The <see cref="Comparison{T}"/> to use when comparing items.</param>
   /// <exception cref="ArgumentOutOfRangeException"><paramref name="startIndex"/> is less than 0.</exception>
   /// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is less than 0.</exception>
   /// <exception cref="ArgumentException"><paramref name="startIndex"/> and <paramref name="count"/> do not specify a valid range in the collection.</exception>
   /// <exception cref="ArgumentNullException"><paramref name="comparison"/> is <see langword="null"/>.</exception>
   /// <exception cref="ArgumentException">The implementation of <paramref name="comparison"/> caused an error during the sort. For example, <paramref name="comparison"/> might not return 0 when comparing an item with itself.</exception>
   public void Sort(int startIndex, int count, Comparison<TItem> comparison)
   {
      BaseCollection.Sort(startIndex, count, comparison);
   }

   #endregion

   #endregion
   #region ICoreReadOnlyObservableCollection members

   /// <summary>
   /// Determines whether the collection of type <typeparamref name="TItem"/> can be casted to type <typeparamref name="TBaseItem"/>.
   /// </summary>
   /// <typeparam name="TBaseItem">Alternative base type of the items in the collection.</typeparam>
   /// <returns><see langword="true"/> if this collection can use a different item type; otherwise, <see langword="false"/>.</returns>
   /// <remarks>
   /// The interface method is still callable - by typecasting this instance e.g. to <see cref="ICoreReadOnlyObservableCollection{TItem}"/>.
   /// </remarks>
   public bool CanCast<TBaseItem>()
   {
      // The check is answered by the base collection; the public method exists so that this
      // generic method shadows the interface one.
      return BaseCollection.CanCast<TBaseItem>();
   }

   /// <summary>
   /// Casts the entire collection to an items base type and returns a collection object that has the specified type.
   /// </summary>
   /// <typeparam name="TBaseItem">Base type of the items in the collection.</typeparam>
   /// <returns>The casted source list (this instance), if items can be casted to <typeparamref name="TBaseItem"/> and a new collection implementation that casts items on the fly otherwise.</returns>
   /// <remarks>
   /// This method can replace the <see cref="ICoreReadOnlyList{TItem}.Cast{TBaseItem}()"/> method.
   /// The original method is still callable - by typecasting this instance e.g. to <see cref="ICoreReadOnlyObservableCollection{TItem}"/>.
   /// </remarks>
   public ICoreReadOnlyObservableCollection<TBaseItem> Cast<TBaseItem>()
   {
      // Passing this instance lets the base collection return this collection itself when the cast
      // is direct, or build a wrapper around it that converts items on the fly.
      return BaseCollection.Cast<TBaseItem>(this);
   }

   #endregion
   #endregion
}
