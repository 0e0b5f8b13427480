using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>Tuple (of 4 items) reference equality comparer.</summary>
/// <typeparam name="TTuple">Type of tuples.</typeparam>
/// <typeparam name="TItem1">Type of first item.</typeparam>
/// <typeparam name="TItem2">Type of second item.</typeparam>
/// <typeparam name="TItem3">Type of third item.</typeparam>
/// <typeparam name="TItem4">Type of fourth item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4> : CoreTupleReferenceEqualityComparer<TTuple>
	where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4>
{
	/// <summary>
	/// Set once in the constructor and never null afterwards. Equals and GetHashCode both use this
	/// field, which keeps them consistent for the first item.
	/// </summary>
	private readonly IEqualityComparer<TItem1> _item1EqualityComparer;

	private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

	private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

	private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

	/// <summary>Initialize new instance of 'CoreTupleReferenceEqualityComparer' class.</summary>
	/// <param name="item1EqualityComparer">
	/// First item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item2EqualityComparer">
	/// Second item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item3EqualityComparer">
	/// Third item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item4EqualityComparer">
	/// Fourth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer,
		IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer,
		IEqualityComparer<TItem4>? item4EqualityComparer)
	{
		// A null comparer argument is replaced with the default comparer here, so every field is
		// non-null after construction and no later call has to check for null.
		_item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
		_item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
		_item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
		_item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
	}

	/// <inheritdoc />
	public override bool Equals(TTuple? x, TTuple? y)
	{
		// Two null tuples count as equal, and a null tuple never equals a non-null one. For
		// example, Equals(null, null) is true and Equals(null, t) is false.
		if (x is null)
		{
			return y is null;
		}

		// Once this check passes, both tuples are known to be non-null, so the item reads below
		// cannot fail on a missing tuple.
		if (y is null)
		{
			return false;
		}

		// The && chain stops at the first item pair that differs, so later item comparers are not
		// called. Equality holds only when every item pair matches under its own comparer.
		return _item1EqualityComparer.Equals(x.Item1, y.Item1)
			&& _item2EqualityComparer.Equals(x.Item2, y.Item2)
			&& _item3EqualityComparer.Equals(x.Item3, y.Item3)
			&& _item4EqualityComparer.Equals(x.Item4, y.Item4);
	}

	/// <inheritdoc />
	public override int GetHashCode(TTuple obj)
	{
		// A null tuple has no items to hash, so it is rejected here, even though Equals accepts
		// null. Dictionaries and hash sets do not pass a null key to GetHashCode, so this only
		// affects direct callers.
		if (obj is null)
		{
			throw new ArgumentNullException(nameof(obj));
		}

		// Each item is hashed with the same comparer that Equals uses for it, so two tuples that
		// Equals calls equal get the same hash code, provided each item comparer keeps that rule
		// itself.
		var hashCode = CoreHashCode.New;
		// The result of each append is assigned back, so the next item builds on the state that
		// already holds the earlier items. A call whose result is not assigned back would not add
		// its item to the returned hash.
		hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item4, _item4EqualityComparer);

		return hashCode.GetHashCode();
	}
}

