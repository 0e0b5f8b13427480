/*
 * Describes collection sorting as indexed groups, each holding an ordered list of sort directions.
 * Directions can be read for one group or all groups, queried per property as a tri-state
 * ascending answer, cleared, replaced wholesale, or pushed and toggled one property at a time. The
 * generic form names properties through expression selectors and describes whole orderings as LINQ
 * ordering expressions, and a Changed event is declared for listeners.
 */
namespace quatelor.Framework.Models {
  using quatelor.Framework.Enums;

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;

  public interface ICoreCollectionSortSpecifictaion {
    event EventHandler Changed;

    int NumberOfGroups { get; }

    IReadOnlyList<int> SortingGroups { get; }

    IReadOnlyList<CoreCollectionSortDirection> GetSortDirections(int groupIndex);

    /// <summary>
    /// Returns the directions of several groups at once, each list paired with an integer group
    /// key.
    /// </summary>
    IReadOnlyList<KeyValuePair<int, IReadOnlyList<CoreCollectionSortDirection>>> GetSortDirections();

    /// <summary>
    /// Answers with eCoreTriState rather than bool; checkOnlyPrimaryCriterion defaults to true, and
    /// the property is given by name or by PropertyInfo.
    /// </summary>
    eCoreTriState IsSortingAscending(int groupIndex, string propertyName, bool checkOnlyPrimaryCriterion = true);
    eCoreTriState IsSortingAscending(int groupIndex, PropertyInfo property, bool checkOnlyPrimaryCriterion = true);
    /// <summary>
    /// These overloads omit the group index and take only the property.
    /// </summary>
    eCoreTriState IsSortingAscending(string propertyName, bool checkOnlyPrimaryCriterion = true);
    eCoreTriState IsSortingAscending(PropertyInfo property, bool checkOnlyPrimaryCriterion = true);

    void ClearSortDirections(int groupIndex);
    void ClearSortDirections();

    void SetSortDirections(int groupIndex, IEnumerable<CoreCollectionSortDirection> sortDirections);
    /// <summary>
    /// The params and nested-enumerable overloads take several direction sequences in one call,
    /// unlike the single-group overload above.
    /// </summary>
    void SetSortDirections(params IEnumerable<CoreCollectionSortDirection>[] sortDirections);
    void SetSortDirections(IEnumerable<IEnumerable<CoreCollectionSortDirection>> sortDirections);

    /// <summary>
    /// Options and comparer default to null and sortAscending to UseDefault; the comparer here is
    /// untyped object, while the generic overloads type it as IComparer&lt;TValue&gt;.
    /// </summary>
    void PushOrToggle(int groupIndex, string propertyName, NCObject options = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, object comparer = null);
    void PushOrToggle(int groupIndex, PropertyInfo property, NCObject options = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, object comparer = null);

    void PushOrToggle(string propertyName, NCObject options = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, object comparer = null);
    void PushOrToggle(PropertyInfo property, NCObject options = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, object comparer = null);
  } // ICoreCollectionSortSpecifictaion

  public interface ICoreCollectionSortSpecifictaion<TItem> : ICoreCollectionSortSpecifictaion {
    /// <summary>
    /// Selectors are expression trees, so the property can be read from the lambda's body instead
    /// of being passed as a string.
    /// </summary>
    eCoreTriState IsSortingAscending<TValue>(int groupIndex, System.Linq.Expressions.Expression<System.Func<TItem, TValue>> propertySelector, bool checkOnlyPrimaryCriterion = true);
    eCoreTriState IsSortingAscending<TValue>(System.Linq.Expressions.Expression<System.Func<TItem, TValue>> propertySelector, bool checkOnlyPrimaryCriterion = true);

    /// <summary>
    /// Each expression maps an item sequence to an ordered one, for example items =&gt;
    /// items.OrderBy(x =&gt; x.A).ThenBy(x =&gt; x.B).
    /// </summary>
    void SetSortDirections(int groupIndex, System.Linq.Expressions.Expression<System.Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>> sortExpression);
    void SetSortDirections(params System.Linq.Expressions.Expression<System.Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>>[] sortExpressions);
    void SetSortDirections(IEnumerable<System.Linq.Expressions.Expression<System.Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>>> sortExpressions);

    void PushOrToggle<TValue>(int groupIndex, System.Linq.Expressions.Expression<System.Func<TItem, TValue>> propertySelector, NCObject options = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, System.Collections.Generic.IComparer<TValue> comparer = null);

    void PushOrToggle<TValue>(System.Linq.Expressions.Expression<System.Func<TItem, TValue>> propertySelector, NCObject options = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, System.Collections.Generic.IComparer<TValue> comparer = null);
  } // ICoreCollectionSortSpecifictaion
}// namespace quatelor.Framework.Models
