/*
 * Observes an items source and keeps a count of its items. Setting ItemsSource disposes the
 * previous binding token and binds the new source between the subclass's BeginBatch and
 * CommitBatch. It then raises ItemsSourceChanged and a property change. Changing Count updates
 * IsEmpty, and each property raises its own notification. The nested trackers keep one pooled node
 * per distinct item, counting its occurrences. AddItem, RemoveItem and Clear change only a pending
 * count; FlushPendingItems then turns the difference into added and removed item lists.
 * CreateTrackerFactoryCallback picks the tracker kind from the item type.
 */
using quatelor.Framework.Fluent;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace quatelor.Framework.Models;

using Components;
using Enums;
using Exceptions;
using Helpers;
using MemberTemplates;
using System.Collections.Generic;

internal abstract class CoreCollectionObserver : ICoreCollectionObserver, ICoreCollectionObserverInput
{
	#region 	static

	/// <summary>
	/// Each of these argument objects is created once in a static field and reused for every
	/// notification of its property.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly PropertyChangedEventArgs ItemsSourcePropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(ItemsSource));

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly PropertyChangedEventArgs IsBoundToSourcePropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(IsBoundToSource));

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly PropertyChangedEventArgs CountPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(Count));

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly PropertyChangedEventArgs IsEmptyPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(IsEmpty));

	/// <summary>
	/// Reflection is needed because ValueTypeTracker requires a struct constraint that an
	/// unconstrained TItem cannot satisfy at compile time. For example, int goes to
	/// CreateValueTypeTracker, while int? and string go to CreateReferenceTypeTracker, since
	/// Nullable&lt;T&gt; is a value type whose values can be null. The call throws if the named
	/// static method is not found.
	/// </summary>
	internal static procCreateTracker<TItem> CreateTrackerFactoryCallback<TItem>()
	{
		var itemType = typeof(TItem);
		var procName = itemType.IsValueType && Nullable.GetUnderlyingType(itemType) is null ? nameof(CreateValueTypeTracker) : nameof(CreateReferenceTypeTracker);
		var info = typeof(CoreCollectionObserver).GetMethod(procName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
		if (info is null) throw new CoreInvalidOperationException(typeof(CoreCollectionObserver), nameof(CreateTrackerFactoryCallback));

		// MakeGenericMethod closes the chosen method over TItem, and CreateDelegate binds it to
		// the delegate type, whose signature matches both factory methods.
		return (procCreateTracker<TItem>)info.MakeGenericMethod(itemType).CreateDelegate(typeof(procCreateTracker<TItem>));
	}

	private static BaseTracker<TItem> CreateReferenceTypeTracker<TItem>(ICoreInstancePool<CoreCollectionObserverNode<TItem>> nodePool, IEqualityComparer<TItem> equalityComparer) => new ReferenceTypeTracker<TItem>(nodePool, equalityComparer);

	private static BaseTracker<TItem> CreateValueTypeTracker<TItem>(ICoreInstancePool<CoreCollectionObserverNode<TItem>> nodePool, IEqualityComparer<TItem> equalityComparer) where TItem : struct => new ValueTypeTracker<TItem>(nodePool, equalityComparer);

	/// <summary>
	/// If the observer already produces TCustom items, it is returned under a dummy token and no
	/// wrapper is created. Otherwise a wrapper relays from TItem to TCustom, and its Cleanup is
	/// registered with the relay token.
	/// </summary>
	internal static ICoreOwnerToken<ICoreCollectionObserverOutput<TCustom>> CreateObserver<TItem, TCustom>(ICoreOwnerTokenFactory tokenFactory, ICoreEventFactory eventFactory, ICoreCollectionHelper collectionHelper, ICoreCollectionFactory collectionFactory, IEqualityComparer<TCustom> equalityComparer, bool useWeakEvents, ICoreCollectionObserverOutput<TItem> observer)
	{
		if (observer is ICoreCollectionObserverOutput<TCustom> observerAsCustom)
			return tokenFactory.DummyToken
				.WithInstance(observerAsCustom)
				.Create();

		var relayInstance = new CoreCollectionObserverOutputWrapper<TItem, TCustom>(tokenFactory, eventFactory, collectionHelper, collectionFactory, equalityComparer, useWeakEvents)
		{
			Observer = observer
		};

		return tokenFactory.RelayToken
			.WithInstance<ICoreCollectionObserverOutput<TCustom>, CoreCollectionObserverOutputWrapper<TItem, TCustom>>(relayInstance)
			.Call(CoreCollectionObserverOutputWrapper<TItem, TCustom>.Cleanup)
			.Create();
	}

	#endregion

	#region 	events

	/// <summary>
	/// A null handler throws ArgumentNullException instead of being ignored. Handlers are stored
	/// through the non-generic view of the internal event.
	/// </summary>
	public event PropertyChangedEventHandler? PropertyChanged
	{
		add => _propertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
		remove => _propertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
	}

	public event EventHandler<CoreValueChangedEventArgs<object?>> ItemsSourceChanged
	{
		add => _itemsSourceChanged.AddHandler(value);
		remove => _itemsSourceChanged.RemoveHandler(value);
	}

	#endregion

	#region 	instances

	private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;
	private readonly ICoreEvent<CoreValueChangedEventArgs<object?>> _itemsSourceChanged;

	#endregion

	#region 	properties

	protected ICoreEventFactory EventFactory { get; }
	protected bool UseWeakEvents { get; }

	/// <summary>
	/// Write-only. Assigning the same reference does nothing. Any other assignment hands both
	/// tokens to OnItemSourceBindingTokenChanged, which disposes the old one and updates
	/// IsBoundToSource.
	/// </summary>
	private ICoreOwnerToken? ItemSourceBindingToken
	{
		set
		{
			var currentToken = _itemSourceBindingToken;
			if (ReferenceEquals(currentToken, value)) return;
			_itemSourceBindingToken = value;
			OnItemSourceBindingTokenChanged(currentToken, value);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICoreOwnerToken? _itemSourceBindingToken;

	/// <summary>
	/// Reference equality decides whether anything changes, so a different but equal source object
	/// still triggers a rebind.
	/// </summary>
	public object? ItemsSource
	{
		get => _itemsSource;
		set
		{
			var oldValue = _itemsSource;
			if (ReferenceEquals(oldValue, value)) return;

			// Grouping the rebinding in one batch lets changes made while the old source is
			// released and the new one is bound be committed together.
			BeginBatch();

			try
			{
				_itemsSource = value;
				// The old token is cleared before BindItemsSource runs, so the previous source is
				// released first, even if binding then throws.
				ItemSourceBindingToken = null;
				if (value is not null) ItemSourceBindingToken = BindItemsSource(value);
			}
			finally
			{
				// CommitBatch runs even when BindItemsSource throws. In that case the events below
				// are not raised, although _itemsSource already holds the new value.
				CommitBatch();
			}

			// Notifications come only after the batch is committed, so handlers see the state
			// after binding.
			OnItemsSourceChanged(oldValue, value);
			OnPropertyChanged(ItemsSourcePropertyChangedEventArgs);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object? _itemsSource;

	public bool IsBoundToSource
	{
		get => _isBoundToSource;
		private set
		{
			if (_isBoundToSource == value) return;
			_isBoundToSource = value;
			OnPropertyChanged(IsBoundToSourcePropertyChangedEventArgs);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isBoundToSource;

	/// <summary>
	/// Setting the same value does nothing. OnCountChanged updates IsEmpty before raising Count's
	/// notification. For example, going from 0 to 3 raises IsEmpty and then Count, while going from
	/// 3 to 5 raises only Count.
	/// </summary>
	public int Count
	{
		get => _count;
		protected set
		{
			if (_count == value) return;
			_count = value;
			OnCountChanged(value);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _count;

	public bool IsEmpty
	{
		get => _isEmpty;
		private set
		{
			if (_isEmpty == value) return;
			_isEmpty = value;
			OnIsEmptyChanged();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isEmpty;

	#endregion

	#region 	construction and destruction

	protected CoreCollectionObserver(ICoreEventFactory eventFactory, bool useWeakEvents)
	{
		// Both events use the same weak or strong option.
		var eventOptions = CoreEventOptions.Default.Weak(useWeakEvents);
		_propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(eventOptions);
		_itemsSourceChanged = eventFactory.CreateEvent<CoreValueChangedEventArgs<object?>>(eventOptions);

		EventFactory = eventFactory;
		UseWeakEvents = useWeakEvents;

		// _isEmpty starts as true to match a count of 0, so the first change to a non-zero count
		// raises the IsEmpty notification.
		_count = 0;
		_isEmpty = true;
	}

	#endregion

	#region 	methods

	protected void OnPropertyChanged(PropertyChangedEventArgs e) => _propertyChanged.Invoke(this, e);

	private void OnItemsSourceChanged(object? oldValue, object? newValue) => _itemsSourceChanged.Invoke(this, new(oldValue, newValue));

	/// <summary>
	/// Exceptions from disposing the old token are swallowed, so replacing the source and updating
	/// IsBoundToSource still go ahead.
	/// </summary>
	private void OnItemSourceBindingTokenChanged(ICoreOwnerToken? oldValue, ICoreOwnerToken? newValue)
	{
		if (oldValue is not null)
		{
			try
			{
				oldValue.Dispose();
			}
			catch
			{
			}
		}

		IsBoundToSource = newValue is not null;
	}

	private void OnCountChanged(int newValue)
	{
		IsEmpty = 0 == newValue;
		OnPropertyChanged(CountPropertyChangedEventArgs);
	}

	private void OnIsEmptyChanged()
	{
		OnPropertyChanged(IsEmptyPropertyChangedEventArgs);
	}

	protected abstract void BeginBatch();
	protected abstract void CommitBatch();

	/// <summary>
	/// The ItemsSource setter only calls this with a non-null source. The returned token is
	/// disposed when the source is replaced or cleared.
	/// </summary>
	protected abstract ICoreOwnerToken BindItemsSource(object? itemsSource);

	public abstract ICoreOwnerToken<ICoreCollectionObserverOutput<TCustom>> CreateObserver<TCustom>(IEqualityComparer<TCustom>? equalityComparer = null, eCoreTriState useWeakEvents = default);

	public System.Collections.IEnumerator GetEnumerator() => GetEnumeratorInternal();
	protected abstract System.Collections.IEnumerator GetEnumeratorInternal();

	#endregion

	/// <summary>
	/// Its signature matches both CreateReferenceTypeTracker and CreateValueTypeTracker, so either
	/// can be bound to it.
	/// </summary>
	internal delegate BaseTracker<TItem> procCreateTracker<TItem>(ICoreInstancePool<CoreCollectionObserverNode<TItem>> nodePool, IEqualityComparer<TItem> equalityComparer);

	#region 	nested types

	/// <summary>
	/// Each distinct item has one node. EffectiveCount holds the committed number of occurrences,
	/// and PendingCount holds the number after unflushed edits. _pendingNodes is a set, so a node
	/// touched several times between flushes is processed once.
	/// </summary>
	internal abstract class BaseTracker<TItem> : IEnumerable<TItem>, ICoreForEach<TItem>
	{
		protected BaseTracker(ICoreInstancePool<CoreCollectionObserverNode<TItem>> nodePool)
		{
			_nodePool = nodePool;
			_pendingNodes = [];
		}

		private readonly ICoreInstancePool<CoreCollectionObserverNode<TItem>> _nodePool;
		private readonly HashSet<CoreCollectionObserverNode<TItem>> _pendingNodes;

		internal abstract bool SupportsNull { get; }

		/// <summary>
		/// Yields whatever each node's GetAll returns, in the order given by GetNodes.
		/// </summary>
		public IEnumerator<TItem> GetEnumerator() => GetNodes().SelectMany(x => x.GetAll()).GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		protected abstract bool TryGetNode(TItem item, [MaybeNullWhen(false)] out CoreCollectionObserverNode<TItem> node);
		protected abstract void AddNode(TItem item, CoreCollectionObserverNode<TItem> node);
		protected abstract void RemoveNode(TItem item);
		protected abstract IEnumerable<CoreCollectionObserverNode<TItem>> GetNodes();

		/// <summary>
		/// The callback runs EffectiveCount times per node, so pending changes are not visible and
		/// duplicates are visited once per occurrence. For example, "a" with count 2 and "b" with
		/// count 1 give a, a, b and return 3.
		/// </summary>
		public int ForEach(Action<TItem> itemCallback)
		{
			var result = 0;

			foreach (var node in GetNodes())
			{
				var l = node.EffectiveCount;
				for (var i = 0; i < l; i++) itemCallback(node.Item);

				result += l;
			}

			return result;
		}

		/// <summary>
		/// skipItem is tested once per node, so skipping an item excludes all of its occurrences
		/// from both the callbacks and the result.
		/// </summary>
		public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem)
		{
			var result = 0;

			foreach (var node in GetNodes())
			{
				if (skipItem(node.Item)) continue;

				var l = node.EffectiveCount;
				for (var i = 0; i < l; i++) itemCallback(node.Item);

				result += l;
			}

			return result;
		}

		/// <summary>
		/// breakCondition is checked before every callback. On a break the method returns the
		/// number of callbacks made so far, with cancelled set to true.
		/// </summary>
		public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled)
		{
			var result = 0;

			foreach (var node in GetNodes())
			{
				if (skipItem(node.Item)) continue;

				var l = node.EffectiveCount;
				for (var i = 0; i < l; i++)
				{
					if (breakCondition())
					{
						cancelled = true;
						return result;
					}

					itemCallback(node.Item);
					++result;
				}
			}

			cancelled = false;
			return result;
		}

		public int ForEach(Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
		{
			var result = 0;

			foreach (var node in GetNodes())
			{
				var l = node.EffectiveCount;
				for (var i = 0; i < l; i++)
				{
					if (breakCondition())
					{
						cancelled = true;
						return result;
					}

					itemCallback(node.Item);
					++result;
				}
			}

			cancelled = false;
			return result;
		}

		/// <summary>
		/// Only callbacks that return true are counted. A break still returns the count so far.
		/// </summary>
		public int ForEach(Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
		{
			var result = 0;

			foreach (var node in GetNodes())
			{
				var l = node.EffectiveCount;
				for (var i = 0; i < l; i++)
				{
					if (breakCondition())
					{
						cancelled = true;
						return result;
					}

					if (itemCallback(node.Item)) ++result;
				}
			}

			cancelled = false;
			return result;
		}

		public int ForEach(Func<TItem, bool> itemCallback)
		{
			var result = 0;

			foreach (var node in GetNodes())
			{
				var l = node.EffectiveCount;
				for (var i = 0; i < l; i++)
					if (itemCallback(node.Item)) ++result;
			}

			return result;
		}

		internal bool HasPendingNodes() => 0 < _pendingNodes.Count;

		/// <summary>
		/// A node missing for this item is taken from the pool, initialized and registered at once.
		/// Further adds or removes before a flush therefore find the same node.
		/// </summary>
		internal void AddItem(TItem item)
		{
			CoreCollectionObserverNode<TItem> node;

			if (!TryGetNode(item, out node))
			{
				node = _nodePool.GetInstance();
				CoreCollectionObserverNode<TItem>.Init(node, item);
				AddNode(item, node);
			}

			++node.PendingCount;
			_pendingNodes.Add(node);
		}

		/// <summary>
		/// Items without a node are ignored.
		/// </summary>
		internal void RemoveItem(TItem item)
		{
			CoreCollectionObserverNode<TItem> node;

			if (!TryGetNode(item, out node)) return;

			--node.PendingCount;
			_pendingNodes.Add(node);
		}

		/// <summary>
		/// Pending counts are zeroed, but the nodes stay registered until FlushPendingItems removes
		/// and recycles them.
		/// </summary>
		internal void Clear()
		{
			foreach (var node in GetNodes())
			{
				node.PendingCount = 0;
				_pendingNodes.Add(node);
			}
		}

		/// <summary>
		/// Returns false and leaves both lists untouched when nothing is pending. The lists are
		/// appended to, not cleared. For example, with EffectiveCount 1, two AddItem calls make
		/// PendingCount 3, so the node's delta goes to addedItems and EffectiveCount becomes 3.
		/// Three later RemoveItem calls make PendingCount 0, so the delta goes to removedItems and
		/// the node is unregistered and returned to the pool.
		/// </summary>
		internal bool FlushPendingItems(List<TItem> addedItems, List<TItem> removedItems)
		{
			if (0 == _pendingNodes.Count) return false;

			foreach (var node in _pendingNodes)
			{
				if (node.PendingCount > node.EffectiveCount)
				{
					addedItems.AddRange(node.GetDelta());
					node.EffectiveCount = node.PendingCount;
				}
				else
				{
					removedItems.AddRange(node.GetDelta());

					if (0 == node.PendingCount)
					{
						RemoveNode(node.Item);
						_nodePool.Recycle(node);
					}
					else
					{
						node.EffectiveCount = node.PendingCount;
					}
				}
			}

			// The set is cleared only after the loop, because it cannot be modified while it is
			// being enumerated.
			_pendingNodes.Clear();
			return true;
		}
	}

	/// <summary>
	/// A Dictionary cannot hold a null key, so a null item gets its own node field beside the
	/// dictionary.
	/// </summary>
	internal sealed class ReferenceTypeTracker<TItem> : BaseTracker<TItem>
	{
		internal ReferenceTypeTracker(ICoreInstancePool<CoreCollectionObserverNode<TItem>> nodePool, IEqualityComparer<TItem> equalityComparer) : base(nodePool)
		{
			_nodeByItem = new(equalityComparer);
			_nullItemNode = null;
		}

		private readonly Dictionary<TItem, CoreCollectionObserverNode<TItem>> _nodeByItem;
		private CoreCollectionObserverNode<TItem>? _nullItemNode;
		internal override bool SupportsNull => true;

		protected override bool TryGetNode(TItem item, [MaybeNullWhen(false)] out CoreCollectionObserverNode<TItem> node)
		{
			if (item is null)
			{
				node = _nullItemNode;
				return node is not null;
			}

			return _nodeByItem.TryGetValue(item, out node);
		}

		protected override void AddNode(TItem item, CoreCollectionObserverNode<TItem> node)
		{
			if (item is null)
			{
				// Only one node may represent null, in the same way that Dictionary.Add rejects a
				// duplicate key.
				if (_nullItemNode is not null) throw new CoreUniqueKeyConstraintException(this);
				_nullItemNode = node;
			}
			else
			{
				_nodeByItem.Add(item, node);
			}
		}

		protected override void RemoveNode(TItem item)
		{
			if (item is null) _nullItemNode = null;
			else _nodeByItem.Remove(item);
		}

		/// <summary>
		/// When a null node exists, it is yielded before the dictionary's nodes.
		/// </summary>
		protected override IEnumerable<CoreCollectionObserverNode<TItem>> GetNodes() => _nullItemNode is null ? GetNodesWithoutNullNode() : GetNodesWithNullNode();

		private IEnumerable<CoreCollectionObserverNode<TItem>> GetNodesWithNullNode()
		{
			yield return _nullItemNode!;

			foreach (var node in _nodeByItem.Values)
				yield return node;
		}

		private IEnumerable<CoreCollectionObserverNode<TItem>> GetNodesWithoutNullNode() => _nodeByItem.Values;
	}

	/// <summary>
	/// Struct items can never be null, so all nodes live in the dictionary keyed by the supplied
	/// comparer.
	/// </summary>
	internal sealed class ValueTypeTracker<TItem> : BaseTracker<TItem> where TItem : struct
	{
		internal ValueTypeTracker(ICoreInstancePool<CoreCollectionObserverNode<TItem>> nodePool, IEqualityComparer<TItem> equalityComparer) : base(nodePool)
		{
			_nodeByItem = new(equalityComparer);
		}

		private readonly Dictionary<TItem, CoreCollectionObserverNode<TItem>> _nodeByItem;
		internal override bool SupportsNull => false;

		protected override bool TryGetNode(TItem item, [MaybeNullWhen(false)] out CoreCollectionObserverNode<TItem> node) => _nodeByItem.TryGetValue(item, out node);

		protected override void AddNode(TItem item, CoreCollectionObserverNode<TItem> node) => _nodeByItem.Add(item, node);

		protected override void RemoveNode(TItem item) => _nodeByItem.Remove(item);

		protected override IEnumerable<CoreCollectionObserverNode<TItem>> GetNodes() => _nodeByItem.Values;
	}

	#endregion
}
