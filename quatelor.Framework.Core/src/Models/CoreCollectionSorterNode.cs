/*
 * Holds one sorted item with its occurrence count and cached positions, and is reused through an
 * instance pool. When the item implements INotifyPropertyChanged, the node subscribes to it and
 * passes each change, with itself, to the callback set by Initialize. Recycle clears the item,
 * which drops that subscription, resets the fields and returns the node to the pool that issued
 * it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

internal sealed class CoreCollectionSorterNode<TItem> : ICoreReusable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TItem? _item;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private INotifyPropertyChanged? _bindableItem;

    private ICoreInstancePool<CoreCollectionSorterNode<TItem>>? _instancePool;
    private Action<CoreCollectionSorterNode<TItem>, PropertyChangedEventArgs>? _onItemPropertyChanged;

    public CoreCollectionSorterNode()
    {
        _instancePool = null;
        _onItemPropertyChanged = null;
    }

    internal int NodeId { get; private set; }

    internal TItem? Item
    {
        get => _item;
        private set
        {
            // Reference comparison, so assigning the same instance again does not resubscribe.
            if (ReferenceEquals(_item, value))
            {
                return;
            }

            _item = value;
            OnItemChanged(value);
        }
    }

    private INotifyPropertyChanged? BindableItem
    {
        set
        {
            var oldValue = _bindableItem;

            if (ReferenceEquals(oldValue, value))
            {
                return;
            }

            _bindableItem = value;
            OnBindableItemChanged(oldValue, value);
        }
    }

    /// <summary>
    /// -1 while the node is outside the sorted list; otherwise its position there.
    /// </summary>
    internal int NodeIndex { get; set; }

    /// <summary>
    /// Index of the node's first copy in the flat output.
    /// </summary>
    internal int ItemOffset { get; set; }

    /// <summary>
    /// Number of copies of the item currently present.
    /// </summary>
    internal int Counter { get; set; }

    private void OnItemChanged(TItem? newValue) => BindableItem = newValue as INotifyPropertyChanged;

    private void OnBindableItemChanged(
        INotifyPropertyChanged? oldValue,
        INotifyPropertyChanged? newValue
    )
    {
        if (oldValue is not null)
        {
            oldValue.PropertyChanged -= Item_PropertyChanged;
        }

        if (newValue is not null)
        {
            newValue.PropertyChanged += Item_PropertyChanged;
        }
    }

    private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs? e)
    {
        // Null event args are dropped.
        if (e is not null)
        {
            _onItemPropertyChanged!.Invoke(this, e);
        }
    }

    internal void Initialize
    (
        ICoreInstancePool<CoreCollectionSorterNode<TItem>> instancePool,
        Action<CoreCollectionSorterNode<TItem>, PropertyChangedEventArgs> onItemPropertyChanged,
        int nodeId,
        TItem item
    )
    {
        _instancePool = instancePool;
        _onItemPropertyChanged = onItemPropertyChanged;
        NodeId = nodeId;
        Item = item;
        NodeIndex = -1;
        ItemOffset = 0;
        Counter = 0;
    }

    /// <summary>
    /// Must follow Initialize, since it returns the node to the pool stored there.
    /// </summary>
    public bool Recycle()
    {
        var instancePool = _instancePool!;

        _instancePool = null;
        _onItemPropertyChanged = null;
        NodeId = 0;
        Item = default;
        NodeIndex = -1;
        ItemOffset = 0;
        Counter = 0;

        return instancePool.Recycle(this);
    }
}
