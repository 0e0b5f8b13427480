/*
 * Tracks, per thread, which owner objects have been entered and not yet exited, so Contains tells
 * whether the calling thread is inside an Enter/Exit span for an owner. A thread's list comes from
 * an instance pool on its first Enter and goes back to the pool when its last entry exits, after
 * the thread-local slot is reset to null. Exit and Contains only look at the calling thread's
 * list, so an Exit on another thread does not undo an Enter. Duplicate entries are kept, and each
 * Exit removes one of them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

#pragma warning disable S2326

/// <inheritdoc />
public sealed class CoreIsThreadPoolThreadTracker : ICoreIsThreadPoolThreadTracker
{
	//==========
	//==========
	#region Named

	private sealed class OwnerSet : ICoreIsThreadPoolThreadTracker, ICoreIsEmpty
	{
		private readonly List<object> _owners;

		public bool IsEmpty => _owners.Count == 0;

		internal static OwnerSet Create() => new OwnerSet();

		/// <summary>
		/// Clear keeps capacity, so only lists that never grew are reused; an eleventh Add grows
		/// the list to capacity 20, and that set is then not recycled.
		/// </summary>
		internal static bool CanRecycle(OwnerSet instance) => instance._owners.Capacity == InitialStackSize;

		internal static void Cleanup(OwnerSet instance)
		{
			instance._owners.Clear();
		}

		private OwnerSet()
		{
			_owners = new List<object>(InitialStackSize);
		}

		public void Enter(object owner)
		{
			_owners.Add(owner);
		}

		public void Exit(object owner)
		{
			// Removes the latest matching entry, so nested entries of one owner unwind one at a
			// time: [A, B, A] becomes [A, B] after Exit(A).
			var index = _owners.LastIndexOf(owner);
			if (index != -1)
			{
				_owners.RemoveAt(index);
			}
		}

		public bool Contains(object owner) => _owners.LastIndexOf(owner) != -1;
	}

	#endregion Named

	//==========
	//==========
	#region Constants

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private const int InitialStackSize = 10;

	#endregion Constants

	//==========
	//==========
	#region Fields

	private readonly ICoreInstancePool<OwnerSet> _ownerCollectionInstancePool;
	private readonly ThreadLocal<OwnerSet?> _owners;

	#endregion Fields

	//==========
	//==========
	#region (De)Construction

	public CoreIsThreadPoolThreadTracker(ICoreInstancePoolFactory instancePoolFactory)
	{
		if (instancePoolFactory is null)
		{
			throw new ArgumentNullException(nameof(instancePoolFactory));
		}

		// The pool builds sets with Create, accepts them back only when CanRecycle holds, and
		// empties them with Cleanup.
		_ownerCollectionInstancePool = instancePoolFactory.CreateInstancePool<OwnerSet>(
			OwnerSet.Create,
			null,
			0,
			null,
			OwnerSet.CanRecycle,
			OwnerSet.Cleanup,
			true);
		// Each thread starts with no set, so nothing is taken from the pool until that thread
		// calls Enter.
		_owners = new ThreadLocal<OwnerSet?>(() => null, false);
	}

	/// <summary>
	/// Exceptions are swallowed because one escaping a finalizer would end the process.
	/// </summary>
	~CoreIsThreadPoolThreadTracker()
	{
		try
		{
			_owners.Dispose();
		}
		catch
		{
			// ignored
		}
	}

	#endregion (De)Construction

	//==========
	//==========
	#region Methods

	public void Enter(object owner)
	{
		if (owner is null)
		{
			throw new ArgumentNullException(nameof(owner));
		}

		// The first Enter on a thread fills the empty slot from the pool, and later Enters reuse
		// that set.
		var wrappedOwners = _owners;
		(wrappedOwners.Value ??= _ownerCollectionInstancePool.GetInstance())
			.Enter(owner);
	}

	public void Exit(object owner)
	{
		if (owner is null)
		{
			throw new ArgumentNullException(nameof(owner));
		}

		// A thread that has never touched the slot has nothing to exit.
		if (!_owners.IsValueCreated)
		{
			return;
		}

		var wrappedOwners = _owners.Value;
		if (wrappedOwners is null)
		{
			return;
		}

		wrappedOwners.Exit(owner);
		if (!wrappedOwners.IsEmpty)
		{
			return;
		}

		// The slot is cleared before recycling so this thread keeps no reference to a set the pool
		// may hand to another thread.
		_owners.Value = null;
		_ownerCollectionInstancePool.Recycle(wrappedOwners);
	}

	public bool Contains(object owner)
	{
		if (owner is null)
		{
			throw new ArgumentNullException(nameof(owner));
		}

		// Avoids reading Value on threads that never entered, and reports false for them.
		if (!_owners.IsValueCreated)
		{
			return false;
		}

		var wrappedOwners = _owners.Value;
		return (wrappedOwners is not null) && wrappedOwners.Contains(owner);
	}

	#endregion Methods
}

#pragma warning restore S2326
