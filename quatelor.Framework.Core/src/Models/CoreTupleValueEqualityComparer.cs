#pragma warning disable CS0108

#region Namespace Imports

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace quatelor.Framework.Models;

/// <summary>
/// Implements a value equality comparer for a specific core tuple value aggregate with seven items.
/// </summary>
/// <typeparam name="TTuple">
/// The <see cref="Type"/> of the core tuple value aggregate to be handled by this value equality
/// comparer.
/// </typeparam>
/// <typeparam name="TItem1">
/// The <see cref="Type"/> of the first item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem2">
/// The <see cref="Type"/> of the second item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem3">
/// The <see cref="Type"/> of the third item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem4">
/// The <see cref="Type"/> of the fourth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem5">
/// The <see cref="Type"/> of the fifth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem6">
/// The <see cref="Type"/> of the sixth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem7">
/// The <see cref="Type"/> of the seventh item managed by the core tuple value aggregate.
/// </typeparam>
// ReSharper disable once UseSymbolAlias
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4,
  TItem5, TItem6, TItem7>(
  IEqualityComparer<TItem1> item1EqualityComparer,
  IEqualityComparer<TItem2> item2EqualityComparer,
  IEqualityComparer<TItem3> item3EqualityComparer,
  IEqualityComparer<TItem4> item4EqualityComparer,
  IEqualityComparer<TItem5> item5EqualityComparer,
  IEqualityComparer<TItem6> item6EqualityComparer,
  IEqualityComparer<TItem7> item7EqualityComparer):
  CoreTupleValueEqualityComparer<TTuple>
  where TTuple: struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
{
  #region Instance Fields

  /// <summary>
  /// A null argument falls back to EqualityComparer&lt;TItem1&gt;.Default, so this field is never
  /// null once construction finishes and Equals and GetHashCode need no null checks of their own.
  /// The same comparer instance serves both Equals and GetHashCode, so two items it calls equal
  /// also feed equal input to the hash. A supplied comparer must keep its own Equals and
  /// GetHashCode consistent; otherwise equal tuples can land in different buckets.
  /// </summary>
  private readonly IEqualityComparer<TItem1> _item1EqualityComparer =
    item1EqualityComparer ?? EqualityComparer<TItem1>.Default;

  /// <summary>
  /// The field is readonly and is set once from the primary constructor argument, so the comparer
  /// used for Item2 stays fixed for the life of this instance. A null argument means default
  /// equality for TItem2.
  /// </summary>
  private readonly IEqualityComparer<TItem2> _item2EqualityComparer =
    item2EqualityComparer ?? EqualityComparer<TItem2>.Default;

  /// <summary>
  /// Null selects EqualityComparer&lt;TItem3&gt;.Default. Because Equals joins the item checks with
  /// &amp;&amp;, this comparer is called only when Item1 and Item2 already matched, so a costly
  /// comparer is best placed at a later position.
  /// </summary>
  private readonly IEqualityComparer<TItem3> _item3EqualityComparer =
    item3EqualityComparer ?? EqualityComparer<TItem3>.Default;

  /// <summary>
  /// Null selects default equality for TItem4. Supplying a custom comparer here changes both
  /// equality and hashing for Item4 together, which keeps the two in step.
  /// </summary>
  private readonly IEqualityComparer<TItem4> _item4EqualityComparer =
    item4EqualityComparer ?? EqualityComparer<TItem4>.Default;

  /// <summary>
  /// Null selects default equality for TItem5. This comparer is never asked about Item5 when an
  /// earlier item already differs, because the &amp;&amp; chain stops at the first mismatch.
  /// </summary>
  private readonly IEqualityComparer<TItem5> _item5EqualityComparer =
    item5EqualityComparer ?? EqualityComparer<TItem5>.Default;

  /// <summary>
  /// Null selects default equality for TItem6. Its GetHashCode is always called during hashing,
  /// even though its Equals may be skipped during comparison.
  /// </summary>
  private readonly IEqualityComparer<TItem6> _item6EqualityComparer =
    item6EqualityComparer ?? EqualityComparer<TItem6>.Default;

  /// <summary>
  /// Null selects default equality for TItem7. Since TTuple is constrained to a struct, the tuple
  /// arguments themselves are never null; only the items inside them can be, and handling such
  /// items is left to this comparer.
  /// </summary>
  private readonly IEqualityComparer<TItem7> _item7EqualityComparer =
    item7EqualityComparer ?? EqualityComparer<TItem7>.Default;

  #endregion

  #region Instance Methods

  /// <summary>
  /// Determines whether the specified value objects are equal.
  /// </summary>
  /// <param name="x">
  /// The first value object to be considered for the comparison.
  /// </param>
  /// <param name="y">
  /// The second value object to be considered for the comparison.
  /// </param>
  /// <returns>
  /// <see langword="true"/> in case the specified value objects are considered equal;
  /// otherwise; <see langword="false"/>.
  /// </returns>
  public override bool Equals(TTuple x, TTuple y) =>
    _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
    _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
    _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
    _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
    _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
    _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
    _item7EqualityComparer.Equals(x.Item7, y.Item7);

  /// <summary>
  /// Gets the hash code of the specified value object.
  /// </summary>
  /// <param name="obj">
  /// The value object.
  /// </param>
  /// <returns>
  /// The hash code of <paramref name="obj"/>.
  /// </returns>
  public override int GetHashCode(TTuple obj) =>
    CoreHashCode.New.AppendItem(obj.Item1, _item1EqualityComparer)
      .AppendItem(obj.Item2, _item2EqualityComparer).AppendItem(obj.Item3, _item3EqualityComparer)
      .AppendItem(obj.Item4, _item4EqualityComparer).AppendItem(obj.Item5, _item5EqualityComparer)
      .AppendItem(obj.Item6, _item6EqualityComparer).AppendItem(obj.Item7, _item7EqualityComparer)
      .GetHashCode();

  #endregion
}

