using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>Represents a class that defines a <see cref="IEnumerator{T}"/> interface to iterate items.</summary>
/// <typeparam name="TItem">The type of the iterated items.</typeparam>
public sealed class CoreRelayIterator<TItem> : CoreIterator<TItem>
{
	/// <summary>Represents a function to get the count of items to iterate.</summary>
	private readonly Func<int> _getCount;
	/// <summary>Represents a function to get one item by index.</summary>
	private readonly Func<int, TItem> _getItem;
	/// <summary>Represents a function to return the version of the source.</summary>
	private readonly Func<int>? _getVersion;
	/// <summary>Initializes a new instance of the <see cref="CoreRelayIterator{TItem}"/> class.</summary>
	/// <param name="getCount">A function to get the count of items to iterate.</param>
	/// <param name="getItem">A function to get one item by index.</param>
	/// <param name="getVersion">An optional methods to return the version of the source list.</param>
	/// <param name="cacheCount"><c>true</c> to cache the total count while initialized for faster iteration; <c>false</c> to get the count unlimited on each enumeration.</param>
	public CoreRelayIterator(Func<int> getCount, Func<int, TItem> getItem, Func<int>? getVersion = default
	#pragma warning disable IDE1006 // suppress breaking change
	, NCObject? _ = null
	#pragma warning restore IDE1006
	, bool cacheCount = default) : base(_, cacheCount)
	{
		// Both delegates are checked before any field is set, so a null argument leaves no partly
		// built iterator in use.
		if (getCount is null) throw new ArgumentNullException(nameof(getCount));
		if (getItem is null) throw new ArgumentNullException(nameof(getItem));

		_getCount = getCount!;
		_getItem = getItem!;
		// Without a version function the base returns 0 every time, so the relay cannot report
		// changes to its source.
		_getVersion = getVersion;
	}
	/// <inheritdoc/>
	protected override int GetCount() => _getCount();
	/// <inheritdoc/>
	protected override TItem GetItem(int index) => _getItem(index);
	/// <inheritdoc/>
	protected override int GetVersion()
		=> _getVersion is null ? base.GetVersion()
		: _getVersion();
}