/// <summary>Tuple (of 5 items) reference equality comparer.</summary>
/// <typeparam name="TTuple">Type of tuples.</typeparam>
/// <typeparam name="TItem1">Type of first item.</typeparam>
/// <typeparam name="TItem2">Type of second item.</typeparam>
/// <typeparam name="TItem3">Type of third item.</typeparam>
/// <typeparam name="TItem4">Type of fourth item.</typeparam>
/// <typeparam name="TItem5">Type of fifth item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5> : CoreTupleReferenceEqualityComparer<TTuple>
	where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5>
{
	/// <summary>
	/// Never null after construction. The same instance serves both Equals and GetHashCode.
	/// </summary>
	private readonly IEqualityComparer<TItem1> _item1EqualityComparer;

	private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

	private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

	private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

	private readonly IEqualityComparer<TItem5> _item5EqualityComparer;

	/// <summary>Initialize new instance of 'CoreTupleReferenceEqualityComparer' class.</summary>
	/// <param name="item1EqualityComparer">
	/// First item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item2EqualityComparer">
	/// Second item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item3EqualityComparer">
	/// Third item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item4EqualityComparer">
	/// Fourth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item5EqualityComparer">
	/// Fifth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer,
		IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer,
		IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer)
	{
		// Each missing comparer falls back to the default comparer for that item's type, so a
		// caller can override only some of the items.
		_item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
		_item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
		_item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
		_item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
		_item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
	}

	/// <inheritdoc />
	public override bool Equals(TTuple? x, TTuple? y)
	{
		// Both null returns true, and exactly one null returns false, before any item is read.
		if (x is null)
		{
			return y is null;
		}

		if (y is null)
		{
			return false;
		}

		// The item comparisons run from Item1 to Item5 and stop at the first mismatch.
		return _item1EqualityComparer.Equals(x.Item1, y.Item1)
			&& _item2EqualityComparer.Equals(x.Item2, y.Item2)
			&& _item3EqualityComparer.Equals(x.Item3, y.Item3)
			&& _item4EqualityComparer.Equals(x.Item4, y.Item4)
			&& _item5EqualityComparer.Equals(x.Item5, y.Item5);
	}

	/// <inheritdoc />
	public override int GetHashCode(TTuple obj)
	{
		// GetHashCode throws for a null tuple, while Equals treats two nulls as equal.
		if (obj is null)
		{
			throw new ArgumentNullException(nameof(obj));
		}

		// Every item, including the fifth, is added in turn. An item left out here but still
		// compared in Equals would keep equal tuples hashing alike, but tuples that differ only in
		// that item would always collide.
		var hashCode = CoreHashCode.New;
		hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item4, _item4EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item5, _item5EqualityComparer);

		return hashCode.GetHashCode();
	}
}

/// <summary>Tuple (of 6 items) reference equality comparer.</summary>
/// <typeparam name="TTuple">Type of tuples.</typeparam>
/// <typeparam name="TItem1">Type of first item.</typeparam>
/// <typeparam name="TItem2">Type of second item.</typeparam>
/// <typeparam name="TItem3">Type of third item.</typeparam>
/// <typeparam name="TItem4">Type of fourth item.</typeparam>
/// <typeparam name="TItem5">Type of fifth item.</typeparam>
/// <typeparam name="TItem6">Type of sixth item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> : CoreTupleReferenceEqualityComparer<TTuple>
	where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>
{
	private readonly IEqualityComparer<TItem1> _item1EqualityComparer;

	private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

	private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

	private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

	private readonly IEqualityComparer<TItem5> _item5EqualityComparer;

	private readonly IEqualityComparer<TItem6> _item6EqualityComparer;

	/// <summary>Initialize new instance of 'CoreTupleReferenceEqualityComparer' class.</summary>
	/// <param name="item1EqualityComparer">
	/// First item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item2EqualityComparer">
	/// Second item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item3EqualityComparer">
	/// Third item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item4EqualityComparer">
	/// Fourth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item5EqualityComparer">
	/// Fifth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item6EqualityComparer">
	/// Sixth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer,
		IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer,
		IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer,
		IEqualityComparer<TItem6>? item6EqualityComparer)
	{
		// The null-coalescing fallback guarantees that every field holds a usable comparer.
		_item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
		_item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
		_item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
		_item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
		_item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
		_item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
	}

	/// <inheritdoc />
	public override bool Equals(TTuple? x, TTuple? y)
	{
		// Null handling comes before any item access. Two nulls are equal, and one null alone is
		// not.
		if (x is null)
		{
			return y is null;
		}

		if (y is null)
		{
			return false;
		}

		// Comparison stops early on the first differing item, so a costly comparer on a later item
		// runs only when all earlier items match.
		return _item1EqualityComparer.Equals(x.Item1, y.Item1)
			&& _item2EqualityComparer.Equals(x.Item2, y.Item2)
			&& _item3EqualityComparer.Equals(x.Item3, y.Item3)
			&& _item4EqualityComparer.Equals(x.Item4, y.Item4)
			&& _item5EqualityComparer.Equals(x.Item5, y.Item5)
			&& _item6EqualityComparer.Equals(x.Item6, y.Item6);
	}

	/// <inheritdoc />
	public override int GetHashCode(TTuple obj)
	{
		// A null tuple cannot be hashed, and this is reported as ArgumentNullException naming obj.
		if (obj is null)
		{
			throw new ArgumentNullException(nameof(obj));
		}

		// The hash combines all six items through their own comparers, matching the comparers used
		// in Equals, so tuples that compare equal hash alike.
		var hashCode = CoreHashCode.New;
		hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item4, _item4EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item5, _item5EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item6, _item6EqualityComparer);

		return hashCode.GetHashCode();
	}
}

