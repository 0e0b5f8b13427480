/*
 * Keeps a directed acyclic graph of integer-indexed entries and produces an order in which each
 * entry comes after every entry it depends on. The non-generic tracker stores pooled nodes with
 * sorted parent and child lists and a set of root indices. It rejects any dependency that would
 * close a cycle, and it caches the computed order until a change drops it. The generic tracker
 * maps caller step values onto entries of an inner tracker, keeping registered steps apart from
 * entries that exist only as dependencies and filtering the latter out of its results. Two pooled
 * buffer classes hold the scratch queues and sets used while adding dependencies and while
 * building the order.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

#region Internal

#region CoreSequenceDependencyTracker

/// <summary>
/// Entry indices are dense, handed out as 0, 1, 2 in AddEntry order and restarting at 0 only after
/// Clear; every index in _roots names a node with no parents.
/// </summary>
internal sealed class CoreSequenceDependencyTracker
	: ICoreSequenceDependencyTracker
	, ICoreClear
{

    #region Readonly fields

    private readonly ICoreInstancePool<CoreSequenceDependencyTrackerNode> _nodeInstancePool;
	private readonly ICoreInstancePool<CoreSequenceDependencyTrackerAddDependencyProcessBuffer> _addDependencyProcessBufferInstancePool;
	private readonly ICoreInstancePool<CoreSequenceDependencyTrackerBuildSequenceProcessBuffer> _buildSequenceProcessBufferInstancePool;

    /// <summary>
    /// Guards _items, _roots and _sequence; with NoRecursion, a thread holding the read lock cannot
    /// also take the write lock.
    /// </summary>
    private readonly ReaderWriterLockSlim _lock;
	private readonly List<CoreSequenceDependencyTrackerNode> _items;
	private readonly SortedSet<int> _roots;

    #endregion

    #region Variables

    /// <summary>
    /// Cached order, null whenever an entry or link has changed since it was last built.
    /// </summary>
    private IReadOnlyList<int>? _sequence;

    #endregion

    #region Properties

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IReadOnlyList<int> Sequence
	{
		get
		{
			_lock.EnterReadLock();
			try
			{
                if (_sequence is not null)
                    return _sequence;
			}
			finally
			{
                _lock.ExitReadLock();
            }

            // The read lock must be released before asking for the write lock, since NoRecursion
            // makes ReaderWriterLockSlim throw on a read-to-write upgrade; ??= re-checks because
            // another thread may have built the order in the gap.
            _lock.EnterWriteLock();
			try
			{
				return _sequence ??= BuildSequence();
			}
			finally
			{
                _lock.ExitWriteLock();
            }
		}
	}

    #endregion

    internal CoreSequenceDependencyTracker(
        ICoreInstancePool<CoreSequenceDependencyTrackerNode> nodeInstancePool,
        ICoreInstancePool<CoreSequenceDependencyTrackerAddDependencyProcessBuffer> addDependencyProcessBufferInstancePool,
		ICoreInstancePool<CoreSequenceDependencyTrackerBuildSequenceProcessBuffer> buildSequenceProcessBufferInstancePool
    ) {
		_nodeInstancePool = nodeInstancePool;
		_addDependencyProcessBufferInstancePool = addDependencyProcessBufferInstancePool;
		_buildSequenceProcessBufferInstancePool = buildSequenceProcessBufferInstancePool;
		_lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
		_items = new List<CoreSequenceDependencyTrackerNode>();
		_roots = new SortedSet<int>();
		_sequence = null;
	}

	#region Destructors

	/// <summary>
	/// Disposes the lock when the tracker is collected; any exception is ignored so finalization
	/// does not throw.
	/// </summary>
	[ExcludeFromCodeCoverage]
	~CoreSequenceDependencyTracker()
	{
		try
		{
			_lock.Dispose();
		}
		catch
		{ }
	}

	#endregion

	#region Methods

	#region ICoreClear

	public void Clear()
	{
		_lock.EnterWriteLock();
		try
		{
            // Nodes go back to the pool before the list is emptied; afterwards the next AddEntry
            // returns index 0 again.
            for (int i = _items.Count - 1; i >= 0; i--)
                _nodeInstancePool.Recycle(_items[i]);
            _items.Clear();
			_roots.Clear();
			_sequence = null;
		}
		finally
		{
            _lock.ExitWriteLock();
        }
	}

	#endregion

	/// <summary>
	/// The new index equals the previous count; a new entry has no links, so it starts as a root
	/// and the cached order is dropped.
	/// </summary>
	public int AddEntry()
	{
		int index;

        _lock.EnterWriteLock();
		try
		{
			index = _items.Count;
			var item = _nodeInstancePool.GetInstance();
			_items.Add(item);
			_roots.Add(index);
			_sequence = null;
			return index;
		}
		finally
		{
            _lock.ExitWriteLock();
        }
	}

	public void AddDependency(
		int index,
        IEnumerable<int> dependedIndices
	) {
		if (dependedIndices is null)
			throw new ArgumentNullException(nameof(dependedIndices));

		// The upgradeable read lock lets plain readers continue while the index is checked and the
		// buffer filled, yet excludes writers and other upgradeable holders, so _items cannot
		// change before the write lock is taken.
		_lock.EnterUpgradeableReadLock();
		try
        {
            if (index < 0 || index >= _items.Count)
                throw new CoreArgumentOutOfRangeException(nameof(index), index);

            var buffer = _addDependencyProcessBufferInstancePool.GetInstance();
            try
            {
			    // Range-checks each depended index against the current count and removes
			    // duplicates; a bad index throws here, before anything is changed.
			    buffer.UpdatePendingDependedIndices(dependedIndices, _items.Count);
			    // Nothing left to link, so the write lock is never taken and the cached order
			    // stays valid.
			    if (buffer.PendingDependedIndices.Count == 0)
				    return;
			    
			    _lock.EnterWriteLock();
			    try
			    {
					// False means the new links would form a cycle; no link has been added at that
					// point, so the graph is unchanged when the exception is thrown.
					if (!TryAddPendingDependency(index, buffer))
						throw new CoreInfiniteRecursionDetectedException();
			    }
			    finally
			    {
				    _lock.ExitWriteLock();
			    }
		    }
            finally
            {
                _addDependencyProcessBufferInstancePool.Recycle(buffer);
            }
        }
		finally
		{
            _lock.ExitUpgradeableReadLock();
        }
	}

	/// <summary>
	/// Same steps as the enumerable overload, with the buffer reading the array by position.
	/// </summary>
	public void AddDependency(
		int index,
        params int[] dependedIndices
	) {
		_lock.EnterUpgradeableReadLock();
		try
		{
			if (index < 0 || index >= _items.Count)
				throw new CoreArgumentOutOfRangeException(nameof(index), index);

			var buffer = _addDependencyProcessBufferInstancePool.GetInstance();
			try
			{
				buffer.UpdatePendingDependedIndices(dependedIndices, _items.Count);
				if (buffer.PendingDependedIndices.Count == 0)
					return;

				_lock.EnterWriteLock();
				try
				{
					if (!TryAddPendingDependency(index, buffer))
						throw new CoreInfiniteRecursionDetectedException();
				}
				finally
				{
					_lock.ExitWriteLock();
				}
			}
			finally
			{
				_addDependencyProcessBufferInstancePool.Recycle(buffer);
			}
		}
		finally
		{
			_lock.ExitUpgradeableReadLock();
		}
	}

	/// <summary>
	/// Links from the depended entries to index are allowed only if none of them is index itself or
	/// one of its descendants, so this walks every descendant breadth first and fails on the first
	/// one in the pending set. Example: with entry 1 already depending on 0, asking 0 to depend on
	/// 1 starts at 0, queues its child 1, finds it pending and returns false.
	/// </summary>
	private bool TryAddPendingDependency(
        int index,
		CoreSequenceDependencyTrackerAddDependencyProcessBuffer buffer
	) {
		if (buffer.IsPendingDependedIndex(index))
			return false;
		int currentIndex = index;
		do
		{
			var childIndices = _items[currentIndex].ChildIndices;
			int numberOfChildIndices = childIndices.Count;
			for (int i = 0; i < numberOfChildIndices; i++)
			{
				int childIndex = childIndices[i];
				// Only newly queued children are tested; an index seen before was already tested
				// when first queued.
				if (buffer.EnqueuePendingChildIndex(childIndex) && buffer.IsPendingDependedIndex(childIndex))
					return false;
			}
		}
		while (buffer.DequeuePendingChildIndex(out currentIndex));

		var item = _items[index];
		bool itemWasRoot = item.IsRoot;
		bool itemChanged = false;
		var pendingDependedIndices = buffer.PendingDependedIndices;
		int numberOfPendingDependedIndices = pendingDependedIndices.Count;
        for (int j = 0; j < numberOfPendingDependedIndices; j++)
		{
			int dependedIndex = pendingDependedIndices[j];
			var dependedItem = _items[dependedIndex];
			// The non-short-circuit | makes both AddParentItem and AddChildItem run for each
			// depended index whatever the earlier results, and itemChanged turns true if any link
			// is new.
			itemChanged =
                item.AddParentItem(dependedIndex)
                | dependedItem.AddChildItem(index)
                | itemChanged;
		}
		// An entry stops being a root when it gains its first parent; _roots must drop it so
		// BuildSequence does not start from it.
		if (itemWasRoot && !item.IsRoot)
		{
			_roots.Remove(index);
			itemChanged = true;
        }
		// Re-adding links that already exist leaves the cached order in place.
		if (itemChanged)
			_sequence = null;
        
        return true;
	}

    /// <summary>
    /// Walks breadth first from the roots in ascending order, since _roots is sorted; an entry is
    /// emitted once all its parents have been, and an entry dequeued too early goes to the back.
    /// Example: 3 depends on 0 and 2, 2 on 1; queue [0,1]; 0 is emitted and queues 3, 1 is emitted
    /// and queues 2, 3 is re-queued behind 2, then 2 and 3 follow, giving 0,1,2,3. The re-queuing
    /// ends because AddDependency keeps the graph free of cycles.
    /// </summary>
    private IReadOnlyList<int> BuildSequence()
	{
		var sequence = new List<int>(_items.Count);
		var processBuffer = _buildSequenceProcessBufferInstancePool.GetInstance();
        try
        {
	        processBuffer.InitQueue(_roots);
	        while (processBuffer.DequeueIndex(out int itemIndex))
	        {
				var item = _items[itemIndex];
		        if (item.HasNoPendingDependencies(processBuffer.ReturnedIndices))
		        {
			        processBuffer.ReturnedIndices.Add(itemIndex);
			        sequence.Add(itemIndex);
			        var childIndices = item.ChildIndices;
			        int numberOfChildIndices = childIndices.Count;
                    for (int i = 0; i < numberOfChildIndices; i++)
                    {
				        int childIndex = childIndices[i];
				        // EnqueueIndex skips indices already queued, so an entry with several
				        // parents is queued once, by whichever parent is emitted first.
				        processBuffer.EnqueueIndex(childIndex);
                    }
                }
		        else
                {
			        processBuffer.ReenqueueIndex(itemIndex);
                }
	        }
		}
        finally
        {
            _ = _buildSequenceProcessBufferInstancePool.Recycle(processBuffer);
        }
		return sequence.AsReadOnly();
	}

	/// <summary>
	/// Cuts the order after each entry whose index is in splitIndices, so each split entry closes
	/// its segment and any remainder forms a last segment. Example: order 0,1,2,3 with {1} gives
	/// [0,1] and [2,3]; with {3} only [0,1,2,3]. Split indices absent from the order are ignored.
	/// Because this is an iterator, the null check and the read of Sequence run only when
	/// enumeration starts.
	/// </summary>
	public IEnumerable<IReadOnlyList<int>> GetSequence(IEnumerable<int> splitIndices)
	{
		if (splitIndices is null)
			throw new ArgumentNullException(nameof(splitIndices));

		var splitSet = new HashSet<int>(splitIndices);
		var sequence = Sequence;
        if (splitSet.Count == 0 || sequence.Count == 0)
		{
			yield return sequence;
			yield break;
		}

		int start = 0;
		int numberOfSteps = sequence.Count;
		for (int i = 0; i < numberOfSteps; i++)
		{
			int index = sequence[i];
			if (!splitSet.Contains(index))
				continue;

			var segment = new CoreReadOnlyListSegment<int>(sequence, start, i - start + 1);
			yield return segment;
			start = i + 1;
		}

		// When the last entry was a split point, start equals the count and no empty trailing
		// segment is produced.
		if (start >= numberOfSteps)
			yield break;

		{
			var segment = new CoreReadOnlyListSegment<int>(sequence, start, numberOfSteps - start);
			yield return segment;
		}
	}

	public IEnumerable<IReadOnlyList<int>> GetSequence(params int[] splitIndices) => GetSequence((IEnumerable<int>)splitIndices);

    #endregion

}

#endregion

#region CoreSequenceDependencyTracker<TStep>

/// <summary>
/// Each distinct step under the supplied comparer owns one entry of the inner tracker; _steps holds
/// the entries registered as steps, while entries created only as a dependency still constrain the
/// order but are left out of results.
/// </summary>
internal sealed class CoreSequenceDependencyTracker<TStep>
	: ICoreSequenceDependencyTracker<TStep>
    , ICoreClear
{

	#region Readonly fields

	/// <summary>
	/// Guards the maps, _steps and _sequence; the inner tracker is called while this lock is held
	/// and takes its own separate lock.
	/// </summary>
	private readonly ReaderWriterLockSlim _lock;
	private readonly ICoreSequenceDependencyTracker _sequenceTracker;
	private readonly HashSet<int> _steps;
	private readonly Dictionary<TStep, int> _sequenceIndexByStep;
	private readonly Dictionary<int, TStep> _stepBySequenceIndex;

	#endregion

	#region Variables

	private IReadOnlyList<TStep>? _sequence;

    #endregion

    #region Properties

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IReadOnlyList<TStep> Sequence
	{
		get
		{
			_lock.EnterReadLock();
			try
			{
				if (_sequence is not null)
					return _sequence;
			}
			finally
			{
				_lock.ExitReadLock();
			}

			_lock.EnterWriteLock();
			try
			{
				// BuildSequence reads the inner tracker's Sequence while this write lock is held.
				return _sequence ??= BuildSequence();
			}
			finally
			{
				_lock.ExitWriteLock();
			}
		}
	}

	#endregion

	internal CoreSequenceDependencyTracker(
		ICoreSequenceDependencyTrackerFactory sequenceTrackerFactory,
		IEqualityComparer<TStep> stepComparer
	) {
		_lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
		_sequenceTracker = sequenceTrackerFactory.CreateTracker();
		_steps = new HashSet<int>();
		_sequenceIndexByStep = new Dictionary<TStep, int>(stepComparer);
		_stepBySequenceIndex = new Dictionary<int, TStep>();
		_sequence = null;
	}

	#region Destructors

	[ExcludeFromCodeCoverage]
	~CoreSequenceDependencyTracker()
	{
		try
		{
			_lock.Dispose();
		}
		catch { }
	}

	#endregion

    #region Methods

    #region ICoreClear

	public void Clear()
	{
		_lock.EnterWriteLock();
		try
		{
			_sequenceTracker.Clear();
			_steps.Clear();
			_sequenceIndexByStep.Clear();
			_stepBySequenceIndex.Clear();
			_sequence = null;
		}
		finally
		{
			_lock.ExitWriteLock();
		}
	}

    #endregion

	/// <summary>
	/// A step first seen only as a dependency is promoted here and from then on appears in results.
	/// </summary>
	private int EnsureStep(TStep step)
	{
		if (_sequenceIndexByStep.TryGetValue(step, out int sequenceIndex))
        {
			_steps.Add(sequenceIndex);
            return sequenceIndex;
        }

        sequenceIndex = _sequenceTracker.AddEntry();
        _steps.Add(sequenceIndex);
        _sequenceIndexByStep.Add(step, sequenceIndex);
        _stepBySequenceIndex.Add(sequenceIndex, step);
        return sequenceIndex;
    }

    /// <summary>
    /// Finds or creates the entry without marking it, so an existing step keeps its mark and a new
    /// entry stays dependency-only.
    /// </summary>
    private int EnsureDependency(TStep step)
    {
        if (_sequenceIndexByStep.TryGetValue(step, out int sequenceIndex))
            return sequenceIndex;

        sequenceIndex = _sequenceTracker.AddEntry();
        _sequenceIndexByStep.Add(step, sequenceIndex);
        _stepBySequenceIndex.Add(sequenceIndex, step);
        return sequenceIndex;
    }

	public void RegisterStep(TStep step)
	{
		if (step is null)
			throw new ArgumentNullException(nameof(step));

		_lock.EnterWriteLock();
		try
		{
			_ = EnsureStep(step);
			_sequence = null;
		}
		finally
		{
            _lock.ExitWriteLock();
		}
	}

	public void RegisterStep(
		TStep step,
        IEnumerable<TStep> dependedSteps
	) {
		if (step is null)
			throw new ArgumentNullException(nameof(step));
		if (dependedSteps is null)
			throw new ArgumentNullException(nameof(dependedSteps));

		RegisterStep(step, false, dependedSteps);
	}

	public void RegisterStep(
		TStep step,
        params TStep[] dependedSteps
	) {
		if (step is null)
			throw new ArgumentNullException(nameof(step));
		if (dependedSteps is null)
			throw new ArgumentNullException(nameof(dependedSteps));

        RegisterStep(step, false, dependedSteps);
    }

	/// <summary>
	/// The step stays dependency-only unless some RegisterStep call marks it, and only then appears
	/// in results.
	/// </summary>
	public void RegisterDependency(
		TStep step,
        IEnumerable<TStep> dependedSteps
	) {
		if (step is null)
			throw new ArgumentNullException(nameof(step));
		if (dependedSteps is null)
			throw new ArgumentNullException(nameof(dependedSteps));

        RegisterStep(step, true, dependedSteps);
    }

    public void RegisterDependency(
		TStep step,
        params TStep[] dependedSteps
	) {
		if (step is null)
			throw new ArgumentNullException(nameof(step));
		if (dependedSteps is null)
			throw new ArgumentNullException(nameof(dependedSteps));

		RegisterStep(step, true, dependedSteps);
	}

	/// <summary>
	/// Split steps become entry indices, dropping nulls and unknown steps; each inner segment is
	/// filtered to registered steps and mapped back, so a segment of only dependency-only entries
	/// comes out empty. The read lock is held from the first MoveNext until enumeration ends or the
	/// enumerator is disposed, so writers block meanwhile, and under NoRecursion a registering call
	/// from the same thread during enumeration throws.
	/// </summary>
	public IEnumerable<IReadOnlyList<TStep>> GetSequence(IEnumerable<TStep> splitSteps)
	{
		if (splitSteps is null)
			throw new ArgumentNullException(nameof(splitSteps));

		_lock.EnterReadLock();
		try
		{
			// This query is lazy and runs when the inner tracker builds its split set, inside this
			// read lock during the first pass of the foreach.
			var splitIndices =
				from x in splitSteps
				where x is not null
				let y = _sequenceIndexByStep.TryGetValue(x, out int index) ? index : -1
				where y != -1
				select y;
			var sequence = _sequenceTracker.GetSequence(splitIndices);
			foreach (var chunk in sequence)
				yield return chunk
                    .Where(_steps.Contains)
                    .Select(x => _stepBySequenceIndex[x])
                    .AsReadOnly();
		}
        finally
        {
			_lock.ExitReadLock();
        }
    }

	public IEnumerable<IReadOnlyList<TStep>> GetSequence(params TStep[] splitSteps) => GetSequence((IEnumerable<TStep>)splitSteps);

	/// <summary>
	/// The cached order is dropped before linking, so it is discarded even when AddDependency
	/// throws after new entries were created. Example: RegisterStep(A, B) on an empty tracker makes
	/// A entry 0 and a step, B entry 1 dependency-only, and 0 depends on 1, so Sequence is [A].
	/// </summary>
	private void RegisterStep(
		TStep step,
        bool stepIsDependencyOnly,
		IEnumerable<TStep> dependedSteps
	) {
		_lock.EnterWriteLock();
		try
		{
			int sequenceIndex = stepIsDependencyOnly ? EnsureDependency(step) : EnsureStep(step);
			_sequence = null;
			// The two list branches read by position instead of enumerating; all three branches
			// build the same index list with nulls skipped.
			if (dependedSteps is IList<TStep> dependedStepList)
			{
				int numberOfDependedSteps = dependedStepList.Count;
				var dependedIndices = new List<int>(numberOfDependedSteps);
				for (int i = 0; i < numberOfDependedSteps; i++)
				{
					var dependedStep = dependedStepList[i];
					if (dependedStep is null)
						continue;

					int dependedSequenceIndex = EnsureDependency(dependedStep);
					dependedIndices.Add(dependedSequenceIndex);
				}
				_sequenceTracker.AddDependency(sequenceIndex, dependedIndices);
			}
			else if (dependedSteps is IReadOnlyList<TStep> dependedStepReadOnlyList)
			{
				int numberOfDependedSteps = dependedStepReadOnlyList.Count;
				var dependedIndices = new List<int>(numberOfDependedSteps);
				for (int i = 0; i < numberOfDependedSteps; i++)
				{
					var dependedStep = dependedStepReadOnlyList[i];
					if (dependedStep is null)
						continue;

					int dependedSequenceIndex = EnsureDependency(dependedStep);
					dependedIndices.Add(dependedSequenceIndex);
				}
				_sequenceTracker.AddDependency(sequenceIndex, dependedIndices);
			}
			else
			{
				// The query is materialized here, so every EnsureDependency call completes inside
				// this write lock before the inner tracker checks the indices.
				var dependedIndices =
					(from x in dependedSteps
					where x is not null
					select EnsureDependency(x)).ToList();
				_sequenceTracker.AddDependency(sequenceIndex, dependedIndices);
			}
		}
		finally
        {
			_lock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Relative order from the inner tracker is kept; only dependency-only entries are removed.
    /// </summary>
    private IReadOnlyList<TStep> BuildSequence()
    {
		var indices = _sequenceTracker.Sequence;
		int numberOfIndices = indices.Count;
        var steps = new List<TStep>(numberOfIndices);
		for (int i = 0; i < numberOfIndices; i++)
		{
			int index = indices[i];
			if (!_steps.Contains(index))
				continue;
			var step = _stepBySequenceIndex[index];
			steps.Add(step);
        }
        return steps.AsReadOnly();
    }

    #endregion

}

#endregion

#region CoreSequenceDependencyTrackerAddDependencyProcessBuffer

/// <summary>
/// Scratch state for one AddDependency call: depended indices in first-seen order, a set for fast
/// membership tests, and the queue plus visited set for the descendant walk.
/// </summary>
internal sealed class CoreSequenceDependencyTrackerAddDependencyProcessBuffer

{

    #region Static objects

    /// <summary>
    /// Empties all four collections, returning an instance to its freshly constructed state.
    /// </summary>
    internal static void Cleanup(CoreSequenceDependencyTrackerAddDependencyProcessBuffer instance)
    {
        instance._pendingDependedIndices.Clear();
        instance._pendingDependedIndicesSet.Clear();
        instance._pendingChildIndices.Clear();
        instance._queuedChildIndices.Clear();
    }

    #endregion

    #region Readonly fields

    private readonly List<int> _pendingDependedIndices;
    private readonly HashSet<int> _pendingDependedIndicesSet;
	private readonly CoreQueue<int> _pendingChildIndices;
    private readonly HashSet<int> _queuedChildIndices;

    #endregion

    #region Properties

    internal IReadOnlyList<int> PendingDependedIndices { get; }

    #endregion

    public CoreSequenceDependencyTrackerAddDependencyProcessBuffer()
	{
        PendingDependedIndices = (_pendingDependedIndices = new List<int>()).AsReadOnly();
        _pendingDependedIndicesSet = new HashSet<int>();
        _pendingChildIndices = new CoreQueue<int>();
        _queuedChildIndices = new HashSet<int>();
    }


	/// <summary>
	/// Example with 3 entries: [2, 2, 0] leaves PendingDependedIndices as [2, 0], while [5] throws.
	/// </summary>
	internal void UpdatePendingDependedIndices(
        IEnumerable<int> dependedIndices,
        int numberOfItems
	) {
        if (dependedIndices is IList<int> dependedIndicesList)
        {
            int numberOfDependedIndices = dependedIndicesList.Count;
            for (int i = 0; i < numberOfDependedIndices; i++)
                AddPendingDependedIndex(dependedIndicesList[i], numberOfItems);
        }
        else if (dependedIndices is IReadOnlyList<int> dependedIndicesReadOnlyList)
        {
            int numberOfDependedIndices = dependedIndicesReadOnlyList.Count;
            for (int i = 0; i < numberOfDependedIndices; i++)
                AddPendingDependedIndex(dependedIndicesReadOnlyList[i], numberOfItems);
        }
        else
        {
	        foreach (int dependedIndex in dependedIndices)
		        AddPendingDependedIndex(dependedIndex, numberOfItems);
        }
	}

	internal void UpdatePendingDependedIndices(
		int[] dependedIndices,
        int numberOfItems
    ) {
		int numberOfDependedIndices = dependedIndices.Length;
        for (int i = 0; i < numberOfDependedIndices; i++)
            AddPendingDependedIndex(dependedIndices[i], numberOfItems);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void AddPendingDependedIndex(
	    int dependedIndex,
	    int numberOfItems
    ) {
	    // Valid indices lie in the range 0 to numberOfItems - 1.
	    if (dependedIndex < 0 || dependedIndex >= numberOfItems)
			throw new CoreArgumentOutOfRangeException(nameof(dependedIndex), dependedIndex);

		if (_pendingDependedIndicesSet.Add(dependedIndex))
			_pendingDependedIndices.Add(dependedIndex);
    }

	internal bool IsPendingDependedIndex(int index)
		=> _pendingDependedIndicesSet.Contains(index);

	/// <summary>
	/// True only the first time an index is offered, so each descendant is queued and tested once
	/// even when reachable by several paths.
	/// </summary>
	internal bool EnqueuePendingChildIndex(int childIndex)
    {
		if (!_queuedChildIndices.Add(childIndex))
            return false;
        _pendingChildIndices.Enqueue(childIndex);
        return true;
    }

    internal bool DequeuePendingChildIndex(out int childIndex)
		=> _pendingChildIndices.Dequeue(out childIndex);

}

#endregion

#region CoreSequenceDependencyTrackerBuildSequenceProcessBuffer

/// <summary>
/// Scratch state for one BuildSequence run: the work queue, the set of indices ever queued, and the
/// set of indices already emitted.
/// </summary>
internal sealed class CoreSequenceDependencyTrackerBuildSequenceProcessBuffer

{

    #region Static objects

    /// <summary>
    /// Empties all three collections, returning an instance to its freshly constructed state.
    /// </summary>
    internal static void Cleanup(CoreSequenceDependencyTrackerBuildSequenceProcessBuffer instance)
    {
        instance.ReturnedIndices.Clear();
        instance._pendingIndices.Clear();
        instance._enqueuedIndices.Clear();
	}

    #endregion

    #region Readonly fields

    private readonly CoreQueue<int> _pendingIndices;
	private readonly HashSet<int> _enqueuedIndices;

    #endregion

    #region Properties

    internal HashSet<int> ReturnedIndices { get; }

	#endregion

    public CoreSequenceDependencyTrackerBuildSequenceProcessBuffer()
    {
		ReturnedIndices = new HashSet<int>();
		_pendingIndices = new CoreQueue<int>();
		_enqueuedIndices = new HashSet<int>();
	}

	/// <summary>
	/// A root passes the filter only if _enqueuedIndices did not hold it yet, and is recorded
	/// there, so later EnqueueIndex calls skip it.
	/// </summary>
	internal void InitQueue(IEnumerable<int> roots)
	{
		_pendingIndices.Enqueue(roots.Where(_enqueuedIndices.Add));
	}

	internal void EnqueueIndex(int index)
	{
		if (!_enqueuedIndices.Add(index))
			return;
		_pendingIndices.Enqueue(index);
	}

	/// <summary>
	/// Bypasses the queued-once check because the index is already recorded; it goes to the back to
	/// wait for its parents.
	/// </summary>
	internal void ReenqueueIndex(int index)
		=> _pendingIndices.Enqueue(index);

	internal bool DequeueIndex(out int index)
		=> _pendingIndices.Dequeue(out index);
}

#endregion

#region CoreSequenceDependencyTrackerNode

/// <summary>
/// One entry: sorted, duplicate-free lists of parent indices (entries it depends on) and child
/// indices (entries depending on it).
/// </summary>
internal sealed class CoreSequenceDependencyTrackerNode
{
    #region Static objects

    internal static void Cleanup(CoreSequenceDependencyTrackerNode instance)
    {
        instance._parentIndices.Clear();
        instance._childIndices.Clear();
    }

    #endregion

    #region Readonly fields

    private readonly ICoreCollectionHelper _collectionHelper;

    private readonly List<int> _parentIndices;
    private readonly List<int> _childIndices;

    #endregion

    #region Properties

    internal IReadOnlyList<int> ChildIndices { get; }

    public bool IsRoot => _parentIndices.Count == 0;

    #endregion

    internal CoreSequenceDependencyTrackerNode(ICoreCollectionHelper collectionHelper)
	{
		_collectionHelper = collectionHelper;
		_parentIndices = new List<int>();
        ChildIndices = (_childIndices = new List<int>()).AsReadOnly();
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private bool TryAdd(
		List<int> items,
		int value
    ) {
		// A negative result is used as the bitwise complement of the insertion point, as with
		// List<T>.BinarySearch; example: [1, 4] and 3 give ~1, so 3 is inserted at 1 to make [1,
		// 3, 4]. A hit returns false, so no duplicate is stored.
		int index = _collectionHelper.BinarySearch(items, value);
		if (index >= 0)
			return false;
		index = ~index;
		items.Insert(index, value);
		return true;
	}

	internal bool AddParentItem(int index)
		=> TryAdd(_parentIndices, index);

	internal bool AddChildItem(int index)
		=> TryAdd(_childIndices, index);

	/// <summary>
	/// True when every parent has already been emitted, and always true for a root.
	/// </summary>
	internal bool HasNoPendingDependencies(HashSet<int> returnedIndices)
	{
		int numberOfParentIndices = _parentIndices.Count;
		for (int i = 0; i < numberOfParentIndices; i++)
		{
			int parentIndex = _parentIndices[i];
			if (!returnedIndices.Contains(parentIndex))
				return false;
		}
		return true;
	}

}

#endregion

#endregion