/// <summary>
/// Implements a value equality comparer for a specific core tuple value aggregate with eight
/// items.
/// </summary>
/// <typeparam name="TTuple">
/// The <see cref="Type"/> of the core tuple value aggregate to be handled by this value equality
/// comparer.
/// </typeparam>
/// <typeparam name="TItem1">
/// The <see cref="Type"/> of the first item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem2">
/// The <see cref="Type"/> of the second item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem3">
/// The <see cref="Type"/> of the third item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem4">
/// The <see cref="Type"/> of the fourth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem5">
/// The <see cref="Type"/> of the fifth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem6">
/// The <see cref="Type"/> of the sixth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem7">
/// The <see cref="Type"/> of the seventh item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem8">
/// The <see cref="Type"/> of the eighth item managed by the core tuple value aggregate.
/// </typeparam>
// ReSharper disable once UseSymbolAlias
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4,
  TItem5, TItem6, TItem7, TItem8>(
  IEqualityComparer<TItem1> item1EqualityComparer,
  IEqualityComparer<TItem2> item2EqualityComparer,
  IEqualityComparer<TItem3> item3EqualityComparer,
  IEqualityComparer<TItem4> item4EqualityComparer,
  IEqualityComparer<TItem5> item5EqualityComparer,
  IEqualityComparer<TItem6> item6EqualityComparer,
  IEqualityComparer<TItem7> item7EqualityComparer,
  IEqualityComparer<TItem8> item8EqualityComparer):
  CoreTupleValueEqualityComparer<TTuple>
  where TTuple: struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7,
      TItem8>
{
  #region Instance Fields

  /// <summary>
  /// A null argument falls back to EqualityComparer&lt;TItem1&gt;.Default, so this field always
  /// holds a comparer after construction. Equals and GetHashCode share it, which keeps equal items
  /// hashing alike as long as the comparer itself is consistent.
  /// </summary>
  private readonly IEqualityComparer<TItem1> _item1EqualityComparer =
    item1EqualityComparer ?? EqualityComparer<TItem1>.Default;

  /// <summary>
  /// Set once from the constructor argument and readonly afterwards. Null means default equality
  /// for TItem2.
  /// </summary>
  private readonly IEqualityComparer<TItem2> _item2EqualityComparer =
    item2EqualityComparer ?? EqualityComparer<TItem2>.Default;

  /// <summary>
  /// Null means default equality for TItem3. This comparer's Equals runs only if Item1 and Item2
  /// matched.
  /// </summary>
  private readonly IEqualityComparer<TItem3> _item3EqualityComparer =
    item3EqualityComparer ?? EqualityComparer<TItem3>.Default;

  /// <summary>
  /// Null means default equality for TItem4; the same instance is used when hashing Item4.
  /// </summary>
  private readonly IEqualityComparer<TItem4> _item4EqualityComparer =
    item4EqualityComparer ?? EqualityComparer<TItem4>.Default;

  /// <summary>
  /// Null means default equality for TItem5. A mismatch in any earlier item ends Equals before this
  /// comparer is reached.
  /// </summary>
  private readonly IEqualityComparer<TItem5> _item5EqualityComparer =
    item5EqualityComparer ?? EqualityComparer<TItem5>.Default;

  /// <summary>
  /// Null means default equality for TItem6. Hashing calls it for every tuple, regardless of how
  /// comparison short-circuits.
  /// </summary>
  private readonly IEqualityComparer<TItem6> _item6EqualityComparer =
    item6EqualityComparer ?? EqualityComparer<TItem6>.Default;

  /// <summary>
  /// Null means default equality for TItem7.
  /// </summary>
  private readonly IEqualityComparer<TItem7> _item7EqualityComparer =
    item7EqualityComparer ?? EqualityComparer<TItem7>.Default;

  /// <summary>
  /// Null means default equality for TItem8. This is the last item checked, so its Equals runs only
  /// when the first seven items all matched.
  /// </summary>
  private readonly IEqualityComparer<TItem8> _item8EqualityComparer =
    item8EqualityComparer ?? EqualityComparer<TItem8>.Default;

  #endregion

  #region Instance Methods

  /// <summary>
  /// Determines whether the specified value objects are equal.
  /// </summary>
  /// <param name="x">
  /// The first value object to be considered for the comparison.
  /// </param>
  /// <param name="y">
  /// The second value object to be considered for the comparison.
  /// </param>
  /// <returns>
  /// <see langword="true"/> in case the specified value objects are considered equal;
  /// otherwise; <see langword="false"/>.
  /// </returns>
  public override bool Equals(TTuple x, TTuple y) =>
    _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
    _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
    _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
    _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
    _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
    _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
    _item7EqualityComparer.Equals(x.Item7, y.Item7) &&
    _item8EqualityComparer.Equals(x.Item8, y.Item8);

  /// <summary>
  /// Gets the hash code of the specified value object.
  /// </summary>
  /// <param name="obj">
  /// The value object.
  /// </param>
  /// <returns>
  /// The hash code of <paramref name="obj"/>.
  /// </returns>
  public override int GetHashCode(TTuple obj) => CoreHashCode.New
    .AppendItem(obj.Item1, _item1EqualityComparer).AppendItem(obj.Item2, _item2EqualityComparer)
    .AppendItem(obj.Item3, _item3EqualityComparer).AppendItem(obj.Item4, _item4EqualityComparer)
    .AppendItem(obj.Item5, _item5EqualityComparer).AppendItem(obj.Item6, _item6EqualityComparer)
    .AppendItem(obj.Item7, _item7EqualityComparer).AppendItem(obj.Item8, _item8EqualityComparer)
    .GetHashCode();

  #endregion
}