/// <summary>Tuple (of 7 items) reference equality comparer.</summary>
/// <typeparam name="TTuple">Type of tuples.</typeparam>
/// <typeparam name="TItem1">Type of first item.</typeparam>
/// <typeparam name="TItem2">Type of second item.</typeparam>
/// <typeparam name="TItem3">Type of third item.</typeparam>
/// <typeparam name="TItem4">Type of fourth item.</typeparam>
/// <typeparam name="TItem5">Type of fifth item.</typeparam>
/// <typeparam name="TItem6">Type of sixth item.</typeparam>
/// <typeparam name="TItem7">Type of seventh item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7> : CoreTupleReferenceEqualityComparer<TTuple>
	where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
{
	private readonly IEqualityComparer<TItem1> _item1EqualityComparer;

	private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

	private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

	private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

	private readonly IEqualityComparer<TItem5> _item5EqualityComparer;

	private readonly IEqualityComparer<TItem6> _item6EqualityComparer;

	private readonly IEqualityComparer<TItem7> _item7EqualityComparer;

	/// <summary>Initialize new instance of 'CoreTupleReferenceEqualityComparer' class.</summary>
	/// <param name="item1EqualityComparer">
	/// First item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item2EqualityComparer">
	/// Second item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item3EqualityComparer">
	/// Third item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item4EqualityComparer">
	/// Fourth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item5EqualityComparer">
	/// Fifth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item6EqualityComparer">
	/// Sixth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item7EqualityComparer">
	/// Seventh item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer,
		IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer,
		IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer,
		IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer)
	{
		// Null arguments become the default comparers, so the fields are always set.
		_item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
		_item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
		_item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
		_item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
		_item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
		_item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
		_item7EqualityComparer = item7EqualityComparer ?? EqualityComparer<TItem7>.Default;
	}

	/// <inheritdoc />
	public override bool Equals(TTuple? x, TTuple? y)
	{
		// If x is null, the result depends only on whether y is also null.
		if (x is null)
		{
			return y is null;
		}

		if (y is null)
		{
			return false;
		}

		// All seven items must match for the tuples to be equal, and evaluation ends at the first
		// mismatch.
		return _item1EqualityComparer.Equals(x.Item1, y.Item1)
			&& _item2EqualityComparer.Equals(x.Item2, y.Item2)
			&& _item3EqualityComparer.Equals(x.Item3, y.Item3)
			&& _item4EqualityComparer.Equals(x.Item4, y.Item4)
			&& _item5EqualityComparer.Equals(x.Item5, y.Item5)
			&& _item6EqualityComparer.Equals(x.Item6, y.Item6)
			&& _item7EqualityComparer.Equals(x.Item7, y.Item7);
	}

	/// <inheritdoc />
	public override int GetHashCode(TTuple obj)
	{
		// This rejects null before any item is read, unlike Equals, which accepts null tuples.
		if (obj is null)
		{
			throw new ArgumentNullException(nameof(obj));
		}

		// Seven appends run in item order, each one using the comparer that Equals uses for that
		// item.
		var hashCode = CoreHashCode.New;
		hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item4, _item4EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item5, _item5EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item6, _item6EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item7, _item7EqualityComparer);

		return hashCode.GetHashCode();
	}
}

