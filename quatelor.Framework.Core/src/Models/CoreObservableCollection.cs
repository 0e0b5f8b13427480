/*
 * Chooses and builds the list behind an observable collection and turns its edits into batched
 * notifications. GetFactoryMethod hands out a delegate that creates a ValueCollection for
 * non-nullable value types and a ReferenceCollection otherwise; both derive from BaseCollection,
 * which stores items in a CoreArrayList. Mutating members suspend a relay built around
 * FlushActiveStep, change BaseItems and resume it in a finally block. Where membership or
 * positions change, they also update the subclass's per-item change counters and record the step
 * in the pending _action fields, where compatible steps merge and others collapse to Reset.
 * FlushActiveStep turns that pending state into a standard collection-changed event, a net
 * added/removed-items event and property events, then clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal static partial class CoreObservableCollection
    {
        /// <summary>
        /// Signature shared by CreateValueCollection and CreateReferenceCollection, so whichever
        /// one reflection picks can be bound to this one delegate type and called afterwards
        /// without reflection.
        /// </summary>
        internal delegate BaseCollection<TItem> BaseCollectionFactory<TItem>(
            CoreObservableCollection<TItem> owner,
            ICoreSuspendableRelayFactory suspendableRelayFactory,
            ICoreEventFactory eventFactory,
            int? capacity,
            IEqualityComparer<TItem>? equalityComparer,
            bool useWeakEvents);

        /// <summary>
        /// Reflection is needed because CreateValueCollection carries a struct constraint that an
        /// unconstrained TItem cannot satisfy at compile time; the method is looked up by name,
        /// closed over TItem and bound as a delegate. Example: int gets CreateValueCollection,
        /// while int?, string or any class gets CreateReferenceCollection.
        /// </summary>
        internal static BaseCollectionFactory<TItem> GetFactoryMethod<TItem>()
        {
            var type = typeof(TItem);
            // Nullable value types can hold null, so an int? collection goes to
            // CreateReferenceCollection, which counts null elements separately.
            var methodName = type.IsValueType && Nullable.GetUnderlyingType(type) == null ? nameof(CreateValueCollection) : nameof(CreateReferenceCollection);
            var method = typeof(CoreObservableCollection).GetMethod(methodName,
                                                                    BindingFlags.NonPublic | BindingFlags.Static);
            // Guards against GetMethod finding nothing under the chosen name; nameof keeps that
            // name in step with the two private declarations below.
            if (method == null)
            {
                throw new CoreInvalidOperationException(typeof(CoreObservableCollection), nameof(GetFactoryMethod));
            }
            // MakeGenericMethod checks the struct constraint at run time, which the value-type
            // test above already satisfies for CreateValueCollection.
            var genericMethod = method.MakeGenericMethod(type);
            // The cast holds because, once closed over TItem, both factories have exactly the
            // parameter list and return type of BaseCollectionFactory.
            return (BaseCollectionFactory<TItem>)genericMethod.CreateDelegate(typeof(BaseCollectionFactory<TItem>));
        }

        /// <summary>
        /// ReferenceCollection counts null items separately, since a Dictionary key cannot be
        /// null. It serves reference types and nullable value types.
        /// </summary>
        private static BaseCollection<TItem> CreateReferenceCollection<TItem>(
            CoreObservableCollection<TItem> owner,
            ICoreSuspendableRelayFactory suspendableRelayFactory,
            ICoreEventFactory eventFactory,
            int? capacity,
            IEqualityComparer<TItem>? equalityComparer,
            bool useWeakEvents)
        {
            return new ReferenceCollection<TItem>(owner, suspendableRelayFactory, eventFactory, capacity,
                                                  equalityComparer, useWeakEvents);
        }

        /// <summary>
        /// Reached only through GetFactoryMethod for value types that are not Nullable&lt;T&gt;;
        /// ValueCollection needs no separate null-item counter because such items can never be
        /// null.
        /// </summary>
        private static BaseCollection<TItem> CreateValueCollection<TItem>(
            CoreObservableCollection<TItem> owner,
            ICoreSuspendableRelayFactory suspendableRelayFactory,
            ICoreEventFactory eventFactory,
            int? capacity,
            IEqualityComparer<TItem>? equalityComparer,
            bool useWeakEvents)
            where TItem : struct
        {
            return new ValueCollection<TItem>(owner, suspendableRelayFactory, eventFactory, capacity, equalityComparer,
                                              useWeakEvents);
        }

        /// <summary>
        /// Edits go to BaseItems and are reported through three ICoreEvent instances, each raised
        /// with the owning CoreObservableCollection as sender. Pending notification state lives in
        /// the _action fields between flushes, while subclasses supply the per-item net-change
        /// bookkeeping through IncreaseChangeCounter, DecreaseChangeCounter and GetChangedItems.
        /// </summary>
        internal abstract class BaseCollection<TItem>
            : ICoreObservableCollection<TItem>, ICoreReadOnlyObservableCollection<TItem>, IList, INotifyCollectionChanged
        {
            /// <summary>
            /// Read straight from the relay that the public Suspend and Resume, and every mutating
            /// member, drive.
            /// </summary>
            public bool IsSuspended => _flushActiveStep.IsSuspended;

            public int Capacity
            {
                get => BaseItems.Capacity;
                // Setting Capacity changes neither membership nor order, so nothing is recorded;
                // it is still bracketed like the other edits so that Capacity and IsFull changes
                // reach FlushActiveStep's comparison against the last published values.
                set
                {
                    _flushActiveStep.Suspend();
                    try
                    {
                        BaseItems.Capacity = value;
                    }
                    finally
                    {
                        _flushActiveStep.Resume(true);
                    }
                }
            }

            public int Count => BaseItems.Count;

            public bool IsEmpty => BaseItems.IsEmpty;

            public bool IsFull => BaseItems.IsFull;

            public bool IsReadOnly => false;

            public TItem this[int index]
            {
                get => BaseItems[index];
                set
                {
                    // The old item is read before suspending, so a failing read of the index
                    // happens before the relay is touched.
                    var oldItem = BaseItems[index];
                    // Assigning the very same reference again is a no-op and raises nothing.
                    if (ReferenceEquals(oldItem, value))
                    {
                        return;
                    }
                    _flushActiveStep.Suspend();
                    try
                    {
                        BaseItems[index] = value;
                        // The old item counts as leaving and the new one as entering. Example:
                        // replacing X with Y leaves X at -1 and Y at +1; replacing X with an
                        // instance that EqualityComparer considers equal to X cancels to zero, so
                        // only the Replace action is reported.
                        DecreaseChangeCounter(oldItem);
                        IncreaseChangeCounter(value);
                        ReplacedItemAt(value, oldItem, index);
                    }
                    finally
                    {
                        _flushActiveStep.Resume(true);
                    }
                }
            }

            bool ICollection.IsSynchronized => false;

            /// <summary>
            /// Returns the owner, the same object used as event sender, rather than this inner
            /// instance.
            /// </summary>
            object ICollection.SyncRoot => _owner;

            void ICollection<TItem>.Add(TItem item)
            {
                // Discards the index that AddInternal reports, because ICollection<T>.Add returns
                // nothing.
                Add(item);
            }

            bool IList.IsFixedSize => false;

            /// <summary>
            /// The setter casts the untyped value to TItem, so a value of an incompatible type
            /// throws InvalidCastException before anything changes.
            /// </summary>
            object? IList.this[int index]
            {
                get => this[index];
                set => this[index] = (TItem)value!;
            }

            /// <summary>
            /// A value of another type cannot be in the list, so the untyped Contains and IndexOf
            /// answer false and -1 instead of throwing.
            /// </summary>
            bool IList.Contains(object? value)
            {
                if (value is TItem typedValue)
                {
                    return Contains(typedValue);
                }
                return false;
            }

            int IList.IndexOf(object? value)
            {
                if (!(value is TItem typedValue))
                {
                    return -1;
                }
                return IndexOf(typedValue);
            }

            /// <summary>
            /// Unlike ICollection&lt;TItem&gt;.Add, this returns the index the item landed at,
            /// which is the Count before the add.
            /// </summary>
            int IList.Add(object? value)
            {
                _flushActiveStep.Suspend();
                try
                {
                    return AddInternal((TItem)value!);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            void IList.Insert(int index, object? value)
            {
                Insert(index, (TItem)value!);
            }

            /// <summary>
            /// Discards Remove's result, so removing an absent value through IList is silent.
            /// </summary>
            void IList.Remove(object? value)
            {
                Remove((TItem)value!);
            }

            /// <summary>
            /// Runs as the relay's action. It translates the pending _action into standard
            /// NotifyCollectionChangedEventArgs, clears the pending fields, asks the subclass for
            /// the net added and removed items, compares the four observable properties against
            /// their last published values, and then raises events in a fixed order: the standard
            /// collection event, the net-change event, then Capacity, Count, IsEmpty and IsFull.
            /// </summary>
            private void FlushActiveStep()
            {
                NotifyCollectionChangedEventArgs? notifyCollectionChangedEventArgs = null;
                // No pending action leaves only net-change and property events to send, as after a
                // Capacity change or Trim.
                if (_action.HasValue)
                {
                    switch (_action.Value)
                    {
                        case NotifyCollectionChangedAction.Reset:
                            // Reset reuses the shared DefaultResetEventArgs instead of allocating
                            // a new one.
                            notifyCollectionChangedEventArgs = DefaultResetEventArgs;
                            break;
                        // The null-forgiving reads are backed by the recorders: whenever Add,
                        // Replace or Move is pending, _actionNewItems was set, and whenever Remove
                        // or Replace is pending, _actionOldItems was set.
                        case NotifyCollectionChangedAction.Add:
                        {
                            var newItems = _actionNewItems!;
                            notifyCollectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItems, _actionStartingIndex);
                        }
                            break;
                        case NotifyCollectionChangedAction.Remove:
                        {
                            var oldItems = _actionOldItems!;
                            notifyCollectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItems, _actionStartingIndex);
                        }
                            break;
                        case NotifyCollectionChangedAction.Replace:
                        {
                            var newItems = _actionNewItems!;
                            var oldItems = _actionOldItems!;
                            notifyCollectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems, _actionStartingIndex);
                        }
                            break;
                        case NotifyCollectionChangedAction.Move:
                        {
                            var newItems = _actionNewItems!;
                            // Move carries the moved items, the index where they now start, and
                            // the index they came from.
                            notifyCollectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, newItems, _actionStartingIndex, _actionOldIndex);
                        }
                            break;
                    }
                }
                // Pending fields are cleared before any handler runs, so edits made from inside a
                // handler record into a fresh step instead of merging into the one being
                // published.
                _action = null;
                _actionStartingIndex = -1;
                _actionOldIndex = -1;
                _actionNewItems = null;
                _actionOldItems = null;

                // Handler presence is sampled once, before any event is raised.
                var hasNetCollectionChangedHandlers = HasNetCollectionChangedHandlers();
                var hasPropertyChangedHandlers = HasPropertyChangedHandlers();

                // Called whether or not anyone listens; the subclass clears its counters when it
                // reports changes and also when no CoreCollectionChanged handler is attached.
                var arePropertiesChanged = GetChangedItems(out var addedItems, out var removedItems);

                var isCapacityChanged = false;
                var isCountChanged = false;
                var isEmptyChanged = false;
                var isFullChanged = false;
                // Changes are detected only when someone listens; otherwise the snapshot is just
                // refreshed, so a handler attached later is not told about earlier changes.
                // Example: Count published as 3, two items added with no listener, snapshot
                // becomes 5; a new listener then gets a Count event only once Count differs from
                // 5.
                if (hasPropertyChangedHandlers)
                {
                    var capacity = Capacity;
                    isCapacityChanged = _lastPublishedCapacity != capacity;
                    _lastPublishedCapacity = capacity;
                    var count = Count;
                    isCountChanged = _lastPublishedCount != count;
                    _lastPublishedCount = count;
                    var isEmpty = IsEmpty;
                    isEmptyChanged = _lastPublishedIsEmpty != isEmpty;
                    _lastPublishedIsEmpty = isEmpty;
                    var isFull = IsFull;
                    isFullChanged = _lastPublishedIsFull != isFull;
                    _lastPublishedIsFull = isFull;
                }
                else
                {
                    _lastPublishedCapacity = Capacity;
                    _lastPublishedCount = Count;
                    _lastPublishedIsEmpty = IsEmpty;
                    _lastPublishedIsFull = IsFull;
                }

                // A pending step, Reset included, is dropped when no standard handler is attached,
                // because the pending fields were already cleared above.
                if (hasNetCollectionChangedHandlers && notifyCollectionChangedEventArgs != null)
                {
                    OnCollectionChanged(notifyCollectionChangedEventArgs);
                }

                // Sent independently of the pending action, so a Reset is followed by this event
                // when membership changed; a pure Move or Sort leaves every counter at zero and
                // sends none.
                if (arePropertiesChanged)
                {
                    OnCollectionChanged(new CoreNotifyCollectionChangedEventArgs<TItem>(addedItems!, removedItems!));
                }

                // Each property event uses its shared args instance and is raised only for a value
                // that differs from the previous snapshot.
                if (hasPropertyChangedHandlers)
                {
                    if (isCapacityChanged)
                    {
                        OnPropertyChanged(CapacityPropertyChangedEventArgs);
                    }
                    if (isCountChanged)
                    {
                        OnPropertyChanged(CountPropertyChangedEventArgs);
                    }
                    if (isEmptyChanged)
                    {
                        OnPropertyChanged(IsEmptyPropertyChangedEventArgs);
                    }
                    if (isFullChanged)
                    {
                        OnPropertyChanged(IsFullPropertyChangedEventArgs);
                    }
                }
            }

            /// <summary>
            /// Merges a single insertion into the pending step. A pending Add grows when the new
            /// index lies inside or right after its range; anything else becomes Reset, which then
            /// absorbs every later step until the flush. Example: pending Add at start 5 holding
            /// two items (indices 5 and 6); an insert at 7 appends, an insert at 5 goes to position
            /// 0 with the start unchanged, and an insert at 4 or 8 gives Reset.
            /// </summary>
            private void AddedItemAt(TItem item, int index)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Add;
                    _actionStartingIndex = index;
                    _actionNewItems = new CoreArrayList<TItem>();
                    _actionNewItems.Add(item);
                }
                else
                {
                    switch (_action!.Value)
                    {
                        case NotifyCollectionChangedAction.Add:
                            if (index >= _actionStartingIndex && index <= _actionStartingIndex + _actionNewItems!.Count)
                            {
                                _actionNewItems.Insert(index - _actionStartingIndex, item);
                            }
                            else
                            {
                                _action = NotifyCollectionChangedAction.Reset;
                            }
                            break;
                        default:
                            _action = NotifyCollectionChangedAction.Reset;
                            break;
                    }
                }
            }

            /// <summary>
            /// Same merge rule as AddedItemAt for a block of items starting at index; count only
            /// presizes the pending list when nothing is pending yet.
            /// </summary>
            private void AddedItemsAt(IEnumerable<TItem> items, int index, int count)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Add;
                    _actionStartingIndex = index;
                    _actionNewItems = new CoreArrayList<TItem>(count);
                    _actionNewItems.AddRange(items);
                }
                else
                {
                    switch (_action!.Value)
                    {
                        case NotifyCollectionChangedAction.Add:
                            if (index >= _actionStartingIndex && index <= _actionStartingIndex + _actionNewItems!.Count)
                            {
                                _actionNewItems.InsertRange(index - _actionStartingIndex, items);
                            }
                            else
                            {
                                _action = NotifyCollectionChangedAction.Reset;
                            }
                            break;
                        default:
                            _action = NotifyCollectionChangedAction.Reset;
                            break;
                    }
                }
            }

            /// <summary>
            /// Captures the items about to be removed, so it must run while they are still in
            /// BaseItems; Clear calls it just before BaseItems.Clear. A pending step other than
            /// Remove becomes Reset.
            /// </summary>
            private void WillRemoveRange(int index, int count)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Remove;
                    _actionStartingIndex = index;
                    var actionOldItems = new CoreArrayList<TItem>(count);
                    _actionOldItems = actionOldItems;

                    for (var i = 0; i < count; i++)
                    {
                        actionOldItems.Add(BaseItems[index + i]);
                    }
                }
                else if (_action!.Value != NotifyCollectionChangedAction.Remove)
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
                else if (index <= _actionStartingIndex && index + count >= _actionStartingIndex - 1)
                {
                    // Items between index and the pending start are put in front of the pending
                    // ones and the start moves back to index; the rest of the range is then
                    // appended.
                    var prependCount = _actionStartingIndex - index;
                    if (prependCount > 0)
                    {
                        for (var i = 0; i < prependCount; i++)
                        {
                            _actionOldItems!.Insert(i, BaseItems[index + i]);
                        }
                        _actionStartingIndex = index;
                        index += prependCount;
                        count -= prependCount;
                    }

                    for (var i = 0; i < count; i++)
                    {
                        _actionOldItems!.Add(BaseItems[index + i]);
                    }
                }
                else
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
            }

            /// <summary>
            /// Merges a single removal into a pending Remove. Removing again at the pending start
            /// appends, since later items slide down into that slot; removing the item just before
            /// the start prepends and moves the start back. Example: pending Remove at 3 holding
            /// [a]; a removal at 3 gives [a, b] at 3, then a removal at 2 gives [c, a, b] at 2. Any
            /// other index, or any other pending action, becomes Reset.
            /// </summary>
            private void RemovedItemAt(TItem item, int index)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Remove;
                    _actionStartingIndex = index;
                    _actionOldItems = new CoreArrayList<TItem>(0);
                    _actionOldItems.Add(item);
                }
                else if (_action!.Value != NotifyCollectionChangedAction.Remove)
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
                else if (_actionStartingIndex == index)
                {
                    _actionOldItems!.Add(item);
                }
                else if (_actionStartingIndex == index + 1)
                {
                    _actionOldItems!.Insert(0, item);
                    _actionStartingIndex--;
                }
                else
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
            }

            /// <summary>
            /// Block form of RemovedItemAt; items holds the removed values in their old order and
            /// count is their number.
            /// </summary>
            private void RemovedItemsAt(TItem[] items, int index, int count)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Remove;
                    _actionStartingIndex = index;
                    _actionOldItems = new CoreArrayList<TItem>(count);
                    _actionOldItems.AddRange(items);
                }
                else if (_action!.Value != NotifyCollectionChangedAction.Remove)
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
                else if (_actionStartingIndex == index)
                {
                    // A block removed at the pending start sat after the items removed earlier, so
                    // it is appended.
                    _actionOldItems!.AddRange(items);
                }
                else if (_actionStartingIndex == index + count)
                {
                    _actionOldItems!.InsertRange(0, items);
                    // Prepending a block of count items moves the start back by count. The
                    // contiguity test above matches only when the new block ends directly in
                    // front of the pending one.
                    _actionStartingIndex -= count;
                }
                else
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
            }

            /// <summary>
            /// Merges an indexer assignment into a pending Replace, keeping old and new values side
            /// by side so the published event can list both; a replacement directly before or after
            /// the pending range widens it. Example: pending Replace at 4 with one pair; assigning
            /// index 5 appends, while assigning index 3 prepends and moves the start to 3.
            /// </summary>
            private void ReplacedItemAt(TItem newItem, TItem oldItem, int index)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Replace;
                    _actionStartingIndex = index;
                    _actionOldItems = new CoreArrayList<TItem>();
                    _actionNewItems = new CoreArrayList<TItem>();
                    _actionOldItems.Add(oldItem);
                    _actionNewItems.Add(newItem);
                }
                else if (_action!.Value != NotifyCollectionChangedAction.Replace)
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
                else if (index == _actionStartingIndex - 1)
                {
                    _actionOldItems!.Insert(0, oldItem);
                    _actionNewItems!.Insert(0, newItem);
                    _actionStartingIndex--;
                }
                else if (index == _actionStartingIndex + _actionNewItems!.Count)
                {
                    _actionOldItems!.Add(oldItem);
                    _actionNewItems.Add(newItem);
                }
                else if (index >= _actionStartingIndex && index < _actionNewItems!.Count)
                {
                    var newIndex = index - _actionStartingIndex;
                    _actionNewItems[newIndex] = newItem;
                }
                else
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
            }

            /// <summary>
            /// A Move can only be published on its own: it is recorded when nothing is pending, any
            /// pending step turns it into Reset, and any later step also turns a pending Move into
            /// Reset.
            /// </summary>
            private void MovedItem(TItem item, int oldIndex, int newIndex)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Move;
                    _actionStartingIndex = newIndex;
                    _actionOldIndex = oldIndex;
                    _actionNewItems = new CoreArrayList<TItem>();
                    _actionNewItems.Add(item);
                }
                else
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
            }

            /// <summary>
            /// Block form of MovedItem; newIndex is where the first moved item ends up and oldIndex
            /// is where it started.
            /// </summary>
            private void MovedItems(IReadOnlyCollection<TItem> items, int oldIndex, int newIndex)
            {
                if (!_action.HasValue)
                {
                    _action = NotifyCollectionChangedAction.Move;
                    _actionStartingIndex = newIndex;
                    _actionOldIndex = oldIndex;
                    _actionNewItems = new CoreArrayList<TItem>(items.Count);
                    _actionNewItems.AddRange(items);
                }
                else
                {
                    _action = NotifyCollectionChangedAction.Reset;
                }
            }

            /// <summary>
            /// Exposes the same relay the mutating members use, so a caller can bracket several
            /// edits and end them with Resume.
            /// </summary>
            public void Suspend()
            {
                _flushActiveStep.Suspend();
            }

            public void Resume()
            {
                _flushActiveStep.Resume();
            }

            /// <summary>
            /// Both collection-changed interface events throw on subscribe and unsubscribe;
            /// listeners attach through the internal CoreCollectionChanged and NetCollectionChanged
            /// events instead.
            /// </summary>
            event EventHandler<CoreNotifyCollectionChangedEventArgs<TItem>> ICoreNotifyCollectionChanged<TItem>.CollectionChanged
            {
                add => throw new CoreMemberAccessNotSupportedException(this, nameof(INotifyCollectionChanged.CollectionChanged));
                remove => throw new CoreMemberAccessNotSupportedException(this, nameof(INotifyCollectionChanged.CollectionChanged));
            }

            /// <summary>
            /// Called once for each item entering the list, with DecreaseChangeCounter called once
            /// for each item leaving it, so the subclass can report net membership changes at flush
            /// time. Moves and sorts call neither.
            /// </summary>
            protected abstract void IncreaseChangeCounter(TItem item);

            protected abstract void DecreaseChangeCounter(TItem item);

            /// <summary>
            /// Returns false when there is nothing to report or no CoreCollectionChanged handler;
            /// otherwise it fills the lists with the net added and removed items and returns true.
            /// </summary>
            protected abstract bool GetChangedItems(out List<TItem>? addedItems, out List<TItem>? removedItems);

            protected bool HasCoreCollectionChangedHandlers()
            {
                return CoreCollectionChanged.HasHandlers;
            }

            protected BaseCollection(CoreObservableCollection<TItem> owner,
                                     ICoreSuspendableRelayFactory suspendableRelayFactory,
                                     ICoreEventFactory eventFactory,
                                     int? capacity,
                                     IEqualityComparer<TItem>? equalityComparer,
                                     bool useWeakEvents)
            {
                // All three events share one options value, so useWeakEvents applies to each of
                // them.
                var options = CoreEventOptions.Default.Weak(useWeakEvents);
                CoreCollectionChanged = eventFactory.CreateEvent<CoreNotifyCollectionChangedEventArgs<TItem>>(options);
                NetCollectionChanged = eventFactory.CreateEvent<NotifyCollectionChangedEventArgs>(options);
                PropertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(options);
                // Used by the subclasses' counting dictionaries to decide which items cancel out;
                // BaseItems is built without it.
                EqualityComparer = equalityComparer ?? EqualityComparer<TItem>.Default;
                // A null capacity falls back to CoreArrayList's constructor with capacity 0.
                BaseItems = capacity != null ? new CoreArrayList<TItem>(capacity.Value) : new CoreArrayList<TItem>(0);
                _owner = owner;
                _eventFactory = eventFactory;
                // The read-only view is created on the first AsReadOnly call and then shared by
                // all four AsReadOnly members.
                _readOnlyCollection = new Lazy<CoreReadOnlyObservableCollection<TItem>>(() => new CoreReadOnlyObservableCollection<TItem>(this));
                // FlushActiveStep is handed to the relay here, which ties every Suspend/Resume
                // bracket to the notification logic.
                _flushActiveStep = suspendableRelayFactory.CreateActionRelay(FlushActiveStep);
                // Starting snapshot, so the first flush compares against the constructed state.
                _lastPublishedCapacity = BaseItems.Capacity;
                _lastPublishedCount = BaseItems.Count;
                _lastPublishedIsEmpty = BaseItems.IsEmpty;
                _lastPublishedIsFull = BaseItems.IsFull;
                _action = null;
                _actionStartingIndex = -1;
                _actionOldIndex = -1;
                _actionNewItems = null;
                _actionOldItems = null;
            }

            private readonly CoreObservableCollection<TItem> _owner;
            private readonly ICoreEventFactory _eventFactory;
            private readonly Lazy<CoreReadOnlyObservableCollection<TItem>> _readOnlyCollection;
            private readonly ICoreActionRelay _flushActiveStep;
            /// <summary>
            /// Pending step since the last flush: null for none, otherwise the action to publish.
            /// _actionStartingIndex and the two item lists describe its range, _actionOldIndex is
            /// used only by Move, and Reset carries no items.
            /// </summary>
            private NotifyCollectionChangedAction? _action;
            private int _actionStartingIndex;
            private int _actionOldIndex;
            private CoreArrayList<TItem>? _actionNewItems;
            private CoreArrayList<TItem>? _actionOldItems;
            /// <summary>
            /// Values last seen by FlushActiveStep, used to raise a property event only when a
            /// value actually differs.
            /// </summary>
            private int _lastPublishedCapacity;
            private int _lastPublishedCount;
            private bool _lastPublishedIsEmpty;
            private bool _lastPublishedIsFull;

            /// <summary>
            /// Both OnCollectionChanged overloads and OnPropertyChanged raise with _owner as
            /// sender, so handlers never see this inner object.
            /// </summary>
            protected void OnCollectionChanged(CoreNotifyCollectionChangedEventArgs<TItem> e)
            {
                CoreCollectionChanged.Invoke(_owner, e);
            }

            event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
            {
                add => throw new CoreMemberAccessNotSupportedException(this, nameof(INotifyCollectionChanged.CollectionChanged));
                remove => throw new CoreMemberAccessNotSupportedException(this, nameof(INotifyCollectionChanged.CollectionChanged));
            }

            internal ICoreEvent<CoreNotifyCollectionChangedEventArgs<TItem>> CoreCollectionChanged { get; }

            internal ICoreEvent<NotifyCollectionChangedEventArgs> NetCollectionChanged { get; }

            protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                NetCollectionChanged.Invoke(_owner, e);
            }

            /// <summary>
            /// INotifyPropertyChanged.PropertyChanged also throws; the internal property of the
            /// same name is where listeners subscribe.
            /// </summary>
            event PropertyChangedEventHandler? INotifyPropertyChanged.PropertyChanged
            {
                add => throw new CoreMemberAccessNotSupportedException(this, nameof(PropertyChanged));
                remove => throw new CoreMemberAccessNotSupportedException(this, nameof(PropertyChanged));
            }

            internal ICoreEvent<PropertyChangedEventArgs> PropertyChanged { get; }

            protected void OnPropertyChanged(PropertyChangedEventArgs e)
            {
                PropertyChanged.Invoke(_owner, e);
            }

            protected bool HasNetCollectionChangedHandlers()
            {
                return NetCollectionChanged.HasHandlers;
            }

            protected bool HasPropertyChangedHandlers()
            {
                return PropertyChanged.HasHandlers;
            }

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="IEnumerator"/> object that can be used to iterate through the collection.
            /// </returns>
            public IEnumerator<TItem> GetEnumerator()
            {
                return BaseItems.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return BaseItems.GetEnumerator();
            }

            protected CoreArrayList<TItem> BaseItems { get; }

            /// <summary>
            /// All AsReadOnly variants return the one lazily created wrapper, whichever interface
            /// they are called through.
            /// </summary>
            internal CoreReadOnlyObservableCollection<TItem> AsReadOnly()
            {
                return _readOnlyCollection.Value;
            }

            IReadOnlyList<TItem> ICoreAsReadOnlyList<TItem>.AsReadOnly()
            {
                return _readOnlyCollection.Value;
            }

            ICoreReadOnlyObservableCollection<TItem> ICoreObservableCollection<TItem>.AsReadOnly()
            {
                return _readOnlyCollection.Value;
            }

            ICoreReadOnlyList<TItem> ICoreList<TItem>.AsReadOnly()
            {
                return _readOnlyCollection.Value;
            }

            /// <summary>
            /// Copy, search, range and enumeration members forward straight to BaseItems and never
            /// touch the relay or the pending state.
            /// </summary>
            public void CopyTo(int index, Array array, int arrayIndex, int count)
            {
                BaseItems.CopyTo(index, array, arrayIndex, count);
            }

            public void CopyTo(Array array, int arrayIndex)
            {
                BaseItems.CopyTo(array, arrayIndex);
            }

            public void CopyTo(Array array)
            {
                BaseItems.CopyTo(array);
            }

            public void CopyTo(int index, TItem[] array, int arrayIndex, int count)
            {
                BaseItems.CopyTo(index, array, arrayIndex, count);
            }

            public void CopyTo(TItem[] array, int arrayIndex)
            {
                BaseItems.CopyTo(array, arrayIndex);
            }

            public void CopyTo(TItem[] array)
            {
                BaseItems.CopyTo(array);
            }

            public ICoreArrayList<TItem> GetRange(int index, int count)
            {
                return BaseItems.GetRange(index, count);
            }

            public int ForEach(Action<TItem> itemCallback)
            {
                return BaseItems.ForEach(itemCallback);
            }

            public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem)
            {
                return BaseItems.ForEach(itemCallback, skipItem);
            }

            public int ForEach(Action<TItem> itemCallback, Func<TItem, bool>? skipItem, Func<bool> breakCondition,
                               out bool cancelled)
            {
                return BaseItems.ForEach(itemCallback, skipItem, breakCondition, out cancelled);
            }

            public int ForEach(Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
            {
                return BaseItems.ForEach(itemCallback, breakCondition, out cancelled);
            }

            public int ForEach(Func<TItem, bool> itemCallback, Func<bool>? breakCondition, out bool cancelled)
            {
                return BaseItems.ForEach(itemCallback, breakCondition, out cancelled);
            }

            public int ForEach(Func<TItem, bool> itemCallback)
            {
                return BaseItems.ForEach(itemCallback);
            }

            protected IEqualityComparer<TItem> EqualityComparer { get; }

            public bool Contains(TItem item)
            {
                return BaseItems.Contains(item);
            }

            public int IndexOf(TItem item)
            {
                return BaseItems.IndexOf(item);
            }

            public int IndexOf(TItem item, int startIndex, int count)
            {
                return BaseItems.IndexOf(item, startIndex, count);
            }

            public int LastIndexOf(TItem item)
            {
                return BaseItems.LastIndexOf(item);
            }

            public int LastIndexOf(TItem item, int startIndex, int count)
            {
                return BaseItems.LastIndexOf(item, startIndex, count);
            }

            /// <summary>
            /// Trim changes only storage size, so nothing is recorded; the bracket lets
            /// FlushActiveStep publish any resulting Capacity and IsFull changes.
            /// </summary>
            public void Trim()
            {
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Trim();
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            public void Trim(int minimumCapacity)
            {
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Trim(minimumCapacity);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// An empty list returns before the relay is touched. Counters are lowered for every
            /// item and the whole range is captured by WillRemoveRange before BaseItems.Clear,
            /// since afterwards the items are gone. Example: clearing [a, b] with nothing pending
            /// records Remove at 0 with [a, b] and leaves a and b at -1.
            /// </summary>
            public void Clear()
            {
                if (BaseItems.Count == 0)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    var count = BaseItems.Count;
                    for (var i = count - 1; i >= 0; i--)
                    {
                        DecreaseChangeCounter(BaseItems[i]);
                    }
                    WillRemoveRange(0, count);
                    BaseItems.Clear();
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            public void Add(TItem item)
            {
                _flushActiveStep.Suspend();
                try
                {
                    AddInternal(item);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Same body as Add, but ICoreList's version reports the index from AddInternal.
            /// </summary>
            int ICoreList<TItem>.Add(TItem item)
            {
                _flushActiveStep.Suspend();
                try
                {
                    return AddInternal(item);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Appends at the old Count, then counts the item and records the step, the same order
            /// the other edits use. Example: Count 4 gives index 4, and a following Add at 5
            /// extends the same pending Add.
            /// </summary>
            private int AddInternal(TItem item)
            {
                var index = BaseItems.Count;
                BaseItems.Add(item);
                IncreaseChangeCounter(item);
                AddedItemAt(item, index);
                return index;
            }

            /// <summary>
            /// Empty list input returns early, and the finally still runs, resuming with isOk
            /// false. List inputs are added in one block and recorded as one step; other
            /// enumerables are walked once and each element goes through AddInternal, whose
            /// consecutive indices merge into a single pending Add.
            /// </summary>
            public void AddRange(IEnumerable<TItem> items)
            {
                if (items == null)
                {
                    throw new ArgumentNullException(nameof(items));
                }
                var isOk = false;
                _flushActiveStep.Suspend();
                try
                {
                    // IReadOnlyList is tested first, so a type implementing both interfaces takes
                    // this path.
                    if (items is IReadOnlyList<TItem> readOnlyList)
                    {
                        var itemCount = readOnlyList.Count;
                        if (itemCount == 0)
                        {
                            return;
                        }
                        var index = BaseItems.Count;
                        BaseItems.AddRange(readOnlyList);
                        for (var i = 0; i < itemCount; i++)
                        {
                            IncreaseChangeCounter(readOnlyList[i]);
                        }
                        // isOk is set once BaseItems and the counters are updated, before the step
                        // is recorded.
                        isOk = true;
                        AddedItemsAt(readOnlyList, index, itemCount);
                    }
                    else if (items is IList<TItem> list)
                    {
                        var itemCount = list.Count;
                        if (itemCount == 0)
                        {
                            return;
                        }
                        var index = BaseItems.Count;
                        BaseItems.AddRange(list);
                        for (var i = 0; i < itemCount; i++)
                        {
                            IncreaseChangeCounter(list[i]);
                        }
                        isOk = true;
                        AddedItemsAt(list, index, itemCount);
                    }
                    else
                    {
                        foreach (var item in items)
                        {
                            isOk = true;
                            AddInternal(item);
                        }
                    }
                }
                finally
                {
                    _flushActiveStep.Resume(isOk);
                }
            }

            public void Insert(int index, TItem item)
            {
                _flushActiveStep.Suspend();
                try
                {
                    InsertInternal(index, item);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Insert counterpart of AddInternal with the same three steps: change BaseItems, count
            /// the item, record the step.
            /// </summary>
            private void InsertInternal(int index, TItem item)
            {
                BaseItems.Insert(index, item);
                IncreaseChangeCounter(item);
                AddedItemAt(item, index);
            }

            /// <summary>
            /// Same structure as AddRange but at index. In the enumerable path index advances after
            /// each insert, which keeps the input order and places each item right after the
            /// previous one, so the pending Add stays contiguous. Example: InsertRange(2, [x, y])
            /// inserts x at 2, then y at 3.
            /// </summary>
            public void InsertRange(int index, IEnumerable<TItem> items)
            {
                if (items == null)
                {
                    throw new ArgumentNullException(nameof(items));
                }
                var isOk = false;
                _flushActiveStep.Suspend();
                try
                {
                    if (items is IReadOnlyList<TItem> readOnlyList)
                    {
                        var itemCount = readOnlyList.Count;
                        if (itemCount == 0)
                        {
                            return;
                        }
                        BaseItems.InsertRange(index, readOnlyList);
                        for (var i = 0; i < itemCount; i++)
                        {
                            IncreaseChangeCounter(readOnlyList[i]);
                        }
                        isOk = true;
                        AddedItemsAt(items, index, itemCount);
                    }
                    else if (items is IList<TItem> list)
                    {
                        var itemCount = list.Count;
                        if (itemCount == 0)
                        {
                            return;
                        }
                        BaseItems.InsertRange(index, list);
                        for (var i = 0; i < itemCount; i++)
                        {
                            IncreaseChangeCounter(list[i]);
                        }
                        isOk = true;
                        AddedItemsAt(items, index, itemCount);
                    }
                    else
                    {
                        foreach (var item in items)
                        {
                            isOk = true;
                            InsertInternal(index++, item);
                        }
                    }
                }
                finally
                {
                    _flushActiveStep.Resume(isOk);
                }
            }

            /// <summary>
            /// Reading the item first makes an invalid index fail before the relay is suspended;
            /// the private Remove does the work.
            /// </summary>
            public void RemoveAt(int index)
            {
                var item = BaseItems[index];
                _flushActiveStep.Suspend();
                try
                {
                    Remove(item, index);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Removes only the first occurrence found by IndexOf; a missing item returns false
            /// without touching the relay.
            /// </summary>
            public bool Remove(TItem item)
            {
                var index = BaseItems.IndexOf(item);
                if (index == -1)
                {
                    return false;
                }
                _flushActiveStep.Suspend();
                try
                {
                    Remove(item, index);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
                return true;
            }

            /// <summary>
            /// Shared removal step: drop from BaseItems, count the item as leaving, record the
            /// step. Callers must pass the item that actually sits at index.
            /// </summary>
            private void Remove(TItem item, int index)
            {
                BaseItems.RemoveAt(index);
                DecreaseChangeCounter(item);
                RemovedItemAt(item, index);
            }

            /// <summary>
            /// A count of zero or less returns before the index checks, so RemoveRange(-1, 0) does
            /// nothing. Otherwise index must be below Count and index + count must not pass it.
            /// Example: Count 5, index 3, count 3 throws on count, which may be at most 2.
            /// </summary>
            public void RemoveRange(int index, int count)
            {
                if (count <= 0)
                {
                    return;
                }
                if (index < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                }
                if (index >= Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(index), index, Count);
                }
                if (index + count > Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(count), count, Count - index);
                }

                _flushActiveStep.Suspend();
                try
                {
                    // Items are copied out first so RemovedItemsAt gets them in their original
                    // order, while removal runs from the end so positions not yet removed stay
                    // valid. Example: index 2, count 3 removes positions 4, 3 and then 2.
                    var items = new TItem[count];
                    BaseItems.CopyTo(index, items, 0, count);
                    for (var i = count - 1; i >= 0; i--)
                    {
                        BaseItems.RemoveAt(index + i);
                        DecreaseChangeCounter(items[i]);
                    }
                    RemovedItemsAt(items, index, count);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            public int RemoveRange(IEnumerable<TItem> items)
            {
                if (items == null)
                {
                    throw new ArgumentNullException(nameof(items));
                }

                var isOk = false;
                _flushActiveStep.Suspend();
                try
                {
                    // Enumerable.Count with a predicate calls Remove once per input element and
                    // counts the true results; each call removes one first occurrence, so an
                    // element listed twice can remove two equal items. Each successful Remove
                    // suspends and resumes the relay inside this outer suspension, and isOk stays
                    // false when nothing was removed.
                    var removedNumber = items.Count(Remove);
                    isOk = removedNumber != 0;
                    return removedNumber;
                }
                finally
                {
                    _flushActiveStep.Resume(isOk);
                }
            }

            /// <summary>
            /// Walks from the end so removing index i does not shift the items still to be tested,
            /// and removes through the private Remove, so there is no nested suspension. Example:
            /// [a, b, a] with predicate x == a removes index 2, recording Remove at 2, then index
            /// 0, which is not adjacent to start 2, so the step becomes Reset.
            /// </summary>
            public int RemoveAll(Predicate<TItem> predicate)
            {
                if (predicate == null)
                {
                    throw new ArgumentNullException(nameof(predicate));
                }

                var count = BaseItems.Count;
                if (count == 0)
                {
                    return 0;
                }
                var removedNumber = 0;
                _flushActiveStep.Suspend();
                try
                {
                    for (var i = count - 1; i >= 0; i--)
                    {
                        var item = BaseItems[i];
                        if (predicate(item))
                        {
                            Remove(item, i);
                            removedNumber++;
                        }
                    }
                }
                finally
                {
                    _flushActiveStep.Resume(removedNumber != 0);
                }
                return removedNumber;
            }

            /// <summary>
            /// Finds the first match and removes it through RemoveAt, which suspends on its own;
            /// false means no item matched.
            /// </summary>
            public bool RemoveFirst(Predicate<TItem> predicate)
            {
                var index = BaseItems.FindIndex(predicate);
                if (index == -1)
                {
                    return false;
                }
                RemoveAt(index);
                return true;
            }

            /// <summary>
            /// Same as RemoveFirst, but searching from the end.
            /// </summary>
            public bool RemoveLast(Predicate<TItem> predicate)
            {
                var index = BaseItems.FindLastIndex(predicate);
                if (index == -1)
                {
                    return false;
                }
                RemoveAt(index);
                return true;
            }

            /// <summary>
            /// Both indices must lie in 0..Count-1. The item is removed and reinserted at newIndex,
            /// which is therefore its final position. Example: Move(0, 2) on [a, b, c, d] gives [b,
            /// c, a, d]. Counters are untouched because membership does not change.
            /// </summary>
            public void Move(int oldIndex, int newIndex)
            {
                if (oldIndex < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(oldIndex), oldIndex, 0);
                }
                if (oldIndex >= Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(oldIndex), oldIndex, Count - 1);
                }
                if (newIndex < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(newIndex), newIndex, 0);
                }
                if (newIndex >= Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(newIndex), newIndex, Count - 1);
                }
                if (oldIndex == newIndex)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    var item = BaseItems[oldIndex];
                    BaseItems.RemoveAt(oldIndex);
                    BaseItems.Insert(newIndex, item);
                    MovedItem(item, oldIndex, newIndex);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// All arguments are validated before the no-op check, so count 0 with an out-of-range
            /// index still throws. The block is copied, removed and reinserted at newIndex, so
            /// newIndex is where its first item ends up, and counters stay untouched. Example:
            /// MoveRange(0, 2, 2) on [a, b, c, d, e] gives [c, d, a, b, e].
            /// </summary>
            public void MoveRange(int oldIndex, int newIndex, int count)
            {
                if (count < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(count), count, 0);
                }
                if (oldIndex < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(oldIndex), oldIndex, 0);
                }
                if (oldIndex >= Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(oldIndex), oldIndex, Count - 1);
                }
                if (newIndex < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(newIndex), newIndex, 0);
                }
                if (newIndex >= Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(newIndex), newIndex, Count - 1);
                }
                var maxCount = Count - Math.Min(oldIndex, newIndex);
                if (count > maxCount)
                {
                    throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);
                }
                if (count == 0 || oldIndex == newIndex)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    var items = new TItem[count];
                    BaseItems.CopyTo(oldIndex, items, 0, count);
                    BaseItems.RemoveRange(oldIndex, count);
                    BaseItems.InsertRange(newIndex, items);
                    MovedItems(items, oldIndex, newIndex);
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Sorting can move any item anywhere, so the pending step is overwritten with Reset
            /// rather than merged, and counters stay untouched. An empty list returns before
            /// suspending.
            /// </summary>
            public void Sort()
            {
                if (Count == 0)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Sort();
                    _action = NotifyCollectionChangedAction.Reset;
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// The null check comes before the empty test, so a null comparer throws even on an
            /// empty list.
            /// </summary>
            public void Sort(IComparer<TItem> comparer)
            {
                if (comparer == null)
                {
                    throw new ArgumentNullException(nameof(comparer));
                }
                if (Count == 0)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Sort(comparer);
                    _action = NotifyCollectionChangedAction.Reset;
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            public void Sort(Comparison<TItem> comparison)
            {
                if (comparison == null)
                {
                    throw new ArgumentNullException(nameof(comparison));
                }
                if (Count == 0)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Sort(comparison);
                    _action = NotifyCollectionChangedAction.Reset;
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Range checks run before the empty test, so an out-of-range request throws even on an
            /// empty list; only the given slice is sorted, yet the whole list is reported as Reset.
            /// </summary>
            public void Sort(int startIndex, int count)
            {
                if (count > Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(count), count, Count);
                }
                if (startIndex < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
                }
                if (startIndex + count > Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, Count - count);
                }
                if (Count == 0)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Sort(startIndex, count);
                    _action = NotifyCollectionChangedAction.Reset;
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Same checks and Reset as the range overload above, plus a null check on comparer
            /// that runs first.
            /// </summary>
            public void Sort(int startIndex, int count, IComparer<TItem> comparer)
            {
                if (comparer == null)
                {
                    throw new ArgumentNullException(nameof(comparer));
                }
                if (count > Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(count), count, Count);
                }
                if (startIndex < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
                }
                if (startIndex + count > Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, Count - count);
                }
                if (Count == 0)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Sort(startIndex, count, comparer);
                    _action = NotifyCollectionChangedAction.Reset;
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Same as the IComparer range overload, taking a Comparison delegate instead.
            /// </summary>
            public void Sort(int startIndex, int count, Comparison<TItem> comparison)
            {
                if (comparison == null)
                {
                    throw new ArgumentNullException(nameof(comparison));
                }
                if (count > Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(count), count, Count);
                }
                if (startIndex < 0)
                {
                    throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
                }
                if (startIndex + count > Count)
                {
                    throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, Count - count);
                }
                if (Count == 0)
                {
                    return;
                }
                _flushActiveStep.Suspend();
                try
                {
                    BaseItems.Sort(startIndex, count, comparison);
                    _action = NotifyCollectionChangedAction.Reset;
                }
                finally
                {
                    _flushActiveStep.Resume(true);
                }
            }

            /// <summary>
            /// Only a type check: true when TBaseItem is assignable from TItem, for example object
            /// from string.
            /// </summary>
            public bool CanCast<TBaseItem>()
            {
                return typeof(TBaseItem).IsAssignableFrom(typeof(TItem));
            }

            /// <summary>
            /// The interface route always throws; casting needs a caller object, which only the
            /// internal overload receives.
            /// </summary>
            ICoreReadOnlyObservableCollection<TBaseItem> ICoreReadOnlyObservableCollection<TItem>.Cast<TBaseItem>()
            {
                throw new CoreMemberAccessNotSupportedException(this, nameof(Cast));
            }

            /// <summary>
            /// Returns the caller itself when it already implements the target interface; otherwise
            /// it builds CoreReadOnlyObservableCollection&lt;TBaseItem, TItem&gt; over this
            /// collection and the event factory. If the generic type cannot be formed from the two
            /// arguments, MakeGenericType's exception is wrapped in CoreInvalidCastException. A new
            /// wrapper is created on every call that reaches the reflection path.
            /// </summary>
            internal ICoreReadOnlyObservableCollection<TBaseItem> Cast<TBaseItem>(object caller)
            {
                if (caller == null)
                {
                    throw new ArgumentNullException(nameof(caller));
                }
                if (caller is ICoreReadOnlyObservableCollection<TBaseItem> castCaller)
                {
                    return castCaller;
                }
                Type collectionType;
                try
                {
                    collectionType = typeof(CoreReadOnlyObservableCollection<,>).MakeGenericType(typeof(TBaseItem), typeof(TItem));
                }
                catch (Exception e)
                {
                    throw new CoreInvalidCastException(typeof(TItem), typeof(TBaseItem), e);
                }
                return (ICoreReadOnlyObservableCollection<TBaseItem>)collectionType.CreateInstance(this, _eventFactory);
            }
        }

        /// <summary>
        /// Net-change counting for reference and nullable value items. A Dictionary cannot key on null, so null items
        /// are counted in a separate field.
        /// </summary>
        internal sealed class ReferenceCollection<TItem> : BaseCollection<TItem>
        {
            /// <summary>
            /// Net change per non-null item since the last flush: positive for more additions than
            /// removals, negative for the opposite. Entries that reach zero are deleted, so the
            /// dictionary holds only items with a non-zero net change.
            /// </summary>
            private readonly IDictionary<TItem, int> _changeCounterByItem;
            /// <summary>
            /// Same net change for null items, which the dictionary cannot use as a key.
            /// </summary>
            private int _changeCounterOfDefaultItem;
            /// <summary>
            /// Running totals used only to presize the lists built in GetChangedItems.
            /// </summary>
            private int _numberOfAddedItems;
            private int _numberOfRemovedItems;

            internal ReferenceCollection(CoreObservableCollection<TItem> owner,
                                         ICoreSuspendableRelayFactory suspendableRelayFactory,
                                         ICoreEventFactory eventFactory,
                                         int? capacity,
                                         IEqualityComparer<TItem>? equalityComparer,
                                         bool useWeakEvents)
                : base(owner, suspendableRelayFactory, eventFactory, capacity, equalityComparer, useWeakEvents)
            {
                // The dictionary uses the constructor's comparer, so items it considers equal
                // share one counter and can cancel each other.
                _changeCounterByItem = new Dictionary<TItem, int>(EqualityComparer);
                _changeCounterOfDefaultItem = 0;
                _numberOfAddedItems = 0;
                _numberOfRemovedItems = 0;
            }

            /// <summary>
            /// Restarts counting after a report, or when nobody listens, so the next flush sees
            /// only changes made after this one.
            /// </summary>
            private void ResetChangeCounter()
            {
                _changeCounterByItem.Clear();
                _changeCounterOfDefaultItem = 0;
                _numberOfAddedItems = 0;
                _numberOfRemovedItems = 0;
            }

            protected override void IncreaseChangeCounter(TItem item)
            {
                // Null items only move the separate counter; the totals change when it crosses
                // from -1 to 0 or from 0 to 1.
                if (item == null)
                {
                    _changeCounterOfDefaultItem++;
                    switch (_changeCounterOfDefaultItem)
                    {
                        case 0:
                            _numberOfRemovedItems--;
                            break;
                        case 1:
                            _numberOfAddedItems++;
                            break;
                    }
                }
                else
                {
                    // A first addition stores +1. An entry moving from -1 to 0 is deleted, so
                    // adding back an item removed earlier in the same batch leaves no trace.
                    // Example: remove X, then add X, and X goes to -1, then 0, and is gone.
                    if (!_changeCounterByItem.TryGetValue(item, out var changeCounter))
                    {
                        _changeCounterByItem.Add(item, 1);
                        _numberOfAddedItems++;
                    }
                    else
                    {
                        changeCounter++;
                        if (changeCounter > 0)
                        {
                            _numberOfAddedItems++;
                        }
                        else
                        {
                            _numberOfRemovedItems--;
                        }
                        if (changeCounter == 0)
                        {
                            _changeCounterByItem.Remove(item);
                        }
                        else
                        {
                            _changeCounterByItem[item] = changeCounter;
                        }
                    }
                }
            }

            /// <summary>
            /// Mirror of IncreaseChangeCounter: a first removal stores -1, and a count of +1
            /// falling to 0 is deleted, so adding and then removing an item within one batch
            /// cancels out.
            /// </summary>
            protected override void DecreaseChangeCounter(TItem item)
            {
                if (item == null)
                {
                    _changeCounterOfDefaultItem--;
                    switch (_changeCounterOfDefaultItem)
                    {
                        case -1:
                            _numberOfRemovedItems++;
                            break;
                        case 0:
                            _numberOfAddedItems--;
                            break;
                    }
                }
                else
                {
                    if (!_changeCounterByItem.TryGetValue(item, out var changeCounter))
                    {
                        _changeCounterByItem.Add(item, -1);
                        _numberOfRemovedItems++;
                    }
                    else
                    {
                        changeCounter--;
                        if (changeCounter < 0)
                        {
                            _numberOfRemovedItems++;
                        }
                        else
                        {
                            _numberOfAddedItems--;
                        }
                        if (changeCounter == 0)
                        {
                            _changeCounterByItem.Remove(item);
                        }
                        else
                        {
                            _changeCounterByItem[item] = changeCounter;
                        }
                    }
                }
            }

            /// <summary>
            /// Both early exits leave the lists null. When there is a listener, null items come
            /// first, each entry is repeated once per unit of its net change, and all counters are
            /// cleared. Example: counters X:+2 and Y:-1 give added [X, X] and removed [Y].
            /// </summary>
            protected override bool GetChangedItems(out List<TItem>? addedItems, out List<TItem>? removedItems)
            {
                addedItems = null;
                removedItems = null;
                if (_changeCounterOfDefaultItem == 0 && _changeCounterByItem.Count == 0)
                {
                    return false;
                }
                // With no CoreCollectionChanged listener the counters are discarded, so a listener
                // attached later starts from a clean slate.
                if (!HasCoreCollectionChangedHandlers())
                {
                    ResetChangeCounter();
                    return false;
                }
                if (_changeCounterOfDefaultItem > 0)
                {
                    addedItems = new List<TItem>(_numberOfAddedItems);
                    for (var i = 0; i < _changeCounterOfDefaultItem; i++)
                    {
                        // default! is null here, since only null items reach this counter.
                        addedItems.Add(default!);
                    }
                }
                else if (_changeCounterOfDefaultItem < 0)
                {
                    removedItems = new List<TItem>(_numberOfRemovedItems);
                    for (var i = _changeCounterOfDefaultItem; i < 0; i++)
                    {
                        removedItems.Add(default!);
                    }
                }
                foreach (var changeCounterItem in _changeCounterByItem)
                {
                    if (changeCounterItem.Value > 0)
                    {
                        if (addedItems == null)
                        {
                            addedItems = new List<TItem>(_numberOfAddedItems);
                        }
                        for (var i = 0; i < changeCounterItem.Value; i++)
                        {
                            addedItems.Add(changeCounterItem.Key);
                        }
                    }
                    else
                    {
                        if (removedItems == null)
                        {
                            removedItems = new List<TItem>(_numberOfRemovedItems);
                        }
                        for (var i = changeCounterItem.Value; i < 0; i++)
                        {
                            removedItems.Add(changeCounterItem.Key);
                        }
                    }
                }
                ResetChangeCounter();
                return true;
            }
        }

        /// <summary>
        /// Counts net changes like ReferenceCollection without a null counter, since a non-nullable
        /// value type has no null; equal values, as judged by EqualityComparer, share one counter.
        /// Example: adding 5 twice and removing 5 once leaves 5 at +1, reported as one added 5.
        /// </summary>
        internal sealed class ValueCollection<TItem> : BaseCollection<TItem>
            where TItem : struct
        {
            private readonly IDictionary<TItem, int> _changeCounterByItem;
            private int _numberOfAddedItems;
            private int _numberOfRemovedItems;

            internal ValueCollection(CoreObservableCollection<TItem> owner,
                                     ICoreSuspendableRelayFactory suspendableRelayFactory,
                                     ICoreEventFactory eventFactory,
                                     int? capacity,
                                     IEqualityComparer<TItem>? equalityComparer,
                                     bool useWeakEvents)
                : base(owner, suspendableRelayFactory, eventFactory, capacity, equalityComparer, useWeakEvents)
            {
                // Keyed with the constructor's comparer, as in ReferenceCollection.
                _changeCounterByItem = new Dictionary<TItem, int>(EqualityComparer);
                _numberOfAddedItems = 0;
                _numberOfRemovedItems = 0;
            }

            private void ResetChangeCounter()
            {
                _changeCounterByItem.Clear();
                _numberOfAddedItems = 0;
                _numberOfRemovedItems = 0;
            }

            /// <summary>
            /// Same rules as ReferenceCollection's non-null path. Traced case by case,
            /// _numberOfAddedItems stays equal to the sum of positive counters and
            /// _numberOfRemovedItems to the summed magnitude of the negative ones.
            /// </summary>
            protected override void IncreaseChangeCounter(TItem item)
            {
                if (!_changeCounterByItem.TryGetValue(item, out var changeCounter))
                {
                    _changeCounterByItem.Add(item, 1);
                    _numberOfAddedItems++;
                }
                else
                {
                    changeCounter++;
                    if (changeCounter > 0)
                    {
                        _numberOfAddedItems++;
                    }
                    else
                    {
                        _numberOfRemovedItems--;
                    }
                    if (changeCounter == 0)
                    {
                        _changeCounterByItem.Remove(item);
                    }
                    else
                    {
                        _changeCounterByItem[item] = changeCounter;
                    }
                }
            }

            protected override void DecreaseChangeCounter(TItem item)
            {
                if (!_changeCounterByItem.TryGetValue(item, out var changeCounter))
                {
                    _changeCounterByItem.Add(item, -1);
                    _numberOfRemovedItems++;
                }
                else
                {
                    changeCounter--;
                    if (changeCounter < 0)
                    {
                        _numberOfRemovedItems++;
                    }
                    else
                    {
                        _numberOfAddedItems--;
                    }
                    if (changeCounter == 0)
                    {
                        _changeCounterByItem.Remove(item);
                    }
                    else
                    {
                        _changeCounterByItem[item] = changeCounter;
                    }
                }
            }

            /// <summary>
            /// Same reporting as ReferenceCollection without the null step; thanks to the totals
            /// kept above, each list is presized to exactly the number of entries it receives.
            /// </summary>
            protected override bool GetChangedItems(out List<TItem>? addedItems, out List<TItem>? removedItems)
            {
                addedItems = null;
                removedItems = null;
                if (_changeCounterByItem.Count == 0)
                {
                    return false;
                }
                // Counters are discarded when nobody listens to CoreCollectionChanged, as in
                // ReferenceCollection.
                if (!HasCoreCollectionChangedHandlers())
                {
                    ResetChangeCounter();
                    return false;
                }
                foreach (var changeCounterItem in _changeCounterByItem)
                {
                    if (changeCounterItem.Value > 0)
                    {
                        if (addedItems == null)
                        {
                            addedItems = new List<TItem>(_numberOfAddedItems);
                        }
                        for (var i = 0; i < changeCounterItem.Value; i++)
                        {
                            addedItems.Add(changeCounterItem.Key);
                        }
                    }
                    else
                    {
                        if (removedItems == null)
                        {
                            removedItems = new List<TItem>(_numberOfRemovedItems);
                        }
                        for (var i = changeCounterItem.Value; i < 0; i++)
                        {
                            removedItems.Add(changeCounterItem.Key);
                        }
                    }
                }
                ResetChangeCounter();
                return true;
            }
        }
    }
}