/// <summary>
/// Implements a value equality comparer for a specific core tuple value aggregate with nine
/// items.
/// </summary>
/// <typeparam name="TTuple">
/// The <see cref="Type"/> of the core tuple value aggregate to be handled by this value equality
/// comparer.
/// </typeparam>
/// <typeparam name="TItem1">
/// The <see cref="Type"/> of the first item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem2">
/// The <see cref="Type"/> of the second item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem3">
/// The <see cref="Type"/> of the third item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem4">
/// The <see cref="Type"/> of the fourth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem5">
/// The <see cref="Type"/> of the fifth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem6">
/// The <see cref="Type"/> of the sixth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem7">
/// The <see cref="Type"/> of the seventh item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem8">
/// The <see cref="Type"/> of the eighth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem9">
/// The <see cref="Type"/> of the ninth item managed by the core tuple value aggregate.
/// </typeparam>
// ReSharper disable once UseSymbolAlias
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4,
  TItem5, TItem6, TItem7, TItem8, TItem9>(
  IEqualityComparer<TItem1> item1EqualityComparer,
  IEqualityComparer<TItem2> item2EqualityComparer,
  IEqualityComparer<TItem3> item3EqualityComparer,
  IEqualityComparer<TItem4> item4EqualityComparer,
  IEqualityComparer<TItem5> item5EqualityComparer,
  IEqualityComparer<TItem6> item6EqualityComparer,
  IEqualityComparer<TItem7> item7EqualityComparer,
  IEqualityComparer<TItem8> item8EqualityComparer,
  IEqualityComparer<TItem9> item9EqualityComparer):
  CoreTupleValueEqualityComparer<TTuple>
  where TTuple: struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7,
      TItem8,
      TItem9>
{
  #region Instance Fields

  /// <summary>
  /// A null argument falls back to EqualityComparer&lt;TItem1&gt;.Default, keeping the field
  /// non-null after construction. The shared instance for Equals and GetHashCode keeps the two
  /// consistent for Item1.
  /// </summary>
  private readonly IEqualityComparer<TItem1> _item1EqualityComparer =
    item1EqualityComparer ?? EqualityComparer<TItem1>.Default;

  /// <summary>
  /// Readonly and set once; null means default equality for TItem2.
  /// </summary>
  private readonly IEqualityComparer<TItem2> _item2EqualityComparer =
    item2EqualityComparer ?? EqualityComparer<TItem2>.Default;

  /// <summary>
  /// Null means default equality for TItem3; reached in Equals only after Item1 and Item2 matched.
  /// </summary>
  private readonly IEqualityComparer<TItem3> _item3EqualityComparer =
    item3EqualityComparer ?? EqualityComparer<TItem3>.Default;

  /// <summary>
  /// Null means default equality for TItem4.
  /// </summary>
  private readonly IEqualityComparer<TItem4> _item4EqualityComparer =
    item4EqualityComparer ?? EqualityComparer<TItem4>.Default;

  /// <summary>
  /// Null means default equality for TItem5.
  /// </summary>
  private readonly IEqualityComparer<TItem5> _item5EqualityComparer =
    item5EqualityComparer ?? EqualityComparer<TItem5>.Default;

  /// <summary>
  /// Null means default equality for TItem6.
  /// </summary>
  private readonly IEqualityComparer<TItem6> _item6EqualityComparer =
    item6EqualityComparer ?? EqualityComparer<TItem6>.Default;

  /// <summary>
  /// Null means default equality for TItem7.
  /// </summary>
  private readonly IEqualityComparer<TItem7> _item7EqualityComparer =
    item7EqualityComparer ?? EqualityComparer<TItem7>.Default;

  /// <summary>
  /// Null means default equality for TItem8.
  /// </summary>
  private readonly IEqualityComparer<TItem8> _item8EqualityComparer =
    item8EqualityComparer ?? EqualityComparer<TItem8>.Default;

  /// <summary>
  /// Null means default equality for TItem9. Its Equals runs only when all eight earlier items
  /// matched, while its GetHashCode runs on every hash.
  /// </summary>
  private readonly IEqualityComparer<TItem9> _item9EqualityComparer =
    item9EqualityComparer ?? EqualityComparer<TItem9>.Default;

  #endregion

  #region Instance Methods

  /// <summary>
  /// Determines whether the specified value objects are equal.
  /// </summary>
  /// <param name="x">
  /// The first value object to be considered for the comparison.
  /// </param>
  /// <param name="y">
  /// The second value object to be considered for the comparison.
  /// </param>
  /// <returns>
  /// <see langword="true"/> in case the specified value objects are considered equal;
  /// otherwise; <see langword="false"/>.
  /// </returns>
  public override bool Equals(TTuple x, TTuple y) =>
    _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
    _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
    _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
    _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
    _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
    _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
    _item7EqualityComparer.Equals(x.Item7, y.Item7) &&
    _item8EqualityComparer.Equals(x.Item8, y.Item8) &&
    _item9EqualityComparer.Equals(x.Item9, y.Item9);

  /// <summary>
  /// Gets the hash code of the specified value object.
  /// </summary>
  /// <param name="obj">
  /// The value object.
  /// </param>
  /// <returns>
  /// The hash code of <paramref name="obj"/>.
  /// </returns>
  public override int GetHashCode(TTuple obj) => CoreHashCode.New
    .AppendItem(obj.Item1, _item1EqualityComparer).AppendItem(obj.Item2, _item2EqualityComparer)
    .AppendItem(obj.Item3, _item3EqualityComparer).AppendItem(obj.Item4, _item4EqualityComparer)
    .AppendItem(obj.Item5, _item5EqualityComparer).AppendItem(obj.Item6, _item6EqualityComparer)
    .AppendItem(obj.Item7, _item7EqualityComparer).AppendItem(obj.Item8, _item8EqualityComparer)
    .AppendItem(obj.Item9, _item9EqualityComparer).GetHashCode();

  #endregion
}