/// <summary>Tuple (of 8 items) reference equality comparer.</summary>
/// <typeparam name="TTuple">Type of tuples.</typeparam>
/// <typeparam name="TItem1">Type of first item.</typeparam>
/// <typeparam name="TItem2">Type of second item.</typeparam>
/// <typeparam name="TItem3">Type of third item.</typeparam>
/// <typeparam name="TItem4">Type of fourth item.</typeparam>
/// <typeparam name="TItem5">Type of fifth item.</typeparam>
/// <typeparam name="TItem6">Type of sixth item.</typeparam>
/// <typeparam name="TItem7">Type of seventh item.</typeparam>
/// <typeparam name="TItem8">Type of eighth item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8> : CoreTupleReferenceEqualityComparer<TTuple>
	where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>
{
	private readonly IEqualityComparer<TItem1> _item1EqualityComparer;

	private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

	private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

	private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

	private readonly IEqualityComparer<TItem5> _item5EqualityComparer;

	private readonly IEqualityComparer<TItem6> _item6EqualityComparer;

	private readonly IEqualityComparer<TItem7> _item7EqualityComparer;

	private readonly IEqualityComparer<TItem8> _item8EqualityComparer;

	/// <summary>Initialize new instance of 'CoreTupleReferenceEqualityComparer' class.</summary>
	/// <param name="item1EqualityComparer">
	/// First item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item2EqualityComparer">
	/// Second item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item3EqualityComparer">
	/// Third item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item4EqualityComparer">
	/// Fourth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item5EqualityComparer">
	/// Fifth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item6EqualityComparer">
	/// Sixth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item7EqualityComparer">
	/// Seventh item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item8EqualityComparer">
	/// Eighth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer,
		IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer,
		IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer,
		IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer,
		IEqualityComparer<TItem8>? item8EqualityComparer)
	{
		// Any comparer passed as null is replaced with the default comparer for that item type.
		_item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
		_item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
		_item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
		_item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
		_item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
		_item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
		_item7EqualityComparer = item7EqualityComparer ?? EqualityComparer<TItem7>.Default;
		_item8EqualityComparer = item8EqualityComparer ?? EqualityComparer<TItem8>.Default;
	}

	/// <inheritdoc />
	public override bool Equals(TTuple? x, TTuple? y)
	{
		// Two null tuples are equal, and a null and a non-null tuple are not.
		if (x is null)
		{
			return y is null;
		}

		if (y is null)
		{
			return false;
		}

		// Items are compared in order from first to eighth, and the result is false at the first
		// mismatch.
		return _item1EqualityComparer.Equals(x.Item1, y.Item1)
			&& _item2EqualityComparer.Equals(x.Item2, y.Item2)
			&& _item3EqualityComparer.Equals(x.Item3, y.Item3)
			&& _item4EqualityComparer.Equals(x.Item4, y.Item4)
			&& _item5EqualityComparer.Equals(x.Item5, y.Item5)
			&& _item6EqualityComparer.Equals(x.Item6, y.Item6)
			&& _item7EqualityComparer.Equals(x.Item7, y.Item7)
			&& _item8EqualityComparer.Equals(x.Item8, y.Item8);
	}

	/// <inheritdoc />
	public override int GetHashCode(TTuple obj)
	{
		// A null obj throws here, while Equals accepts null.
		if (obj is null)
		{
			throw new ArgumentNullException(nameof(obj));
		}

		// The hash covers all eight items. Adding or removing an item from Equals without doing
		// the same here would break the rule that equal tuples hash equally.
		var hashCode = CoreHashCode.New;
		hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item4, _item4EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item5, _item5EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item6, _item6EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item7, _item7EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item8, _item8EqualityComparer);

		return hashCode.GetHashCode();
	}
}

