using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>
///     Compares two <see cref="CoreTuple" /> reference equality based on their content.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to compare.</typeparam>
public abstract class CoreTupleReferenceEqualityComparer<TTuple>
    : EqualityComparer<TTuple>
    where TTuple : class
{
    /// <summary>
    /// The protected constructor means only the sealed one-, two- and three-item comparers can
    /// derive from this type. It gives them a single base type that takes only the tuple type.
    /// </summary>
    protected CoreTupleReferenceEqualityComparer() { }
}

/// <summary>
///     Compares two <see cref="CoreTuple" /> reference equality based on their content.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to compare.</typeparam>
/// <typeparam name="TItem">The type of the tuple's item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem>
    : CoreTupleReferenceEqualityComparer<TTuple>
    where TTuple : class, ICoreTuple<TItem>
{
    private readonly IEqualityComparer<TItem> _itemEqualityComparer;

    public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem> itemEqualityComparer)
    {
        // A null comparer falls back to the default comparer for the item type, so the field is
        // never null after construction.
        _itemEqualityComparer = itemEqualityComparer ?? EqualityComparer<TItem>.Default;
    }

    public override bool Equals(TTuple x, TTuple y)
    {
        // Two null tuples count as equal, and a null tuple never equals a non-null one.
        if (x == null)
        {
            return y == null;
        }
        if (y == null)
        {
            return false;
        }

        // Items are compared only through the per-item comparer, so two distinct tuple instances
        // with matching items count as equal. The tuple references themselves are never compared.
        return _itemEqualityComparer.Equals(x.Item, y.Item);
    }

    public override int GetHashCode(TTuple obj)
    {
        // A null tuple has no hash code and throws, while Equals accepts null and treats two nulls
        // as equal. Callers that store null keys must handle them separately.
        if (obj == null)
        {
            throw new ArgumentNullException(nameof(obj));
        }

        CoreHashCode hashCode = CoreHashCode.New;
        // The hash uses the same comparer that Equals uses, so tuples that are equal always get
        // the same hash code, which dictionaries and sets rely on.
        hashCode = hashCode.AppendItem(obj.Item, _itemEqualityComparer);

        return hashCode.GetHashCode();
    }
}

/// <summary>
///     Compares two <see cref="CoreTuple{TItem1, TItem2}" /> for reference equality based on their content.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to compare.</typeparam>
/// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
/// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2>
    : CoreTupleReferenceEqualityComparer<TTuple>
    where TTuple : class, ICoreTuple<TItem1, TItem2>
{
    private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
    private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

    public CoreTupleReferenceEqualityComparer(
        IEqualityComparer<TItem1> item1EqualityComparer,
        IEqualityComparer<TItem2> item2EqualityComparer
    )
    {
        // Each item falls back to its default comparer on its own, so a caller can pass a custom
        // comparer for one item and null for the other.
        _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
        _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
    }

    public override bool Equals(TTuple x, TTuple y)
    {
        if (x == null)
        {
            return y == null;
        }
        if (y == null)
        {
            return false;
        }

        // The && stops at the first item that differs, so the second comparer is only called when
        // the first items match.
        return _item1EqualityComparer.Equals(x.Item1, y.Item1)
            && _item2EqualityComparer.Equals(x.Item2, y.Item2);
    }

    public override int GetHashCode(TTuple obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(nameof(obj));
        }

        // Items are appended in declaration order, so a tuple whose two items are swapped will
        // usually hash differently.
        CoreHashCode hashCode = CoreHashCode.New;
        hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
        hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);

        return hashCode.GetHashCode();
    }
}

/// <summary>
///     Compares two <see cref="CoreTuple{TItem1, TItem2, TItem3}" /> for reference equality based on their content.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to compare.</typeparam>
/// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
/// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
/// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3>
    : CoreTupleReferenceEqualityComparer<TTuple>
    where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3>
{
    private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
    private readonly IEqualityComparer<TItem2> _item2EqualityComparer;
    private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

    public CoreTupleReferenceEqualityComparer(
        IEqualityComparer<TItem1> item1EqualityComparer,
        IEqualityComparer<TItem2> item2EqualityComparer,
        IEqualityComparer<TItem3> item3EqualityComparer
    )
    {
        _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
        _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
        _item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
    }

    public override bool Equals(TTuple x, TTuple y)
    {
        if (x == null)
        {
            return y == null;
        }
        if (y == null)
        {
            return false;
        }

        // The items are checked in order, and a later comparer is called only when every earlier
        // pair has matched.
        return _item1EqualityComparer.Equals(x.Item1, y.Item1)
            && _item2EqualityComparer.Equals(x.Item2, y.Item2)
            && _item3EqualityComparer.Equals(x.Item3, y.Item3);
    }

    public override int GetHashCode(TTuple obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(nameof(obj));
        }

        CoreHashCode hashCode = CoreHashCode.New;
        hashCode = hashCode.AppendItem(obj.Item1, _item1EqualityComparer);
        hashCode = hashCode.AppendItem(obj.Item2, _item2EqualityComparer);
        hashCode = hashCode.AppendItem(obj.Item3, _item3EqualityComparer);

        return hashCode.GetHashCode();
    }
}