/// <summary>
/// Implements a value equality comparer for a specific core tuple value aggregate with ten
/// items.
/// </summary>
/// <typeparam name="TTuple">
/// The <see cref="Type"/> of the core tuple value aggregate to be handled by this value equality
/// comparer.
/// </typeparam>
/// <typeparam name="TItem1">
/// The <see cref="Type"/> of the first item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem2">
/// The <see cref="Type"/> of the second item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem3">
/// The <see cref="Type"/> of the third item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem4">
/// The <see cref="Type"/> of the fourth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem5">
/// The <see cref="Type"/> of the fifth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem6">
/// The <see cref="Type"/> of the sixth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem7">
/// The <see cref="Type"/> of the seventh item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem8">
/// The <see cref="Type"/> of the eighth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem9">
/// The <see cref="Type"/> of the ninth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem10">
/// The <see cref="Type"/> of the tenth item managed by the core tuple value aggregate.
/// </typeparam>
// ReSharper disable once UseSymbolAlias
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4,
  TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>(
  IEqualityComparer<TItem1> item1EqualityComparer,
  IEqualityComparer<TItem2> item2EqualityComparer,
  IEqualityComparer<TItem3> item3EqualityComparer,
  IEqualityComparer<TItem4> item4EqualityComparer,
  IEqualityComparer<TItem5> item5EqualityComparer,
  IEqualityComparer<TItem6> item6EqualityComparer,
  IEqualityComparer<TItem7> item7EqualityComparer,
  IEqualityComparer<TItem8> item8EqualityComparer,
  IEqualityComparer<TItem9> item9EqualityComparer,
  IEqualityComparer<TItem10> item10EqualityComparer):
  CoreTupleValueEqualityComparer<TTuple>
  where TTuple: struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7,
      TItem8,
      TItem9, TItem10>
{
  #region Instance Fields

  /// <summary>
  /// A null argument falls back to EqualityComparer&lt;TItem1&gt;.Default, so no comparer field is
  /// null after construction. Item1 is checked first in Equals, so this comparer decides most
  /// mismatches early.
  /// </summary>
  private readonly IEqualityComparer<TItem1> _item1EqualityComparer =
    item1EqualityComparer ?? EqualityComparer<TItem1>.Default;

  /// <summary>
  /// The fields here are declared with the tenth comparer right after the first, yet Equals and
  /// GetHashCode still visit the items from Item1 to Item10, so the order of these declarations has
  /// no effect on the result. Reordering the fields is harmless; reordering the calls in
  /// GetHashCode would change the hash values it produces.
  /// </summary>
  private readonly IEqualityComparer<TItem10> _item10EqualityComparer =
    item10EqualityComparer ?? EqualityComparer<TItem10>.Default;

  /// <summary>
  /// Null means default equality for TItem2; set once and readonly.
  /// </summary>
  private readonly IEqualityComparer<TItem2> _item2EqualityComparer =
    item2EqualityComparer ?? EqualityComparer<TItem2>.Default;

  /// <summary>
  /// Null means default equality for TItem3.
  /// </summary>
  private readonly IEqualityComparer<TItem3> _item3EqualityComparer =
    item3EqualityComparer ?? EqualityComparer<TItem3>.Default;

  /// <summary>
  /// Null means default equality for TItem4.
  /// </summary>
  private readonly IEqualityComparer<TItem4> _item4EqualityComparer =
    item4EqualityComparer ?? EqualityComparer<TItem4>.Default;

  /// <summary>
  /// Null means default equality for TItem5.
  /// </summary>
  private readonly IEqualityComparer<TItem5> _item5EqualityComparer =
    item5EqualityComparer ?? EqualityComparer<TItem5>.Default;

  /// <summary>
  /// Null means default equality for TItem6.
  /// </summary>
  private readonly IEqualityComparer<TItem6> _item6EqualityComparer =
    item6EqualityComparer ?? EqualityComparer<TItem6>.Default;

  /// <summary>
  /// Null means default equality for TItem7.
  /// </summary>
  private readonly IEqualityComparer<TItem7> _item7EqualityComparer =
    item7EqualityComparer ?? EqualityComparer<TItem7>.Default;

  /// <summary>
  /// Null means default equality for TItem8.
  /// </summary>
  private readonly IEqualityComparer<TItem8> _item8EqualityComparer =
    item8EqualityComparer ?? EqualityComparer<TItem8>.Default;

  /// <summary>
  /// Null means default equality for TItem9. It is declared last but is still consulted before the
  /// tenth comparer in both methods.
  /// </summary>
  private readonly IEqualityComparer<TItem9> _item9EqualityComparer =
    item9EqualityComparer ?? EqualityComparer<TItem9>.Default;

  #endregion

  #region Instance Methods

  /// <summary>
  /// Determines whether the specified value objects are equal.
  /// </summary>
  /// <param name="x">
  /// The first value object to be considered for the comparison.
  /// </param>
  /// <param name="y">
  /// The second value object to be considered for the comparison.
  /// </param>
  /// <returns>
  /// <see langword="true"/> in case the specified value objects are considered equal;
  /// otherwise; <see langword="false"/>.
  /// </returns>
  public override bool Equals(TTuple x, TTuple y) =>
    _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
    _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
    _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
    _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
    _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
    _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
    _item7EqualityComparer.Equals(x.Item7, y.Item7) &&
    _item8EqualityComparer.Equals(x.Item8, y.Item8) &&
    _item9EqualityComparer.Equals(x.Item9, y.Item9) &&
    _item10EqualityComparer.Equals(x.Item10, y.Item10);

  /// <summary>
  /// Gets the hash code of the specified value object.
  /// </summary>
  /// <param name="obj">
  /// The value object.
  /// </param>
  /// <returns>
  /// The hash code of <paramref name="obj"/>.
  /// </returns>
  public override int GetHashCode(TTuple obj) =>
    CoreHashCode.New.AppendItem(obj.Item1, _item1EqualityComparer)
      .AppendItem(obj.Item2, _item2EqualityComparer)
      .AppendItem(obj.Item3, _item3EqualityComparer).AppendItem(obj.Item4, _item4EqualityComparer)
      .AppendItem(obj.Item5, _item5EqualityComparer).AppendItem(obj.Item6, _item6EqualityComparer)
      .AppendItem(obj.Item7, _item7EqualityComparer).AppendItem(obj.Item8, _item8EqualityComparer)
      .AppendItem(obj.Item9, _item9EqualityComparer)
      .AppendItem(obj.Item10, _item10EqualityComparer).GetHashCode();

  #endregion
}

