using System.Collections;
using System.Collections.Generic;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>Represents a class that defines a <see cref="IEnumerator{T}"/> interface to iterate items.</summary>
/// <typeparam name="TItem">The type of the iterated items.</typeparam>
public abstract class CoreIterator<TItem> : IEnumerator<TItem>
{
	#region fields
	/// <summary>Represents a value indicating whether the iteration has been initialized.</summary>
	private bool _isInitialized;
	/// <summary>Represents the original version to detect changes.</summary>
	private int _version;
	/// <summary>Represents a value indicating whether the count of items is cached on initialization.</summary>
	private readonly bool _cacheCount;
	/// <summary>Represents the original count of items.</summary>
	private int _count;
	/// <summary>Represents the current index.</summary>
	private int _index;
	/// <summary>Represents the current item.</summary>
	private TItem? _item;
	/// <summary>Gets the count of items to iterate.</summary>
	/// <returns>The count of items.</returns>
	protected abstract int GetCount();
	/// <summary>Gets one item by index.</summary>
	/// <param name="index">The index of the item to get.</param>
	/// <returns>The item matching to index.</returns>
	protected abstract TItem GetItem(int index);
	#endregion
	#region properties
	/// <summary>Gets the current item.</summary>
	/// <returns>The current item.</returns>
	/// <exception cref="CoreInvalidOperationException">Will be thrown if this function is called before MoveNext finished first- or has finished last iteration.</exception>
	public TItem Current
	{
		// The state is only valid after a MoveNext that returned true; before the first call, and
		// after Reset or Dispose, the index is -1.
		get
		{
			if (!_isInitialized || _index is -1) throw new CoreInvalidOperationException(this, nameof(Current));

			// Non-null here is only guaranteed because _index is set past -1 together with _item
			// in MoveNext.
			return _item!;
		}
	}
	/// <inheritdoc/>
	object? IEnumerator.Current => Current;
	#endregion
	#region constructors
	/// <summary>Initializes a new instance of the <see cref="CoreIterator{TItem}"/> class.</summary>
	/// <param name="cacheCount"><c>true</c> to cache the total count while initialized for faster iteration; <c>false</c> to get the count unlimited on each enumeration.</param>
	#pragma warning disable IDE1006 // suppress breaking change
	protected CoreIterator(NCObject? _ = null
	, bool cacheCount = default)
	{
		_cacheCount = cacheCount;

		// Both constructors start from the same reset state, so the first MoveNext always runs
		// Initialize.
		ResetInternal();
	}
	/// <summary>Initializes a new instance of the <see cref="CoreIterator{TItem}"/> class.</summary>
	protected CoreIterator()
	{
		_cacheCount = default;

		ResetInternal();
	}
	#pragma warning restore IDE1006
	#endregion
	#region functions
	/// <inheritdoc/>
	public virtual void Dispose() => ResetInternal();
	/// <inheritdoc/>
	public virtual void Reset() => ResetInternal();
	/// <summary>Resets the <see cref="CoreIterator{T}"/> back to the initial (virgin) state.</summary>
	private void ResetInternal()
	{
		_isInitialized = default;
		_version = default;
		_count = default;
		// An index of -1 marks "before the first item"; MoveNext adds one, so the first item read
		// is index 0.
		_index = -1;
		_item = default;
	}
	/// <summary>Initializes the <see cref="CoreIterator{T}"/>.</summary>
	private void Initialize()
	{
		// The version is captured once per iteration; every later MoveNext compares against it and
		// throws on a mismatch.
		_version = GetVersion();
		// Without caching, the count stays 0 and MoveNext asks GetCount on every step, so items
		// added or removed mid-iteration move the end.
		_count = _cacheCount ? GetCount() : default;
		_index = -1;
		_item = default;
		_isInitialized = true;
	}
	/// <inheritdoc/>
	/// <exception cref="CoreCollectionChangedException">Will be thrown if the collection had been changed during the iteration.</exception>
	public bool MoveNext()
	{
		// The version check is skipped on the first call because the version was just captured by
		// Initialize.
		if (!_isInitialized) Initialize();
		else if (GetVersion() != _version) throw new CoreCollectionChangedException();

		var index = _index + 1;
		// With a cached count of 3, indexes 0, 1 and 2 are read and the fourth call returns false,
		// even if the source has grown since.
		if (_cacheCount ? index >= _count : index >= GetCount()) return false;

		// The item is fetched before the index moves, so if GetItem throws, Current still refers
		// to the previous item.
		var item = GetItem(index);
		_index = index;
		_item = item;

		return true;
	}
	/// <summary>Gets the current version.</summary>
	/// <returns>The current version.</returns>
	protected virtual int GetVersion() => default;
	#endregion
}
