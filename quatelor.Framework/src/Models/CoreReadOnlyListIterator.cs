using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>Represents a class that defines a <see cref="IEnumerator{T}"/> interface to iterate <see cref="IReadOnlyList{T}"/> items.</summary>
/// <typeparam name="TItem">The type of the iterated items.</typeparam>
public sealed class CoreReadOnlyListIterator<TItem> : CoreIterator<TItem>
{
	/// <summary>Represents a function to return the version of the source list.</summary>
	private readonly Func<int>? _getVersion;
	/// <summary>Represents the list of items to iterate.</summary>
	private readonly IReadOnlyList<TItem> _list;
	/// <summary>Initializes a new instance of the <see cref="CoreReadOnlyListIterator{T}"/> class.</summary>
	/// <param name="list">A methods that implement the <see cref="IReadOnlyList{T}"/> interface.</param>
	/// <param name="getVersion">An optional methods to return the version of the source list.</param>
	/// <param name="cacheCount"><c>true</c> to cache the total count while initialized for faster iteration; <c>false</c> to get the count unlimited on each enumeration.</param>
	public CoreReadOnlyListIterator(IReadOnlyList<TItem> list, Func<int>? getVersion = default
	#pragma warning disable IDE1006 // suppress breaking change
	, NCObject? _ = null
	#pragma warning restore IDE1006
	, bool cacheCount = default) : base(_, cacheCount)
	{
		// The check runs after the base constructor, which does not touch the list.
		if (list is null) throw new ArgumentNullException(nameof(list));

		_list = list!;
		// Without a version function the base returns 0 every time, so changes to the list are
		// never detected.
		_getVersion = getVersion;
	}
	/// <inheritdoc/>
	protected override int GetCount() => _list.Count;
	/// <inheritdoc/>
	protected override TItem GetItem(int index) => _list[index];
	/// <inheritdoc/>
	protected override int GetVersion()
		=> _getVersion is null ? base.GetVersion()
		: _getVersion();
}