/// <summary>
/// Implements a value equality comparer for a specific core tuple value aggregate with eleven
/// items.
/// </summary>
/// <typeparam name="TTuple">
/// The <see cref="Type"/> of the core tuple value aggregate to be handled by this value equality
/// comparer.
/// </typeparam>
/// <typeparam name="TItem1">
/// The <see cref="Type"/> of the first item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem2">
/// The <see cref="Type"/> of the second item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem3">
/// The <see cref="Type"/> of the third item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem4">
/// The <see cref="Type"/> of the fourth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem5">
/// The <see cref="Type"/> of the fifth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem6">
/// The <see cref="Type"/> of the sixth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem7">
/// The <see cref="Type"/> of the seventh item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem8">
/// The <see cref="Type"/> of the eighth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem9">
/// The <see cref="Type"/> of the ninth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem10">
/// The <see cref="Type"/> of the tenth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem11">
/// The <see cref="Type"/> of the eleventh item managed by the core tuple value aggregate.
/// </typeparam>
// ReSharper disable once UseSymbolAlias
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4,
  TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>(
  IEqualityComparer<TItem1> item1EqualityComparer,
  IEqualityComparer<TItem2> item2EqualityComparer,
  IEqualityComparer<TItem3> item3EqualityComparer,
  IEqualityComparer<TItem4> item4EqualityComparer,
  IEqualityComparer<TItem5> item5EqualityComparer,
  IEqualityComparer<TItem6> item6EqualityComparer,
  IEqualityComparer<TItem7> item7EqualityComparer,
  IEqualityComparer<TItem8> item8EqualityComparer,
  IEqualityComparer<TItem9> item9EqualityComparer,
  IEqualityComparer<TItem10> item10EqualityComparer,
  IEqualityComparer<TItem11> item11EqualityComparer):
  CoreTupleValueEqualityComparer<TTuple>
  where TTuple: struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7,
      TItem8, TItem9, TItem10, TItem11>
{
  #region Instance Fields

  /// <summary>
  /// A null argument falls back to EqualityComparer&lt;TItem1&gt;.Default, keeping every comparer
  /// field non-null after construction and letting both methods call it without checks.
  /// </summary>
  private readonly IEqualityComparer<TItem1> _item1EqualityComparer =
    item1EqualityComparer ?? EqualityComparer<TItem1>.Default;

  /// <summary>
  /// The tenth and eleventh comparers sit right after the first one in declaration order, but both
  /// methods consume the items from Item1 to Item11. Only the order of the calls in GetHashCode
  /// decides how the hash is built, not the order of these fields.
  /// </summary>
  private readonly IEqualityComparer<TItem10> _item10EqualityComparer =
    item10EqualityComparer ?? EqualityComparer<TItem10>.Default;

  /// <summary>
  /// Null means default equality for TItem11. Its Equals runs only when the ten earlier items
  /// matched.
  /// </summary>
  private readonly IEqualityComparer<TItem11> _item11EqualityComparer =
    item11EqualityComparer ?? EqualityComparer<TItem11>.Default;

  /// <summary>
  /// Null means default equality for TItem2.
  /// </summary>
  private readonly IEqualityComparer<TItem2> _item2EqualityComparer =
    item2EqualityComparer ?? EqualityComparer<TItem2>.Default;

  /// <summary>
  /// Null means default equality for TItem3.
  /// </summary>
  private readonly IEqualityComparer<TItem3> _item3EqualityComparer =
    item3EqualityComparer ?? EqualityComparer<TItem3>.Default;

  /// <summary>
  /// Null means default equality for TItem4.
  /// </summary>
  private readonly IEqualityComparer<TItem4> _item4EqualityComparer =
    item4EqualityComparer ?? EqualityComparer<TItem4>.Default;

  /// <summary>
  /// Null means default equality for TItem5.
  /// </summary>
  private readonly IEqualityComparer<TItem5> _item5EqualityComparer =
    item5EqualityComparer ?? EqualityComparer<TItem5>.Default;

  /// <summary>
  /// Null means default equality for TItem6.
  /// </summary>
  private readonly IEqualityComparer<TItem6> _item6EqualityComparer =
    item6EqualityComparer ?? EqualityComparer<TItem6>.Default;

  /// <summary>
  /// Null means default equality for TItem7.
  /// </summary>
  private readonly IEqualityComparer<TItem7> _item7EqualityComparer =
    item7EqualityComparer ?? EqualityComparer<TItem7>.Default;

  /// <summary>
  /// Null means default equality for TItem8.
  /// </summary>
  private readonly IEqualityComparer<TItem8> _item8EqualityComparer =
    item8EqualityComparer ?? EqualityComparer<TItem8>.Default;

  /// <summary>
  /// Null means default equality for TItem9; declared last yet consulted ninth.
  /// </summary>
  private readonly IEqualityComparer<TItem9> _item9EqualityComparer =
    item9EqualityComparer ?? EqualityComparer<TItem9>.Default;

  #endregion

  #region Instance Methods

  /// <summary>
  /// Determines whether the specified value objects are equal.
  /// </summary>
  /// <param name="x">
  /// The first value object to be considered for the comparison.
  /// </param>
  /// <param name="y">
  /// The second value object to be considered for the comparison.
  /// </param>
  /// <returns>
  /// <see langword="true"/> in case the specified value objects are considered equal;
  /// otherwise; <see langword="false"/>.
  /// </returns>
  public override bool Equals(TTuple x, TTuple y) =>
    _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
    _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
    _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
    _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
    _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
    _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
    _item7EqualityComparer.Equals(x.Item7, y.Item7) &&
    _item8EqualityComparer.Equals(x.Item8, y.Item8) &&
    _item9EqualityComparer.Equals(x.Item9, y.Item9) &&
    _item10EqualityComparer.Equals(x.Item10, y.Item10) &&
    _item11EqualityComparer.Equals(x.Item11, y.Item11);

  /// <summary>
  /// Gets the hash code of the specified value object.
  /// </summary>
  /// <param name="obj">
  /// The value object.
  /// </param>
  /// <returns>
  /// The hash code of <paramref name="obj"/>.
  /// </returns>
  public override int GetHashCode(TTuple obj) => CoreHashCode.New
    .AppendItem(obj.Item1, _item1EqualityComparer).AppendItem(obj.Item2, _item2EqualityComparer)
    .AppendItem(obj.Item3, _item3EqualityComparer).AppendItem(obj.Item4, _item4EqualityComparer)
    .AppendItem(obj.Item5, _item5EqualityComparer).AppendItem(obj.Item6, _item6EqualityComparer)
    .AppendItem(obj.Item7, _item7EqualityComparer).AppendItem(obj.Item8, _item8EqualityComparer)
    .AppendItem(obj.Item9, _item9EqualityComparer).AppendItem(obj.Item10, _item10EqualityComparer)
    .AppendItem(obj.Item11, _item11EqualityComparer).GetHashCode();

  #endregion
}

