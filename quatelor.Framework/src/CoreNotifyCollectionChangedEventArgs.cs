/*
 * Abstract event data for a collection change that exposes the added and removed items. Both item
 * properties and both Clone entry points delegate to protected abstract hooks, so derived types
 * decide how items are stored and copied.
 */
using System;
using System.Collections;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
public abstract class CoreNotifyCollectionChangedEventArgs
	: EventArgs
	, ICloneable
	, ICoreCloneable<CoreNotifyCollectionChangedEventArgs>
{
	protected abstract IEnumerable GetAddedItems();
	protected abstract IEnumerable GetRemovedItems();
	
	protected abstract CoreNotifyCollectionChangedEventArgs GetClone();

	protected CoreNotifyCollectionChangedEventArgs()
	{
	}
	
	/// <summary>
	/// The hook runs on each read, so a derived type may return a new sequence every time.
	/// </summary>
	public IEnumerable AddedItems => GetAddedItems();
	public IEnumerable RemovedItems => GetRemovedItems();

	#region ICloneable members

	/// <inheritdoc />
	public CoreNotifyCollectionChangedEventArgs Clone() => GetClone();

	/// <inheritdoc />
	object ICloneable.Clone() => GetClone();
	#endregion
}
}
