/*
 * Builds sequence dependency trackers that share three pools, created once per factory. One pool
 * holds tracker nodes, one holds the buffers used while adding dependencies, and one holds the
 * buffers used while building a sequence. The non-generic CreateTracker hands those pools to each
 * new tracker. The generic overload instead builds a typed tracker from this factory and an
 * optional step comparer. Every pool is created with isThreadSafe set, and all trackers from one
 * factory use the same three pools.
 */
using System.Collections.Generic;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	public sealed class CoreSequenceDependencyTrackerFactory : ICoreSequenceDependencyTrackerFactory
	{
		private readonly ICoreCollectionHelper _collectionHelper;
		private readonly ICoreInstancePool<CoreSequenceDependencyTrackerNode> _nodeInstancePool;
		private readonly ICoreInstancePool<CoreSequenceDependencyTrackerAddDependencyProcessBuffer> _addDependencyProcessBufferInstancePool;
		private readonly ICoreInstancePool<CoreSequenceDependencyTrackerBuildSequenceProcessBuffer> _buildSequenceProcessBufferInstancePool;

		public CoreSequenceDependencyTrackerFactory(
			ICoreCollectionHelper collectionHelper,
			ICoreInstancePoolFactory instancePoolFactory)
		{
			if (collectionHelper == null) throw new System.ArgumentNullException(nameof(collectionHelper));
			if (instancePoolFactory == null) throw new System.ArgumentNullException(nameof(instancePoolFactory));

			_collectionHelper = collectionHelper;

			// Nodes come from CreateNode so that each one receives the shared collection helper.
			// The node type's own Cleanup is registered as the pool's cleanup step.
			_nodeInstancePool =
				instancePoolFactory.CreateInstancePool(
					createInstanceCallback: CreateNode,
					maxCapacity: 0,
					prepare: null,
					canRecycle: null,
					cleanup: CoreSequenceDependencyTrackerNode.Cleanup,
					isThreadSafe: true);

			// The two buffer pools use the overload without a creation callback, and each
			// registers its buffer type's own Cleanup.
			_addDependencyProcessBufferInstancePool =
				instancePoolFactory.CreateInstancePool<CoreSequenceDependencyTrackerAddDependencyProcessBuffer>(
					maxCapacity: 0,
					prepare: null,
					canRecycle: null,
					cleanup: CoreSequenceDependencyTrackerAddDependencyProcessBuffer.Cleanup,
					isThreadSafe: true);

			_buildSequenceProcessBufferInstancePool =
				instancePoolFactory.CreateInstancePool<CoreSequenceDependencyTrackerBuildSequenceProcessBuffer>(
					maxCapacity: 0,
					prepare: null,
					canRecycle: null,
					cleanup: CoreSequenceDependencyTrackerBuildSequenceProcessBuffer.Cleanup,
					isThreadSafe: true);
		}

		/// <summary>
		/// This is an instance method, not a static one, because it reads _collectionHelper. The
		/// constructor assigns that field before it creates the node pool.
		/// </summary>
		private CoreSequenceDependencyTrackerNode CreateNode()
		{
			return
				new CoreSequenceDependencyTrackerNode(
					collectionHelper: _collectionHelper);
		}

		public ICoreSequenceDependencyTracker CreateTracker()
		{
			return
				new CoreSequenceDependencyTracker(
					nodeInstancePool: _nodeInstancePool,
					addDependencyProcessBufferInstancePool: _addDependencyProcessBufferInstancePool,
					buildSequenceProcessBufferInstancePool: _buildSequenceProcessBufferInstancePool);
		}

		/// <summary>
		/// Unlike the non-generic overload, the typed tracker receives this factory rather than the
		/// pools. A null comparer is passed on unchanged.
		/// </summary>
		public ICoreSequenceDependencyTracker<TStep> CreateTracker<TStep>(
			IEqualityComparer<TStep> comparer = null)
		{
			return
				new CoreSequenceDependencyTracker<TStep>(
					sequenceTrackerFactory: this,
					stepComparer: comparer);
		}
	}
}