/// <summary>
/// Implements a value equality comparer for a specific core tuple value aggregate with twelve
/// items.
/// </summary>
/// <typeparam name="TTuple">
/// The <see cref="Type"/> of the core tuple value aggregate to be handled by this value equality
/// comparer.
/// </typeparam>
/// <typeparam name="TItem1">
/// The <see cref="Type"/> of the first item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem2">
/// The <see cref="Type"/> of the second item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem3">
/// The <see cref="Type"/> of the third item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem4">
/// The <see cref="Type"/> of the fourth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem5">
/// The <see cref="Type"/> of the fifth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem6">
/// The <see cref="Type"/> of the sixth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem7">
/// The <see cref="Type"/> of the seventh item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem8">
/// The <see cref="Type"/> of the eighth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem9">
/// The <see cref="Type"/> of the ninth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem10">
/// The <see cref="Type"/> of the tenth item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem11">
/// The <see cref="Type"/> of the eleventh item managed by the core tuple value aggregate.
/// </typeparam>
/// <typeparam name="TItem12">
/// The <see cref="Type"/> of the twelfth item managed by the core tuple value aggregate.
/// </typeparam>
// ReSharper disable once UseSymbolAlias
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4,
  TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12>(
  IEqualityComparer<TItem1> item1EqualityComparer,
  IEqualityComparer<TItem2> item2EqualityComparer,
  IEqualityComparer<TItem3> item3EqualityComparer,
  IEqualityComparer<TItem4> item4EqualityComparer,
  IEqualityComparer<TItem5> item5EqualityComparer,
  IEqualityComparer<TItem6> item6EqualityComparer,
  IEqualityComparer<TItem7> item7EqualityComparer,
  IEqualityComparer<TItem8> item8EqualityComparer,
  IEqualityComparer<TItem9> item9EqualityComparer,
  IEqualityComparer<TItem10> item10EqualityComparer,
  IEqualityComparer<TItem11> item11EqualityComparer,
  IEqualityComparer<TItem12> item12EqualityComparer):
  CoreTupleValueEqualityComparer<TTuple>
  where TTuple: struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7,
      TItem8, TItem9, TItem10, TItem11, TItem12>
{
  #region Instance Fields

  /// <summary>
  /// A null argument falls back to EqualityComparer&lt;TItem1&gt;.Default, so every comparer field
  /// is non-null after construction. Equals and GetHashCode share each instance, which keeps equal
  /// items hashing alike.
  /// </summary>
  private readonly IEqualityComparer<TItem1> _item1EqualityComparer =
    item1EqualityComparer ?? EqualityComparer<TItem1>.Default;

  /// <summary>
  /// The tenth, eleventh and twelfth comparers are declared right after the first, yet both methods
  /// still walk Item1 to Item12 in sequence. Moving these fields does not alter equality or
  /// hashing; moving the AppendItem calls would change the hash values.
  /// </summary>
  private readonly IEqualityComparer<TItem10> _item10EqualityComparer =
    item10EqualityComparer ?? EqualityComparer<TItem10>.Default;

  /// <summary>
  /// Null means default equality for TItem11.
  /// </summary>
  private readonly IEqualityComparer<TItem11> _item11EqualityComparer =
    item11EqualityComparer ?? EqualityComparer<TItem11>.Default;

  /// <summary>
  /// Null means default equality for TItem12. Its Equals runs only when all eleven earlier items
  /// matched, while its GetHashCode runs on every hash.
  /// </summary>
  private readonly IEqualityComparer<TItem12> _item12EqualityComparer =
    item12EqualityComparer ?? EqualityComparer<TItem12>.Default;

  /// <summary>
  /// Null means default equality for TItem2.
  /// </summary>
  private readonly IEqualityComparer<TItem2> _item2EqualityComparer =
    item2EqualityComparer ?? EqualityComparer<TItem2>.Default;

  /// <summary>
  /// Null means default equality for TItem3.
  /// </summary>
  private readonly IEqualityComparer<TItem3> _item3EqualityComparer =
    item3EqualityComparer ?? EqualityComparer<TItem3>.Default;

  /// <summary>
  /// Null means default equality for TItem4.
  /// </summary>
  private readonly IEqualityComparer<TItem4> _item4EqualityComparer =
    item4EqualityComparer ?? EqualityComparer<TItem4>.Default;

  /// <summary>
  /// Null means default equality for TItem5.
  /// </summary>
  private readonly IEqualityComparer<TItem5> _item5EqualityComparer =
    item5EqualityComparer ?? EqualityComparer<TItem5>.Default;

  /// <summary>
  /// Null means default equality for TItem6.
  /// </summary>
  private readonly IEqualityComparer<TItem6> _item6EqualityComparer =
    item6EqualityComparer ?? EqualityComparer<TItem6>.Default;

  /// <summary>
  /// Null means default equality for TItem7.
  /// </summary>
  private readonly IEqualityComparer<TItem7> _item7EqualityComparer =
    item7EqualityComparer ?? EqualityComparer<TItem7>.Default;

  /// <summary>
  /// Null means default equality for TItem8.
  /// </summary>
  private readonly IEqualityComparer<TItem8> _item8EqualityComparer =
    item8EqualityComparer ?? EqualityComparer<TItem8>.Default;

  /// <summary>
  /// Null means default equality for TItem9; declared last yet consulted ninth in both methods.
  /// </summary>
  private readonly IEqualityComparer<TItem9> _item9EqualityComparer =
    item9EqualityComparer ?? EqualityComparer<TItem9>.Default;

  #endregion

  #region Instance Methods

  /// <summary>
  /// Determines whether the specified value objects are equal.
  /// </summary>
  /// <param name="x">
  /// The first value object to be considered for the comparison.
  /// </param>
  /// <param name="y">
  /// The second value object to be considered for the comparison.
  /// </param>
  /// <returns>
  /// <see langword="true"/> in case the specified value objects are considered equal;
  /// otherwise; <see langword="false"/>.
  /// </returns>
  public override bool Equals(TTuple x, TTuple y) =>
    _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
    _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
    _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
    _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
    _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
    _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
    _item7EqualityComparer.Equals(x.Item7, y.Item7) &&
    _item8EqualityComparer.Equals(x.Item8, y.Item8) &&
    _item9EqualityComparer.Equals(x.Item9, y.Item9) &&
    _item10EqualityComparer.Equals(x.Item10, y.Item10) &&
    _item11EqualityComparer.Equals(x.Item11, y.Item11) &&
    _item12EqualityComparer.Equals(x.Item12, y.Item12);

  /// <summary>
  /// Gets the hash code of the specified value object.
  /// </summary>
  /// <param name="obj">
  /// The value object.
  /// </param>
  /// <returns>
  /// The hash code of <paramref name="obj"/>.
  /// </returns>
  public override int GetHashCode(TTuple obj) => CoreHashCode.New
    .AppendItem(obj.Item1, _item1EqualityComparer).AppendItem(obj.Item2, _item2EqualityComparer)
    .AppendItem(obj.Item3, _item3EqualityComparer).AppendItem(obj.Item4, _item4EqualityComparer)
    .AppendItem(obj.Item5, _item5EqualityComparer).AppendItem(obj.Item6, _item6EqualityComparer)
    .AppendItem(obj.Item7, _item7EqualityComparer).AppendItem(obj.Item8, _item8EqualityComparer)
    .AppendItem(obj.Item9, _item9EqualityComparer).AppendItem(obj.Item10, _item10EqualityComparer)
    .AppendItem(obj.Item11, _item11EqualityComparer)
    .AppendItem(obj.Item12, _item12EqualityComparer).GetHashCode();

  #endregion
}