/// <summary>Tuple (of 9 items) reference equality comparer.</summary>
/// <typeparam name="TTuple">Type of tuples.</typeparam>
/// <typeparam name="TItem1">Type of first item.</typeparam>
/// <typeparam name="TItem2">Type of second item.</typeparam>
/// <typeparam name="TItem3">Type of third item.</typeparam>
/// <typeparam name="TItem4">Type of fourth item.</typeparam>
/// <typeparam name="TItem5">Type of fifth item.</typeparam>
/// <typeparam name="TItem6">Type of sixth item.</typeparam>
/// <typeparam name="TItem7">Type of seventh item.</typeparam>
/// <typeparam name="TItem8">Type of eighth item.</typeparam>
/// <typeparam name="TItem9">Type of ninth item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9> : CoreTupleReferenceEqualityComparer<TTuple>
	where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>
{
	private readonly IEqualityComparer<TItem1> _item1EqualityComparer;

	private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

	private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

	private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

	private readonly IEqualityComparer<TItem5> _item5EqualityComparer;

	private readonly IEqualityComparer<TItem6> _item6EqualityComparer;

	private readonly IEqualityComparer<TItem7> _item7EqualityComparer;

	private readonly IEqualityComparer<TItem8> _item8EqualityComparer;

	private readonly IEqualityComparer<TItem9> _item9EqualityComparer;

	/// <summary>Initialize new instance of 'CoreTupleReferenceEqualityComparer' class.</summary>
	/// <param name="item1EqualityComparer">
	/// First item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item2EqualityComparer">
	/// Second item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item3EqualityComparer">
	/// Third item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item4EqualityComparer">
	/// Fourth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item5EqualityComparer">
	/// Fifth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item6EqualityComparer">
	/// Sixth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item7EqualityComparer">
	/// Seventh item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item8EqualityComparer">
	/// Eighth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item9EqualityComparer">
	/// Ninth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer,
		IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer,
		IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer,
		IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer,
		IEqualityComparer<TItem8>? item8EqualityComparer, IEqualityComparer<TItem9>? item9EqualityComparer)
	{
		// After this block no comparer field is null, whatever the arguments were.
		_item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
		_item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
		_item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
		_item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
		_item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
		_item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
		_item7EqualityComparer = item7EqualityComparer ?? EqualityComparer<TItem7>.Default;
		_item8EqualityComparer = item8EqualityComparer ?? EqualityComparer<TItem8>.Default;
		_item9EqualityComparer = item9EqualityComparer ?? EqualityComparer<TItem9>.Default;
	}

	/// <inheritdoc />
	public override bool Equals(TTuple? x, TTuple? y)
	{
		// The null cases are settled first so the item reads below always have two tuples to read
		// from.
		if (x is null)
		{
			return y is null;
		}

		if (y is null)
		{
			return false;
		}

		// Equality requires all nine item comparers to agree, and the chain ends at the first
		// false.
		return _item1EqualityComparer.Equals(x.Item1, y.Item1)
			&& _item2EqualityComparer.Equals(x.Item2, y.Item2)
			&& _item3EqualityComparer.Equals(x.Item3, y.Item3)
			&& _item4EqualityComparer.Equals(x.Item4, y.Item4)
			&& _item5EqualityComparer.Equals(x.Item5, y.Item5)
			&& _item6EqualityComparer.Equals(x.Item6, y.Item6)
			&& _item7EqualityComparer.Equals(x.Item7, y.Item7)
			&& _item8EqualityComparer.Equals(x.Item8, y.Item8)
			&& _item9EqualityComparer.Equals(x.Item9, y.Item9);
	}

	/// <inheritdoc />
	public override int GetHashCode(TTuple obj)
	{
		// Hashing a null tuple throws, while comparing two null tuples returns true.
		if (obj is null)
		{
			throw new ArgumentNullException(nameof(obj));
		}

		// Nine appends, one per item, each with the comparer that matches its entry in Equals.
		var hashCode = CoreHashCode.New;
		hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item4, _item4EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item5, _item5EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item6, _item6EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item7, _item7EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item8, _item8EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item9, _item9EqualityComparer);

		return hashCode.GetHashCode();
	}
}

