namespace quatelor.Framework.Models
{
    //
    // Namespaces
    //
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using quatelor.Framework.Components;
    using quatelor.Framework.Enums;
    using quatelor.Framework.Exceptions;
    using quatelor.Framework.Helpers;
    using quatelor.Framework.MemberTemplates;

    //
    // Classes (by alphabet)
    //

    /// <summary>
    /// Shared logic of <see cref="CorePrioritizedStack{TPriority, TItem}"/> and
    /// <see cref="CorePrioritizedQueue{TPriority, TItem}"/>: one TCollection per priority and
    /// generation (the Stack members below hold that collection).
    /// </summary>
    public abstract class CorePrioritizedCollectionBase<TPriority
        , TItem, TCollection> : IEnumerable<TItem>, ICoreDefaultPriority<TPriority>, ICoreCopyArrayTo<TItem> where TCollection : CoreSequentialCollectionBase<TItem>
    {
        //
        // Structs
        //


        internal readonly struct NodeKey
        {
            //
            // Properties
            //

            internal TPriority Priority { get; }
            /// <summary>
            /// Generation separates groups of the same priority: items put after an
            /// IncrementGeneration call go into a new group instead of joining the older one.
            /// </summary>
            internal ulong Generation { get; }
            //
            // Methods : constructors
            //

            internal NodeKey(TPriority priority, ulong generation)
            {
                this.Priority = priority;
                this.Generation = generation;
            }
        }

        //
        // Classes
        //

        private sealed class Node
        {
            //
            // Fields
            //

            private int _capacity;
            /// <summary>
            /// _capacity and _count are the values this node last added to the owner's totals, not
            /// live values; SyncCounters compares them with the collection to find out what
            /// changed.
            /// </summary>
            private int _count;
            //
            // Methods : static
            //

            internal static void Cleanup(Node instance)
            {
                // Reset action for the node pool. It drops the collection reference without
                // touching the owner, so RecycleNode has to sync the counters with a null
                // collection first, or the owner's totals would keep this node's share.
                instance.Priority = default!;
                instance.Generation = 0UL;
                instance.Stack = null!;
                instance._capacity = 0;
                instance._count = 0;
            }
            //
            // Properties
            //

            internal TPriority Priority { get; set; }
            internal ulong Generation { get; set; }
            /// <summary>
            /// The collection that holds this group's items; it is null only while the node sits in
            /// its pool or is being recycled.
            /// </summary>
            internal TCollection Stack { get; set; }
            //
            // Methods : constructors
            //

            public Node()
            {
                this.Priority = default!;
                this.Generation = 0UL;
                this.Stack = null!;
                this._capacity = 0;
                this._count = 0;
            }
            //
            // Methods : instance
            //

            internal void Initialize(TPriority priority
                , ulong generation
                , TCollection stack)
            {
                // Sets only the identity and the collection; the remembered counters stay at zero,
                // so the next SyncCounters adds the collection's full size to the owner.
                this.Priority = priority;
                this.Generation = generation;
                this.Stack = stack;
            }

            /// <summary>
            /// Applies to the owner only the change since the last call. Example: the node last
            /// reported capacity 8 and count 3, and the collection now has capacity 8 and 5 items,
            /// so the owner's Count rises by 2 and its node capacity stays the same. A null
            /// collection gives raw values of 0, which takes back everything the node had reported.
            /// </summary>
            internal void SyncCounters(CorePrioritizedCollectionBase<TPriority
                , TItem, TCollection> owner)
            {
                TCollection stack = this.Stack;
                int capacityRaw, countRaw;

                if (stack is not null)
                {
                    (capacityRaw, countRaw) = (stack.Capacity, stack.Count);
                }
                else
                {
                    (capacityRaw, countRaw) = (0, 0);
                }

                int
                    capacityDelta = capacityRaw - this._capacity,
                    countDelta = countRaw - this._count;

                (this._capacity, this._count, owner._capacityInNodes, owner.Count) = (capacityRaw, countRaw, owner._capacityInNodes + capacityDelta, owner.Count + countDelta);
            }
        }

        //
        // Properties
        //

        public bool AutoClear { get; }

        /// <summary>
        /// Includes collections idle in the stack pool, so Capacity can exceed what the live groups
        /// hold; Trim releases both parts.
        /// </summary>
        public int Capacity => this._capacityInNodes + this._capacityInPool;
        /// <summary>
        /// Changed only through SyncCounters deltas and by Clear, never counted from the groups.
        /// </summary>
        public int Count { get; private set; }
        public bool IsEmpty => this.Count == 0;
        /// <summary>
        /// Capacity includes pooled collections, so any collection idle in the pool counts as free
        /// room here.
        /// </summary>
        public bool IsFull => this.Count == this.Capacity;
        object ICoreDefaultPriority.DefaultPriority => this.DefaultPriority;
        /// <summary>
        /// The last entry of the sorted list is the group Take reads next: the priority that
        /// ComparePriority ranks highest and, within that priority, the oldest generation. With no
        /// groups the property falls back to DefaultPriority.
        /// </summary>
        public TPriority CurrentPriority
        {
            get
            {
                if (this._nodeByKey.Count > 0)
                {
                    IList<Node> nodes = this._nodeByKey.Values;
                    return nodes[nodes.Count - 1].Priority;
                }

                return this.DefaultPriority;
            }
        }

        //
        // Methods
        //

        protected CorePrioritizedCollectionBase(eCoreTriState autoClear
            , int? initialCapacityPerPriority
            , IEqualityComparer<TItem> itemEqualityComparer
            , ICoreInstancePoolFactory instancePoolFactory
            , ICoreSuspendableRelayFactory suspendableRelayFactory)
        {
            // A null capacity is allowed and is passed unchanged to CreateCollection; only
            // negative values are rejected.
            if (initialCapacityPerPriority is not null && initialCapacityPerPriority < 0)
            {
                throw new CoreArgumentValueTooLowException(nameof(initialCapacityPerPriority), initialCapacityPerPriority, 0);
            }

            if (itemEqualityComparer is null)
            {
                throw new ArgumentNullException(nameof(itemEqualityComparer));
            }

            if (instancePoolFactory is null)
            {
                throw new ArgumentNullException(nameof(instancePoolFactory));
            }

            if (suspendableRelayFactory is null)
            {
                throw new ArgumentNullException(nameof(suspendableRelayFactory));
            }

            this._initialCapacityPerPriority = initialCapacityPerPriority;
            this._itemEqualityComparer = itemEqualityComparer;
            // The pool builds collections through CreateStack, so their capacity is booked as
            // pooled, and it gets Clear as the cleanup action for each collection it holds.
            this._stackInstancePool = instancePoolFactory.CreateInstancePool(CreateStack, null, 0, null, null, _ => _.Clear(), false);
            // Nodes come from a pool of their own, with Node.Cleanup as the reset action.
            this._nodeInstancePool = instancePoolFactory.CreateInstancePool<Node>(null, 0, null, null, Node.Cleanup, false);
            // The comparer puts priorities that ComparePriority ranks greater, and within one
            // priority the older generations, toward the end of the list, which is the end every
            // reader starts from.
            this._nodeByKey = new SortedList<NodeKey, Node>(Comparer<NodeKey>.Create(CompareNodeKey));
            // Mutations raise _version through this relay rather than directly, so RemoveRange can
            // suspend it around a batch of removals.
            this._incrementVersion = suspendableRelayFactory.CreateActionRelay(IncrementVersion, null, null);

            (this._capacityInNodes, this._capacityInPool, this._generation, this._version) = (0, 0, 0, 0);
            // AutoClear is resolved once here and handed to every collection that CreateStack
            // builds.
            this.AutoClear = CoreArrayHelper.GetAutoClear<TItem>(autoClear);
        }

        private void IncrementVersion() => this._version++;

        /// <summary>
        /// Orders keys by priority first; for equal priorities the generation comparison is
        /// reversed, so the older generation sorts later. Example: keys (5, gen 2) and (5, gen 4)
        /// are stored as (5, 4) then (5, 2), and (5, 2) is read first.
        /// </summary>
        private int CompareNodeKey(NodeKey x
            , NodeKey y)
        {
            int result = this.ComparePriority(x.Priority, y.Priority);

            if (result == 0)
            {
                return y.Generation.CompareTo(x.Generation);
            }

            return result;
        }

        /// <summary>
        /// Referenced only as the stack pool's factory. The new collection's capacity is booked as
        /// pooled here and taken out again by GetStack, so the pooled total stays balanced whether
        /// a collection comes fresh or from the idle set.
        /// </summary>
        private TCollection CreateStack()
        {
            var stack = this.CreateCollection(this._initialCapacityPerPriority, this.AutoClear.ToTriState(), this._itemEqualityComparer);

            this._capacityInPool += stack.Capacity;

            return stack;
        }

        private TCollection GetStack()
        {
            TCollection result = this._stackInstancePool.GetInstance();

            // Whatever the pool hands out leaves the pooled total; the node's SyncCounters then
            // adds the same capacity to the node total.
            this._capacityInPool -= result.Capacity;

            return result;
        }

        private void RecycleStack(TCollection stack)
        {
            // A collection the pool declines is dropped, so its capacity leaves Capacity
            // altogether.
            if (this._stackInstancePool.Recycle(stack))
            {
                this._capacityInPool += stack.Capacity;
            }
        }

        /// <summary>
        /// Returns the existing group for the key or builds one from pooled parts; created tells
        /// Put whether to undo the group if adding the item fails.
        /// </summary>
        private Node RequestNode(NodeKey key
            , out bool created)
        {
            if (this._nodeByKey.TryGetValue(key, out Node? node))
            {
                created = false;

                return node;
            }

            TCollection stack = this.GetStack();

            node = this._nodeInstancePool.GetInstance();

            node.Initialize(key.Priority, key.Generation, stack);
            // Counts the new collection's capacity, and any items it holds, before the node
            // becomes visible in the list.
            node.SyncCounters(this);
            this._nodeByKey.Add(key, node);

            created = true;

            return node;
        }

        /// <summary>
        /// Detaches the collection first so that SyncCounters sees null and subtracts all of this
        /// node's figures from the owner, then pools the collection and the node. Callers take the
        /// node out of the sorted list themselves.
        /// </summary>
        private void RecycleNode(Node node)
        {
            TCollection? stack = node.Stack;

            if (stack is not null)
            {
                node.Stack = null!;
                node.SyncCounters(this);
                this.RecycleStack(stack);
            }

            this._nodeInstancePool.Recycle(node);
        }

        /// <summary>
        /// Removal by key serves Put's undo path, where the index is unknown; the index overload
        /// below avoids a search inside loops that already hold the index.
        /// </summary>
        private void RemoveNode(NodeKey nodeKey
            , Node node)
        {
            this._nodeByKey.Remove(nodeKey);
            this.RecycleNode(node);
        }

        private void RemoveNode(int index
            , Node node)
        {
            this._nodeByKey.RemoveAt(index);
            this.RecycleNode(node);
        }

        /// <summary>
        /// Lazy: nothing runs until enumeration starts, and the version captured at that point is
        /// compared before each group is yielded, so a change between groups throws
        /// CoreCollectionChangedException. Changes made while one group's items are being read are
        /// not checked here.
        /// </summary>
        private IEnumerable<Node> GetNodesInPriorityOrder()
        {
            if (this.IsEmpty)
            {
                yield break;
            }

            int version = this._version;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                if (version != this._version)
                {
                    throw new CoreCollectionChangedException();
                }

                yield return nodes[index];
            }
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            // Flattens the groups from the last list entry down to the first, each group in its
            // own collection's enumeration order.
            return this.GetNodesInPriorityOrder().SelectMany(_ => _.Stack).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        /// <summary>
        /// Copies count items starting at position index of the sequence formed by the groups from
        /// the last list entry down. Example: groups of 3 and 4 items, index 5, count 2: the first
        /// group is skipped and index becomes 2, then the second group copies Math.Min(2, 4 - 2) =
        /// 2 items from its own position 2.
        /// </summary>
        public void CopyTo(int index
            , TItem[] array
            , int arrayIndex
            , int count)
        {
            if (CoreArrayHelper.CheckCopyToParameters(index, this.Count, array, arrayIndex, count) is Exception exception)
            {
                throw exception;
            }

            IList<Node> nodes = this._nodeByKey.Values;

            for (int nodeIndex = nodes.Count - 1; nodeIndex >= 0; nodeIndex--)
            {
                TCollection stack = nodes[nodeIndex].Stack;
                // Groups wholly before the start index are skipped and reduce it by their size;
                // the next group copies at most the remaining count from that index, so copying
                // continues across groups in pop order.
                if (index >= stack.Count)
                {
                    index -= stack.Count;
                    continue;
                }

                int stackCount = Math.Min(count, stack.Count - index);

                stack.CopyTo(index, array, arrayIndex, stackCount);

                // Every group after the first one copied from starts at its own position 0. Once
                // count reaches 0 the remaining groups are asked to copy zero items; the loop
                // itself does not stop early.
                index = 0;

                arrayIndex += stackCount;
                count -= stackCount;
            }
        }

        /// <summary>
        /// Both shortcuts copy every item, so the array needs Count slots from arrayIndex on.
        /// </summary>
        public void CopyTo(TItem[] array) => this.CopyTo(0, array, 0, this.Count);
        public void CopyTo(TItem[] array
            , int arrayIndex) => this.CopyTo(0, array, arrayIndex, this.Count);

        /// <summary>
        /// The non-generic overloads cast the Array to TItem[], so an array that is not a TItem[]
        /// fails the cast with InvalidCastException before the parameter check runs.
        /// </summary>
        void ICoreCopyArrayTo.CopyTo(int index
            , Array array
            , int arrayIndex
            , int count) => this.CopyTo(index, (TItem[])array, arrayIndex, count);

        void ICoreCopyArrayTo.CopyTo(Array array
            , int arrayIndex) => this.CopyTo(0, (TItem[])array, arrayIndex, this.Count);

        void ICoreCopyArrayTo.CopyTo(Array array) => this.CopyTo(0, (TItem[])array, 0, this.Count);

        /// <summary>
        /// Every ForEach overload walks the groups from the last list entry down and returns the
        /// sum of what each group's own ForEach returns; this one passes the group's priority with
        /// each item.
        /// </summary>
        public int ForEach(Action<TPriority
                                , TItem> itemCallback)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            // version is captured once, and each callback call first compares it with the live
            // _version, so a callback that changes this collection makes the next item visited
            // throw CoreCollectionChangedException.
            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                // node is a fresh local on each pass, so the lambda hands on the priority of the
                // group being walked.
                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(node.Priority, _);
                                                            });
            }

            return result;
        }


        /// <summary>
        /// Same walk as the overload above, without passing the priority.
        /// </summary>
        public int ForEach(Action<TItem> itemCallback)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(_);
                                                            });
            }

            return result;
        }

        /// <summary>
        /// skipItem is user code too, so it gets the same version check as itemCallback.
        /// </summary>
        public int ForEach(Action<TPriority
                                , TItem> itemCallback
            , Func<TPriority
                , TItem
                , bool> skipItem)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (skipItem is null)
            {
                throw new ArgumentNullException(nameof(skipItem));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(node.Priority, _);
                                                            }, _ =>
                                                                {
                                                                    if (this._version != version)
                                                                    {
                                                                        throw new CoreCollectionChangedException();
                                                                    }

                                                                    return skipItem(node.Priority, _);
                                                                });
            }

            return result;
        }

        public int ForEach(Action<TItem> itemCallback
            , Func<TItem
                , bool> skipItem)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (skipItem is null)
            {
                throw new ArgumentNullException(nameof(skipItem));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(_);
                                                            }, _ =>
                                                                {
                                                                    if (this._version != version)
                                                                    {
                                                                        throw new CoreCollectionChangedException();
                                                                    }

                                                                    return skipItem(_);
                                                                });
            }

            return result;
        }

        /// <summary>
        /// breakCondition is handed unchanged to every group; cancelled comes from the group walked
        /// last, true stops the walk before any lower group is visited, and false after the final
        /// group means the walk finished.
        /// </summary>
        public int ForEach(Action<TPriority
                                , TItem> itemCallback
            , Func<TPriority
                , TItem
                , bool> skipItem
            , Func<bool> breakCondition
            , out bool cancelled)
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

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            // Set before the loop, so a collection with no groups reports false.
            cancelled = false;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(node.Priority, _);
                                                            }, _ =>
                                                                {
                                                                    if (this._version != version)
                                                                    {
                                                                        throw new CoreCollectionChangedException();
                                                                    }

                                                                    return skipItem(node.Priority, _);
                                                                }, breakCondition, out cancelled);

                if (cancelled)
                {
                    break;
                }
            }

            return result;
        }

        public int ForEach(Action<TItem> itemCallback
            , Func<TItem
                , bool> skipItem
            , Func<bool> breakCondition
            , out bool cancelled)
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

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            cancelled = false;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(_);
                                                            }, _ =>
                                                                {
                                                                    if (this._version != version)
                                                                    {
                                                                        throw new CoreCollectionChangedException();
                                                                    }

                                                                    return skipItem(_);
                                                                }, breakCondition, out cancelled);

                if (cancelled)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Break-condition overload without skipItem; the walk stops in the same way.
        /// </summary>
        public int ForEach(Action<TPriority
                                , TItem> itemCallback
            , Func<bool> breakCondition
            , out bool cancelled)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (breakCondition is null)
            {
                throw new ArgumentNullException(nameof(breakCondition));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            cancelled = false;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(node.Priority, _);
                                                            }, breakCondition, out cancelled);

                if (cancelled)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Item-only form of the overload above, with the same version check and stop rule.
        /// </summary>
        public int ForEach(Action<TItem> itemCallback
            , Func<bool> breakCondition
            , out bool cancelled)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (breakCondition is null)
            {
                throw new ArgumentNullException(nameof(breakCondition));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            cancelled = false;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                itemCallback(_);
                                                            }, breakCondition, out cancelled);

                if (cancelled)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// The callback returns bool here, and that value is handed to each group's ForEach; what
        /// it means is decided by the collection's overload.
        /// </summary>
        public int ForEach(Func<TPriority
                                , TItem
                                , bool> itemCallback
            , Func<bool> breakCondition
            , out bool cancelled)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (breakCondition is null)
            {
                throw new ArgumentNullException(nameof(breakCondition));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            cancelled = false;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                return itemCallback(node.Priority, _);
                                                            }, breakCondition, out cancelled);

                if (cancelled)
                {
                    break;
                }
            }

            return result;
        }

        public int ForEach(Func<TItem
                                , bool> itemCallback
            , Func<bool> breakCondition
            , out bool cancelled)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (breakCondition is null)
            {
                throw new ArgumentNullException(nameof(breakCondition));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            cancelled = false;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }

                                                                return itemCallback(_);
                                                            }, breakCondition, out cancelled);

                if (cancelled)
                {
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// Same bool callback without a break condition, so every group is visited.
        /// </summary>
        public int ForEach(Func<TPriority
                                , TItem
                                , bool> itemCallback)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }


                                                                return itemCallback(node.Priority, _);
                                                            });
            }

            return result;
        }


        /// <summary>
        /// Item-only form of the overload above.
        /// </summary>
        public int ForEach(Func<TItem
                                , bool> itemCallback)
        {
            if (itemCallback is null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            int version = this._version, result = 0;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodes.Count - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.ForEach(_ =>
                                                            {
                                                                if (this._version != version)
                                                                {
                                                                    throw new CoreCollectionChangedException();
                                                                }


                                                                return itemCallback(_);
                                                            });
            }

            return result;
        }

        /// <summary>
        /// Releases every idle pooled collection, then trims each live group's collection and
        /// re-syncs it so that Capacity drops to match. The second step runs only when the groups
        /// hold more capacity than items, and neither step raises the version.
        /// </summary>
        public void Trim()
        {
            if (this._capacityInPool != 0)
            {
                this._stackInstancePool.Clear();
                this._capacityInPool = 0;
            }

            if (this._capacityInNodes != this.Count)
            {
                IList<Node> nodes = this._nodeByKey.Values;

                for (int count = nodes.Count, index = 0; index < count; index++)
                {
                    Node node = nodes[index];

                    node.Stack.Trim();
                    node.SyncCounters(this);
                }
            }
        }

        /// <summary>
        /// Each RecycleNode subtracts its node's share from Count and from the node capacity and
        /// moves the collection's capacity to the pooled total, so Capacity stays as it was unless
        /// the pool refuses a collection.
        /// </summary>
        public void Clear()
        {
            if (this.Count == 0)
            {
                return;
            }

            IList<Node> nodes = this._nodeByKey.Values;

            for (int count = nodes.Count, index = 0; index < count; index++)
            {
                this.RecycleNode(nodes[index]);
            }

            // The list is cleared only after the loop, so the indexes stay valid while the nodes
            // are recycled.
            this._nodeByKey.Clear();
            this.Count = 0;
        }

        /// <summary>
        /// Starts a new generation and moves each group that is old enough to the next higher
        /// priority, returning how many items moved. Moved groups take the new generation, the same
        /// one later Puts use, so items put afterwards at the target priority join the moved group.
        /// </summary>
        public int IncrementGeneration(long bubbleUpAge)
        {
            if (this.Count == 0)
            {
                return 0;
            }

            // Groups with a generation up to maxGeneration move. Example: with _generation 5 and
            // bubbleUpAge 2 the limit is 3, so generations 0 to 3 move; an age of 10 is capped at
            // 5 and gives 0, so only generation 0 moves; a zero or negative age gives 5, so every
            // existing group moves.
            ulong maxGeneration = (this._generation - Math.Min((ulong)Math.Max(0L, bubbleUpAge), this._generation));

            // Raised after the limit is taken, so no generation created by this call can fall
            // under the limit.
            this._generation++;

            int result = 0;
            IList<Node> nodes = this._nodeByKey.Values;
            int count = this._nodeByKey.Count;

            bool
                higherPriorityExists = false,
                higherPriorityReached = false;
            // Tracks the last priority handled; once a priority is known to have no higher one,
            // later groups of that same priority are skipped without asking
            // TryGetNextHigherPriority again.
            TPriority lastHigherPriority = default!;

            for (int index = count - 1; index >= 0; index--)
            {
                bool exists = index < count;

                if (!exists)
                {
                    continue;
                }

                Node node = nodes[index];

                // Too young to move: the group was created after the limit.
                if (node.Generation > maxGeneration)
                {
                    continue;
                }

                TPriority priorityRaw = node.Priority;

                if (higherPriorityExists && higherPriorityReached && this.ComparePriority(priorityRaw, lastHigherPriority) == 0)
                {
                    continue;
                }

                higherPriorityExists = true;
                lastHigherPriority = priorityRaw;

                // No higher priority exists, so the group stays where it is.
                if (!this.TryGetNextHigherPriority(node.Priority, out TPriority higherPriority))
                {
                    higherPriorityReached = true;
                    continue;
                }

                higherPriorityReached = false;

                // Only nodes re-keyed earlier in this call carry the new generation, so an
                // existing target is one that this call created, and two old groups bound for the
                // same priority end up as one group.
                var nextNodeKey = new NodeKey(higherPriority, this._generation);

                if (this._nodeByKey.TryGetValue(nextNodeKey, out Node? nextNode))
                {
                    TCollection
                        nextStack = nextNode.Stack,
                        fromStack = node.Stack;

                    // Counted before the merge empties fromStack.
                    result += fromStack.Count;
                    // The moved items are read after those already in the target group.
                    (nextNode.Stack, node.Stack) = this.Merge(nextStack, fromStack);
                    // Example: the target held 2 items and this group 3; the target's sync adds 3
                    // to Count, and recycling this node takes its 3 back, so Count is unchanged
                    // overall while the items change group.
                    nextNode.SyncCounters(this);
                    // Removing at index only shifts entries above it, which the downward loop has
                    // already passed; count shrinks to match.
                    this.RemoveNode(index, node);
                    count--;
                }
                else
                {
                    // Re-keying: the node leaves the list and comes back under its new key. The
                    // new priority is the next higher one, so the node lands at an index at or
                    // above the current one, and the loop, which moves downward, does not visit it
                    // again.
                    this._nodeByKey.RemoveAt(index);
                    node.Priority = higherPriority;
                    node.Generation = this._generation;
                    this._nodeByKey.Add(new NodeKey(higherPriority, node.Generation), node);
                    result += node.Stack.Count;
                }
            }

            // Raised once per call, even when no group moved, as long as the collection was not
            // empty.
            this.IncrementVersion();

            return result;
        }

        public int IncrementGeneration() => this.IncrementGeneration(0);

        /// <summary>
        /// Adds one item under key in the current generation, so it joins the group made by earlier
        /// Puts at that priority since the last IncrementGeneration.
        /// </summary>
        protected void Put(TPriority key
            , TItem item)
        {
            var nodeKey = new NodeKey(key, this._generation);
            Node node = this.RequestNode(nodeKey, out bool created);

            TCollection stack = node.Stack;

            // The version is raised before the item is added, so it changes even if PutItem
            // throws.
            this._incrementVersion.Invoke();

            try
            {
                this.PutItem(stack, item);
            }
            catch
            {
                // A group created for this call is removed again so that no empty group stays in
                // the list; an existing group is left as it is.
                if (created)
                {
                    this.RemoveNode(nodeKey, node);
                }

                throw;
            }

            // Syncs only after success; this is what adds the item to Count.
            node.SyncCounters(this);
        }

        protected void Put(TItem item) => this.Put(this.DefaultPriority, item);

        /// <summary>
        /// Like the single-item Put, but the whole sequence goes into one group through PutItems; a
        /// null sequence throws before any group is created.
        /// </summary>
        protected void Put(TPriority key
            , IEnumerable<TItem> items)
        {
            if (items is null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            var nodeKey = new NodeKey(key, this._generation);
            Node node = this.RequestNode(nodeKey, out bool created);

            TCollection stack = node.Stack;

            this._incrementVersion.Invoke();

            try
            {
                this.PutItems(stack, items);
            }
            catch
            {
                if (created)
                {
                    this.RemoveNode(nodeKey, node);
                }

                throw;
            }

            node.SyncCounters(this);
        }

        /// <summary>
        /// Each item goes through the single-item Put, so each one raises the version and lands in
        /// whatever generation is current when it arrives.
        /// </summary>
        protected async ValueTask PutAsync(TPriority key
            , IAsyncEnumerable<TItem> items
            , CancellationToken cancellationToken)
        {
            if (items is null)
            {
                throw new ArgumentNullException(nameof(items));
            }

#pragma warning disable CA2007
            await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
            {
                this.Put(key, item);
            }
#pragma warning restore CA2007
        }

        protected void Put(IEnumerable<TItem> items) => this.Put(this.DefaultPriority, items);

        protected async ValueTask PutAsync(IAsyncEnumerable<TItem> items
            , CancellationToken cancellationToken) => await this.PutAsync(this.DefaultPriority, items, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// Takes from the last list entry and removes that group once its collection is empty or
        /// reports nothing to take.
        /// </summary>
        protected bool Take([MaybeNullWhen(false)] out TItem item
            , [MaybeNullWhen(false)] out TPriority key)
        {
            if (this.Count == 0)
            {
                (item, key) = (default!, default!);
                return false;
            }

            this._incrementVersion.Invoke();

            int index = this._nodeByKey.Count - 1;
            Node node = this._nodeByKey.Values[index];
            var result = node.Stack.Take(out item);

            key = node.Priority;

            // RemoveNode syncs the counters through RecycleNode, so the item taken leaves Count on
            // both paths.
            if (!result || node.Stack.IsEmpty)
            {
                this.RemoveNode(index, node);
                return result;
            }

            node.SyncCounters(this);

            return result;
        }

        /// <summary>
        /// Throws CoreCollectionIsEmptyException instead of returning false when nothing can be
        /// taken.
        /// </summary>
        protected TItem Take(out TPriority key) => this.Take(out TItem? item, out key) ? item : throw new CoreCollectionIsEmptyException();
        protected bool Take([MaybeNullWhen(false)] out TItem item) => this.Take(out item, out TPriority? key);
        protected TItem Take() => this.Take(out TPriority? key);

        /// <summary>
        /// Reads without removing anything and without raising the version.
        /// </summary>
        public bool Peek([MaybeNullWhen(false)] out TItem item
            , [MaybeNullWhen(false)] out TPriority key)
        {
            if (this.Count == 0)
            {
                (item, key) = (default!, default!);
                return false;
            }

            int index = this._nodeByKey.Count - 1;
            Node node = this._nodeByKey.Values[index];

            // Only the last list entry is consulted; if its collection yields nothing, the result
            // is false with default outputs.
            if (!node.Stack.Peek(out item))
            {
                key = default!;
                return false;
            }

            key = node.Priority;

            return true;
        }

        public TItem Peek(out TPriority key) => this.Peek(out TItem? item, out key) ? item : throw new CoreCollectionIsEmptyException();

        /// <summary>
        /// Fills buffer from offset with up to count items, moving on from each group to the one
        /// below it, and returns how many were written. Example: count 5 with groups of 2 and 4
        /// items: the first writes 2, the second is asked for 3, and the loop stops at 5.
        /// </summary>
        public int Peek(TItem[] buffer
                            , int offset
            , int count)
        {
            if (CoreArrayHelper.CheckCopyToParameters(0, this.Count, buffer, offset, count, null, true) is Exception exception)
            {
                throw exception;
            }

            int
                indexRaw = 0,
                countToSkip = this._nodeByKey.Count;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = countToSkip - 1; index >= 0; index--)
            {
                // indexRaw is both the running total and the write position relative to offset.
                indexRaw += nodes[index].Stack.Peek(buffer, offset + indexRaw, count - indexRaw);

                if (indexRaw >= count)
                {
                    break;
                }
            }

            return indexRaw;
        }

        public bool Peek([MaybeNullWhen(false)] out TItem item) => this.Peek(out item, out TPriority? key);
        public TItem Peek() => this.Peek(out TPriority? key);

        /// <summary>
        /// Discards up to count items starting at the last list entry, dropping the groups it
        /// empties, and returns how many went. Example: count 4 with groups of 3 and 5: the first
        /// group is emptied and removed, the second is asked for 1, and the result is 4.
        /// </summary>
        public int Skip(int count)
        {
            int
                result = 0,
                nodesCount = this._nodeByKey.Count;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodesCount - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.Skip(count - result);

                if (node.Stack.IsEmpty)
                {
                    // Removing while walking downward only shifts entries the loop has already
                    // passed.
                    this.RemoveNode(index, node);
                }
                else
                {
                    node.SyncCounters(this);
                }

                if (result >= count)
                {
                    break;
                }
            }

            // The version changes only when something was discarded.
            if (result != 0)
            {
                this._incrementVersion.Invoke();
            }

            return result;
        }

        public bool Skip() => this.Skip(1) != 0;

        /// <summary>
        /// Removes the first match found, searching the groups from the last list entry down; the
        /// match is decided by each collection's Remove, and every collection was built with the
        /// constructor's equality comparer.
        /// </summary>
        public bool Remove(TItem item)
        {
            int nodesCount = this._nodeByKey.Count;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodesCount - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                if (node.Stack.Remove(item))
                {
                    if (node.Stack.IsEmpty)
                    {
                        this.RemoveNode(index, node);
                    }
                    else
                    {
                        node.SyncCounters(this);
                    }

                    this._incrementVersion.Invoke();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Calls Remove once per entry of items, so a value listed twice removes up to two matches;
        /// the result counts the entries that found one.
        /// </summary>
        public int RemoveRange(IEnumerable<TItem> items)
        {
            if (items is null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // The Invoke calls made by each Remove go through the suspended relay; Resume in
            // finally runs even if a Remove or the enumeration throws.
            this._incrementVersion.Suspend();

            try
            {
                // Lists are walked by index; any other sequence goes through LINQ Count with
                // Remove as the predicate.
                if (items is IList<TItem> itemsList)
                {
                    int count = 0;
                    int itemsCount = itemsList.Count;

                    for (int index = 0; index < itemsCount; index++)
                    {
                        if (this.Remove(itemsList[index]))
                        {
                            count++;
                        }
                    }

                    return count;
                }

                if (items is IReadOnlyList<TItem> itemsReadOnlyList)
                {
                    int count = 0;
                    int itemsCount = itemsReadOnlyList.Count;

                    for (int index = 0; index < itemsCount; index++)
                    {
                        if (this.Remove(itemsReadOnlyList[index]))
                        {
                            count++;
                        }
                    }

                    return count;
                }

                return items.Count(this.Remove);
            }
            finally
            {
                this._incrementVersion.Resume();
            }
        }

        /// <summary>
        /// The relay is not suspended here, so each successful Remove raises the version on its
        /// own.
        /// </summary>
        public async ValueTask<int> RemoveRangeAsync(IAsyncEnumerable<TItem> items
            , CancellationToken cancellationToken)
        {
            if (items is null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            int result = 0;

#pragma warning disable CA2007
            await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
            {
                if (this.Remove(item))
                {
                    result++;
                }
            }
#pragma warning restore CA2007

            return result;
        }

        /// <summary>
        /// Searches from the last list entry down and stops at the first group whose collection
        /// removes a match; which match inside a group goes is up to the collection's RemoveFirst.
        /// </summary>
        public bool RemoveFirst(Predicate<TItem> predicate)
        {
            if (predicate is null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            int nodesCount = this._nodeByKey.Count;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodesCount - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                if (node.Stack.RemoveFirst(predicate))
                {
                    if (node.Stack.IsEmpty)
                    {
                        this.RemoveNode(index, node);
                    }
                    else
                    {
                        node.SyncCounters(this);
                    }

                    this._incrementVersion.Invoke();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror of RemoveFirst: groups are searched from the first list entry up, so the lowest
        /// priority, and within it the newest generation, is tried first.
        /// </summary>
        public bool RemoveLast(Predicate<TItem> predicate)
        {
            if (predicate is null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            int nodesCount = this._nodeByKey.Count;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = 0; index < nodesCount; index++)
            {
                Node node = nodes[index];

                if (node.Stack.RemoveLast(predicate))
                {
                    if (node.Stack.IsEmpty)
                    {
                        // Removing at index shifts only later entries, and the method returns
                        // right after, so the forward loop is not disturbed.
                        this.RemoveNode(index, node);
                    }
                    else
                    {
                        node.SyncCounters(this);
                    }

                    this._incrementVersion.Invoke();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies predicate to every group, drops the groups left empty, and raises the version
        /// once if anything went.
        /// </summary>
        public int RemoveAll(Predicate<TItem> predicate)
        {
            if (predicate is null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            int result = 0;

            int nodesCount = this._nodeByKey.Count;
            IList<Node> nodes = this._nodeByKey.Values;

            for (int index = nodesCount - 1; index >= 0; index--)
            {
                Node node = nodes[index];

                result += node.Stack.RemoveAll(predicate);

                if (node.Stack.IsEmpty)
                {
                    this.RemoveNode(index, node);
                }
                else
                {
                    node.SyncCounters(this);
                }
            }

            if (result != 0)
            {
                this._incrementVersion.Invoke();
            }

            return result;
        }

        //
        // Methods : abstract
        //

        public abstract TPriority DefaultPriority { get; }


        /// <summary>
        /// A result above zero ranks x higher, which places it nearer the end of the list, so its
        /// groups are read before those of y.
        /// </summary>
        protected abstract int ComparePriority(TPriority x
            , TPriority y);

        /// <summary>
        /// Used only by IncrementGeneration; false means value has no higher priority and its
        /// groups stay put. The re-keying step relies on the returned priority ranking above value
        /// under ComparePriority.
        /// </summary>
        protected abstract bool TryGetNextHigherPriority(TPriority value
            , [MaybeNullWhen(false)] out TPriority higherPriority);

        /// <summary>
        /// Called through CreateStack with the constructor's capacity, the resolved AutoClear and
        /// the item comparer.
        /// </summary>
        protected abstract TCollection CreateCollection(int? capacity
            , eCoreTriState autoClear
            , IEqualityComparer<TItem> equalityComparer);

        /// <summary>
        /// May throw; Put then removes any group it created for the call.
        /// </summary>
        protected abstract void PutItem(TCollection collection
            , TItem item);

        protected abstract void PutItems(TCollection collection
            , IEnumerable<TItem> items);

        /// <summary>
        /// Puts the items of moved behind those of target (read after them); returns the collection
        /// that holds them all and the emptied one.
        /// </summary>
        protected abstract (TCollection Merged, TCollection Emptied) Merge(TCollection target
            , TCollection moved);
        //
        // Fields
        //

        private readonly int? _initialCapacityPerPriority;
        private readonly IEqualityComparer<TItem> _itemEqualityComparer;
        /// <summary>
        /// Idle collections, whose capacity is what _capacityInPool counts.
        /// </summary>
        private readonly ICoreInstancePool<TCollection> _stackInstancePool;
        private readonly ICoreInstancePool<Node> _nodeInstancePool;
        /// <summary>
        /// Groups ordered by CompareNodeKey; the last entry is the one read first.
        /// </summary>
        private readonly SortedList<NodeKey, Node> _nodeByKey;
        /// <summary>
        /// Relay whose action is IncrementVersion.
        /// </summary>
        private readonly ICoreActionRelay _incrementVersion;
        /// <summary>
        /// Sum of the capacities last reported by every node through SyncCounters.
        /// </summary>
        private int _capacityInNodes;
        /// <summary>
        /// Capacity of the collections sitting in the pool, kept by CreateStack, GetStack,
        /// RecycleStack and Trim.
        /// </summary>
        private int _capacityInPool;
        /// <summary>
        /// Generation given to groups created by Put; only IncrementGeneration raises it.
        /// </summary>
        private ulong _generation;
        /// <summary>
        /// Raised through _incrementVersion; enumerators and ForEach compare it with the value they
        /// started with.
        /// </summary>
        private int _version;
    }

    /// <summary>
    /// Binds the base to CoreStack collections and exposes Put and Take as Push and Pop.
    /// </summary>
    public abstract class CorePrioritizedStack<TPriority
        , TItem> : CorePrioritizedCollectionBase<TPriority, TItem, CoreStack<TItem>>, ICorePrioritizedStack<TPriority, TItem>
    {
        protected CorePrioritizedStack(eCoreTriState autoClear
            , int? initialCapacityPerPriority
            , IEqualityComparer<TItem> itemEqualityComparer
            , ICoreInstancePoolFactory instancePoolFactory
            , ICoreSuspendableRelayFactory suspendableRelayFactory)
            : base(autoClear, initialCapacityPerPriority, itemEqualityComparer, instancePoolFactory, suspendableRelayFactory)
        {
        }

        /// <summary>
        /// Each group gets a new CoreStack built with the base's capacity, AutoClear and comparer.
        /// </summary>
        protected override CoreStack<TItem> CreateCollection(int? capacity
            , eCoreTriState autoClear
            , IEqualityComparer<TItem> equalityComparer) => new CoreStack<TItem>(capacity, autoClear, equalityComparer);

        protected override void PutItem(CoreStack<TItem> collection
            , TItem item) => collection.Push(item);

        protected override void PutItems(CoreStack<TItem> collection
            , IEnumerable<TItem> items) => collection.Push(items);

        protected override (CoreStack<TItem> Merged, CoreStack<TItem> Emptied) Merge(CoreStack<TItem> target
            , CoreStack<TItem> moved)
        {
            // The moved items are pushed under the target items by pushing the target onto them,
            // so the items already in the target group stay on top.
            moved.Push(target);
            // target is emptied once its items are on moved; the base stores moved as the
            // surviving group's collection and recycles the emptied target together with the node
            // it removes.
            target.Clear();

            return (moved, target);
        }

        /// <summary>
        /// The Push overloads pass straight to Put, so the forms without a key use DefaultPriority,
        /// and all of them use the current generation.
        /// </summary>
        public void Push(TPriority key
            , TItem item) => this.Put(key, item);
        public void Push(TItem item) => this.Put(item);
        public void Push(TPriority key
            , IEnumerable<TItem> items) => this.Put(key, items);
        public void Push(IEnumerable<TItem> items) => this.Put(items);
        public ValueTask PushAsync(TPriority key
            , IAsyncEnumerable<TItem> items
            , CancellationToken cancellationToken) => this.PutAsync(key, items, cancellationToken);
        public ValueTask PushAsync(IAsyncEnumerable<TItem> items
            , CancellationToken cancellationToken) => this.PutAsync(items, cancellationToken);
        /// <summary>
        /// The Pop overloads are Take under another name; the forms that return the item instead of
        /// a bool throw CoreCollectionIsEmptyException when nothing is left.
        /// </summary>
        public bool Pop([MaybeNullWhen(false)] out TItem item
            , [MaybeNullWhen(false)] out TPriority key) => this.Take(out item, out key);
        public TItem Pop(out TPriority key) => this.Take(out key);
        public bool Pop([MaybeNullWhen(false)] out TItem item) => this.Take(out item);
        public TItem Pop() => this.Take();
    }
}