/// <summary>Tuple (of 10 items) reference equality comparer.</summary>
/// <typeparam name="TTuple">Type of tuples.</typeparam>
/// <typeparam name="TItem1">Type of first item.</typeparam>
/// <typeparam name="TItem2">Type of second item.</typeparam>
/// <typeparam name="TItem3">Type of third item.</typeparam>
/// <typeparam name="TItem4">Type of fourth item.</typeparam>
/// <typeparam name="TItem5">Type of fifth item.</typeparam>
/// <typeparam name="TItem6">Type of sixth item.</typeparam>
/// <typeparam name="TItem7">Type of seventh item.</typeparam>
/// <typeparam name="TItem8">Type of eighth item.</typeparam>
/// <typeparam name="TItem9">Type of ninth item.</typeparam>
/// <typeparam name="TItem10">Type of tenth item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10> : CoreTupleReferenceEqualityComparer<TTuple>
	where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>
{
	private readonly IEqualityComparer<TItem1> _item1EqualityComparer;

	private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

	private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

	private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

	private readonly IEqualityComparer<TItem5> _item5EqualityComparer;

	private readonly IEqualityComparer<TItem6> _item6EqualityComparer;

	private readonly IEqualityComparer<TItem7> _item7EqualityComparer;

	private readonly IEqualityComparer<TItem8> _item8EqualityComparer;

	private readonly IEqualityComparer<TItem9> _item9EqualityComparer;

	private readonly IEqualityComparer<TItem10> _item10EqualityComparer;

	/// <summary>Initialize new instance of 'CoreTupleReferenceEqualityComparer' class.</summary>
	/// <param name="item1EqualityComparer">
	/// First item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item2EqualityComparer">
	/// Second item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item3EqualityComparer">
	/// Third item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item4EqualityComparer">
	/// Fourth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item5EqualityComparer">
	/// Fifth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item6EqualityComparer">
	/// Sixth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item7EqualityComparer">
	/// Seventh item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item8EqualityComparer">
	/// Eighth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item9EqualityComparer">
	/// Ninth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	/// <param name="item10EqualityComparer">
	/// Tenth item equality comparer. The default equality comparer will be used if a null value is
	/// provided.
	/// </param>
	public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer,
		IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer,
		IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer,
		IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer,
		IEqualityComparer<TItem8>? item8EqualityComparer, IEqualityComparer<TItem9>? item9EqualityComparer,
		IEqualityComparer<TItem10>? item10EqualityComparer)
	{
		// Missing comparers fall back to the default comparer, so every field is set for Equals
		// and GetHashCode.
		_item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
		_item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
		_item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
		_item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
		_item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
		_item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
		_item7EqualityComparer = item7EqualityComparer ?? EqualityComparer<TItem7>.Default;
		_item8EqualityComparer = item8EqualityComparer ?? EqualityComparer<TItem8>.Default;
		_item9EqualityComparer = item9EqualityComparer ?? EqualityComparer<TItem9>.Default;
		_item10EqualityComparer = item10EqualityComparer ?? EqualityComparer<TItem10>.Default;
	}

	/// <inheritdoc />
	public override bool Equals(TTuple? x, TTuple? y)
	{
		// Two null tuples return true, and one null tuple returns false.
		if (x is null)
		{
			return y is null;
		}

		if (y is null)
		{
			return false;
		}

		// The ten item comparisons short-circuit, so once an item differs, the items after it are
		// not compared.
		return _item1EqualityComparer.Equals(x.Item1, y.Item1)
			&& _item2EqualityComparer.Equals(x.Item2, y.Item2)
			&& _item3EqualityComparer.Equals(x.Item3, y.Item3)
			&& _item4EqualityComparer.Equals(x.Item4, y.Item4)
			&& _item5EqualityComparer.Equals(x.Item5, y.Item5)
			&& _item6EqualityComparer.Equals(x.Item6, y.Item6)
			&& _item7EqualityComparer.Equals(x.Item7, y.Item7)
			&& _item8EqualityComparer.Equals(x.Item8, y.Item8)
			&& _item9EqualityComparer.Equals(x.Item9, y.Item9)
			&& _item10EqualityComparer.Equals(x.Item10, y.Item10);
	}

	/// <inheritdoc />
	public override int GetHashCode(TTuple obj)
	{
		// This throws ArgumentNullException for a null tuple, unlike Equals, which accepts null.
		if (obj is null)
		{
			throw new ArgumentNullException(nameof(obj));
		}

		// All ten items feed the hash through the same comparers used in Equals. That keeps equal
		// tuples in the same hash bucket.
		var hashCode = CoreHashCode.New;
		hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item4, _item4EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item5, _item5EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item6, _item6EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item7, _item7EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item8, _item8EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item9, _item9EqualityComparer);
		hashCode = hashCode.AppendItem(obj.Item10, _item10EqualityComparer);

		return hashCode.GetHashCode();
	}
}
