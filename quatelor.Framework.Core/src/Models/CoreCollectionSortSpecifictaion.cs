/*
 * Keeps ordered sort criteria for an item type in numbered groups. Each group is an ordered list
 * of property, direction and comparer entries, and its first entry is the primary criterion.
 * Public methods check their arguments and look up property names in a reflection map of the item
 * type that is built on first use. They then hand the edit to the nested group. When something
 * actually changed, they drop the cached read-only snapshots and raise Changed through an action
 * relay. Multi-step operations call Suspend on that relay before they start and call Resume in a
 * finally block.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides a basis for implementing a sort criteria to be applied to other collections.
/// </summary>
/// <remarks>
/// The most interesting method of this class is <see cref="CoreCollectionSortSpecifictaion.PushOrToggle"/>. With this method the property of
/// the underlying entity type, which is part of the sorting, can be specified. Each time the method is called for the primary sorting criterion
/// its direction is toggled; any other property is moved to the position of primary sorting criterion in ascending order.
/// The direction can also be explicitly specified instead of being toggled by the method. The property is then moved to the position
/// of primary sorting criterion as well.
/// </remarks>
internal abstract class CoreCollectionSortSpecifictaion
    : ICoreCollectionSortSpecifictaion
{
    #region Nested class(es)
    /// <summary>
    /// One group's criteria in priority order. Entry 0 is the primary criterion. Properties are
    /// matched by PropertyInfo reference, not by name.
    /// </summary>
    private sealed class SortingGroup
        : ICoreIsEmpty
    {
        #region Field(s)
        private readonly List<CoreCollectionSortDirection> _sortDirections;
        /// <summary>
        /// Cached read-only snapshot given to callers. It is reset to null on every real change, so
        /// a list returned earlier keeps its old contents and the next call builds a new one.
        /// </summary>
        private IReadOnlyList<CoreCollectionSortDirection> _sortDirectionsPublic;
        #endregion

        #region Property
        public bool IsEmpty
            => _sortDirections.Count == 0;
        #endregion

        #region Constructor
        internal SortingGroup()
            => _sortDirections = new List<CoreCollectionSortDirection>();
        #endregion

        #region Method(s)/Operator(s)/Function(s)
        /// <summary>
        /// ToList copies the entries before wrapping them, so later edits to _sortDirections never
        /// show up in a snapshot that was already handed out.
        /// </summary>
        internal IReadOnlyList<CoreCollectionSortDirection> GetSortDirections()
            => _sortDirectionsPublic ??= _sortDirections.ToList().AsReadOnly();

        /// <summary>
        /// Returns UseDefault for an empty group, for a property that is not found, or for a
        /// property that is not primary when only the primary criterion is checked. Otherwise it
        /// returns True for Ascending and False for any other direction.
        /// </summary>
        internal eCoreTriState IsSortingAscending(PropertyInfo property, bool checkOnlyPrimaryCriterion = true)
        {
            if (_sortDirections.Count == 0)
                return eCoreTriState.UseDefault;

            if (checkOnlyPrimaryCriterion)
            {
                var criterion = _sortDirections[0];
                if (!ReferenceEquals(criterion.PropertyInfo, property))
                    return eCoreTriState.UseDefault;

                return ToTriState(criterion.SortDirection);
            }

            var index = _sortDirections.FindIndex(x => ReferenceEquals(x.PropertyInfo, property));
            if (index == -1)
                return eCoreTriState.UseDefault;

            return ToTriState(_sortDirections[index].SortDirection);
        }

        /// <summary>
        /// Overwrites entries by position. For example, current [A asc, B desc] with input [A asc,
        /// C asc] keeps index 0, replaces index 1 and returns true. Input [A asc] returns true
        /// because it trims B. Identical input returns false and keeps the cached snapshot. The
        /// input is enumerated once and duplicates are not checked.
        /// </summary>
        internal bool SetSortDirections(IEnumerable<CoreCollectionSortDirection> sortDirections)
        {
            var isChanged = false;

            var index = 0;
            foreach (var sortDirection in sortDirections)
            {
                if (index >= _sortDirections.Count)
                {
                    _sortDirections.Add(sortDirection);

                    isChanged = true;
                }
                else if (!AreEqual(sortDirection, _sortDirections[index]))
                {
                    _sortDirections[index] = sortDirection;

                    isChanged = true;
                }

                ++index;
            }

            // When the input is shorter than the stored list, the leftover tail is removed. Empty
            // input therefore empties the group.
            if (_sortDirections.Count > index)
            {
                _sortDirections.RemoveRange(index, _sortDirections.Count - index);

                isChanged = true;
            }

            if (isChanged)
                _sortDirectionsPublic = null;

            return isChanged;
        }

        /// <summary>
        /// A property not yet present is inserted at the front. An existing property gets the
        /// explicit direction if one is given. With UseDefault it is toggled if it is already
        /// primary and set to Ascending otherwise, then moved to the front. Example: [A asc, B
        /// asc], pushing B gives [B asc, A asc], and pushing B again gives [B desc, A asc].
        /// </summary>
        internal bool PushOrToggle(PropertyInfo property, eCoreTriState sortAscending = eCoreTriState.UseDefault, [AllowNull] object comparer = null)
        {
            var isChanged = false;

            var index = _sortDirections.FindIndex(x => ReferenceEquals(x.PropertyInfo, property));
            if (index == -1)
            {
                // UseDefault and True both give Ascending for a newly added property.
                var sortDirection = sortAscending != eCoreTriState.False
                    ? ListSortDirection.Ascending : ListSortDirection.Descending;

                _sortDirections.Insert(0, new CoreCollectionSortDirection(property, sortDirection, comparer: comparer));

                isChanged = true;
            }
            else
            {
                var currentSortDirection = _sortDirections[index].SortDirection;

                ListSortDirection newSortDirection;
                if (sortAscending == eCoreTriState.False)
                {
                    newSortDirection = ListSortDirection.Descending;
                }
                else if (sortAscending == eCoreTriState.True)
                {
                    newSortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    if (index == 0)
                    {
                        // Ascending flips to Descending, and every other value becomes Ascending.
                        newSortDirection = currentSortDirection switch
                        {
                            ListSortDirection.Ascending => ListSortDirection.Descending,
                            _ => ListSortDirection.Ascending
                        };
                    }
                    else
                    {
                        newSortDirection = ListSortDirection.Ascending;
                    }
                }

                // Counts as a change only when the entry moves to the front or its direction
                // flips. Passing a different comparer for an unchanged primary entry is ignored
                // and returns false.
                if (index != 0 || currentSortDirection != newSortDirection)
                {
                    // A null comparer keeps the comparer stored on the existing entry.
                    comparer ??= _sortDirections[index].Comparer;

                    if (index != 0)
                    {
                        _sortDirections.RemoveAt(index);

                        // RemoveAt followed by Insert at 0 leaves the relative order of the other
                        // entries unchanged.
                        _sortDirections.Insert(0, new CoreCollectionSortDirection(property, newSortDirection, comparer: comparer));
                    }
                    else
                    {
                        _sortDirections[index] = new CoreCollectionSortDirection(property, newSortDirection, comparer: comparer);
                    }

                    isChanged = true;
                }
            }

            if (isChanged)
                _sortDirectionsPublic = null;

            return isChanged;
        }
        #endregion
    }
    #endregion

    #region Field(s)
    /// <summary>
    /// Shared ordinal, case-insensitive string comparer that derived classes can use.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected static readonly StringComparer MethodNameComparer = StringComparer.OrdinalIgnoreCase;
    private readonly ICoreEvent _changed;
    /// <summary>
    /// Built by CreatePropertyMap on first access, so TypeOfItem is first read during a name lookup
    /// and not in the constructor.
    /// </summary>
    private readonly Lazy<IReadOnlyDictionary<string, PropertyInfo>> _propertyInfoByPropertyName;
    /// <summary>
    /// Maps group index to group. Keys need not be contiguous. Groups that become empty through
    /// SetSortDirections are removed, so every stored group created through the shown paths holds
    /// at least one entry.
    /// </summary>
    private readonly Dictionary<int, SortingGroup> _sortingGroupByGroupIndex;
    /// <summary>
    /// Per-group snapshot cache. Each entry is removed whenever its group changes or is cleared.
    /// </summary>
    private readonly Dictionary<int, IReadOnlyList<CoreCollectionSortDirection>> _sortDirectionsPublicByGroupIndex;
    /// <summary>
    /// Snapshot of all groups. It is reset to null on any change that affects a group.
    /// </summary>
    private IReadOnlyList<KeyValuePair<int, IReadOnlyList<CoreCollectionSortDirection>>> _sortDirectionsPublic;
    /// <summary>
    /// Snapshot of the group indexes. It is reset to null together with the per-group caches.
    /// </summary>
    private IReadOnlyList<int> _sortingGroupsPublic;
    /// <summary>
    /// Relay around OnChanged. Every change notification in this class goes through it, so Suspend
    /// and Resume control when Changed fires.
    /// </summary>
    private readonly ICoreActionRelay _onChanged;
    #endregion

    #region Event(s)
    public event EventHandler Changed
    {
        add => _changed.AddHandler(value);
        remove => _changed.RemoveHandler(value);
    }
    #endregion

    #region Property/-ies
    #region Implementation of ICollectionSortSpecifictaion
    /// <summary>
    /// Number of groups currently stored, not the highest index plus one.
    /// </summary>
    public int NumberOfGroups
        => _sortingGroupByGroupIndex.Count;

    /// <summary>
    /// Listed in the dictionary's enumeration order, which is not guaranteed to be ascending.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IReadOnlyList<int> SortingGroups
        => _sortingGroupsPublic ??= _sortingGroupByGroupIndex.Keys.ToList().AsReadOnly();
    #endregion

    /// <summary>
    /// The annotation keeps public and non-public properties available to reflection after
    /// trimming, and CreatePropertyMap depends on them.
    /// </summary>
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties
        | DynamicallyAccessedMemberTypes.NonPublicProperties)]
    protected abstract Type TypeOfItem { get; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IReadOnlyDictionary<string, PropertyInfo> PropertyInfoByPropertyName
        => _propertyInfoByPropertyName.Value;
    #endregion

    #region Constructor(s)/Destructor
    /// <summary>
    /// The Changed event storage comes from the event factory, and the relay that calls OnChanged
    /// comes from the relay factory.
    /// </summary>
    protected CoreCollectionSortSpecifictaion(ICoreEventFactory eventFactory, ICoreSuspendableRelayFactory suspendableRelayFactory)
    {
        _changed = eventFactory.CreateEvent();

        _sortingGroupByGroupIndex = [];

        _sortDirectionsPublicByGroupIndex = [];
        _sortDirectionsPublic = null;

        _sortingGroupsPublic = null;

        _propertyInfoByPropertyName = new(CreatePropertyMap);

        _onChanged = suspendableRelayFactory.CreateActionRelay(OnChanged);
    }
    #endregion

    #region Method(s)/Operator(s)/Function(s)
    #region Private
    private static eCoreTriState ToTriState(ListSortDirection sortDirection)
        => sortDirection == ListSortDirection.Ascending
            ? eCoreTriState.True
            : eCoreTriState.False;

    /// <summary>
    /// Property and comparer are compared by reference and direction by value. SetSortDirections
    /// uses this to decide whether an entry changed.
    /// </summary>
    private static bool AreEqual(CoreCollectionSortDirection x, CoreCollectionSortDirection y)
        => ReferenceEquals(x.PropertyInfo, y.PropertyInfo) && x.SortDirection == y.SortDirection
            && ReferenceEquals(x.Comparer, y.Comparer);

    private void OnChanged()
        => _changed.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Collects instance properties, public and non-public, including inherited ones. TryAdd keeps
    /// the first property returned for each name, so a hidden base property and its redeclaration
    /// yield only one entry. Lookups are case-sensitive because the dictionary uses the default
    /// string comparer.
    /// </summary>
    private IReadOnlyDictionary<string, PropertyInfo> CreatePropertyMap()
    {
        const BindingFlags flags = BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty;

        var result = new Dictionary<string, PropertyInfo>();
        foreach (var propertyInfo in TypeOfItem.GetProperties(flags))
        {
            result.TryAdd(propertyInfo.Name, propertyInfo);
        }

        return result;
    }

    /// <summary>
    /// Throws for a null name and returns false for a name the item type does not have.
    /// </summary>
    protected bool TryGetPropertyInfoByPropertyName(string propertyName,
        [MaybeNullWhen(false)] out PropertyInfo propertyInfo)
    {
        if (propertyName is null)
            throw new ArgumentNullException(nameof(propertyName));

        return PropertyInfoByPropertyName.TryGetValue(propertyName, out propertyInfo);
    }
    #endregion

    #region Implementation of ICollectionSortSpecifictaion
    /// <summary>
    /// A group that has no entries returns a fresh empty list, which is not cached. A stored
    /// group's snapshot is cached until that group changes.
    /// </summary>
    public IReadOnlyList<CoreCollectionSortDirection> GetSortDirections(int groupIndex)
    {
        if (groupIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

        if (_sortDirectionsPublicByGroupIndex.TryGetValue(groupIndex, out var sortDirections))
            return sortDirections;

        if (!_sortingGroupByGroupIndex.TryGetValue(groupIndex, out var sortingGroup))
            return [];

        sortDirections = sortingGroup.GetSortDirections();
        _sortDirectionsPublicByGroupIndex.Add(groupIndex, sortDirections);

        return sortDirections;
    }

    /// <summary>
    /// Builds the pairs through GetSortDirections(int), so it reuses and fills the per-group
    /// caches.
    /// </summary>
    public IReadOnlyList<KeyValuePair<int, IReadOnlyList<CoreCollectionSortDirection>>> GetSortDirections()
        => _sortDirectionsPublic ??= _sortingGroupByGroupIndex.Keys
            .Select(groupIndex => new KeyValuePair<int, IReadOnlyList<CoreCollectionSortDirection>>(groupIndex, GetSortDirections(groupIndex)))
            .ToList()
            .AsReadOnly();

    /// <summary>
    /// An unknown property name throws MissingMemberException before the group is looked up. A
    /// missing group gives UseDefault.
    /// </summary>
    public eCoreTriState IsSortingAscending(int groupIndex, string propertyName,
        bool checkOnlyPrimaryCriterion = true)
    {
        if (groupIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

        if (propertyName is null)
            throw new ArgumentNullException(nameof(propertyName));

        if (!TryGetPropertyInfoByPropertyName(propertyName, out var propertyInfo))
            throw new MissingMemberException(TypeOfItem.Name, propertyName);

        if (!_sortingGroupByGroupIndex.TryGetValue(groupIndex, out var sortingGroup))
            return eCoreTriState.UseDefault;

        return sortingGroup.IsSortingAscending(propertyInfo, checkOnlyPrimaryCriterion);
    }

    /// <summary>
    /// The property is not checked against TypeOfItem. A property that no entry holds simply gives
    /// UseDefault.
    /// </summary>
    public eCoreTriState IsSortingAscending(int groupIndex, PropertyInfo property,
        bool checkOnlyPrimaryCriterion = true)
    {
        if (groupIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

        if (property is null)
            throw new ArgumentNullException(nameof(property));

        if (!_sortingGroupByGroupIndex.TryGetValue(groupIndex, out var sortingGroup))
            return eCoreTriState.UseDefault;

        return sortingGroup.IsSortingAscending(property, checkOnlyPrimaryCriterion);
    }

    public eCoreTriState IsSortingAscending(string propertyName, bool checkOnlyPrimaryCriterion = true)
        => IsSortingAscending(groupIndex: 0, propertyName, checkOnlyPrimaryCriterion);

    public eCoreTriState IsSortingAscending(PropertyInfo property, bool checkOnlyPrimaryCriterion = true)
        => IsSortingAscending(groupIndex: 0, property, checkOnlyPrimaryCriterion);

    /// <summary>
    /// Removing a group that does not exist does nothing and raises no event.
    /// </summary>
    public void ClearSortDirections(int groupIndex)
    {
        if (groupIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

        if (!_sortingGroupByGroupIndex.Remove(groupIndex))
            return;

        _sortDirectionsPublicByGroupIndex.Remove(groupIndex);
        _sortDirectionsPublic = null;

        _sortingGroupsPublic = null;

        _onChanged.Invoke();
    }

    /// <summary>
    /// Raises Changed only when at least one group existed.
    /// </summary>
    public void ClearSortDirections()
    {
        if (_sortingGroupByGroupIndex.Count == 0)
            return;

        _sortingGroupByGroupIndex.Clear();

        _sortDirectionsPublicByGroupIndex.Clear();
        _sortDirectionsPublic = null;

        _sortingGroupsPublic = null;

        _onChanged.Invoke();
    }

    /// <summary>
    /// Removes every group except group 0. Group 0 is kept as it is.
    /// </summary>
    private void ClearNonFirstSortDirections()
    {
        var isChanged = false;

        // The keys are copied first because removing from a dictionary while enumerating it
        // throws.
        var groupIndexes = _sortingGroupByGroupIndex.Keys.ToList();
        foreach (var groupIndex in groupIndexes)
        {
            if (groupIndex != 0)
            {
                _sortingGroupByGroupIndex.Remove(groupIndex);

                _sortDirectionsPublicByGroupIndex.Remove(groupIndex);

                isChanged = true;
            }
        }

        if (!isChanged)
            return;

        _sortDirectionsPublic = null;

        _sortingGroupsPublic = null;

        _onChanged.Invoke();
    }

    /// <summary>
    /// Entries without a PropertyInfo are resolved by PropertyName. The map indexer throws
    /// KeyNotFoundException for unknown names. The Select is lazy, so this lookup happens while the
    /// group enumerates the input.
    /// </summary>
    public void SetSortDirections(int groupIndex, IEnumerable<CoreCollectionSortDirection> sortDirections)
    {
        if (groupIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

        if (sortDirections is null)
            throw new ArgumentNullException(nameof(sortDirections));

        var sortDirections2 = sortDirections.Select(x => x.PropertyInfo != null ? x
            : new CoreCollectionSortDirection(PropertyInfoByPropertyName[x.PropertyName], x.SortDirection, comparer: x.Comparer));

        // A new group is stored only if the input produced at least one entry. Empty input for a
        // missing group does nothing and raises no event.
        if (!_sortingGroupByGroupIndex.TryGetValue(groupIndex, out var sortingGroup))
        {
            sortingGroup = new SortingGroup();
            sortingGroup.SetSortDirections(sortDirections2);

            if (sortingGroup.IsEmpty)
                return;

            _sortingGroupByGroupIndex.Add(groupIndex, sortingGroup);
        }
        else
        {
            // An unchanged existing group returns early. A group that was emptied is removed so
            // that no stored group is left empty.
            if (!sortingGroup.SetSortDirections(sortDirections2))
                return;

            if (sortingGroup.IsEmpty)
                _sortingGroupByGroupIndex.Remove(groupIndex);
        }

        _sortDirectionsPublicByGroupIndex.Remove(groupIndex);
        _sortDirectionsPublic = null;

        _sortingGroupsPublic = null;

        _onChanged.Invoke();
    }

    /// <summary>
    /// Each array element becomes the group at its own position.
    /// </summary>
    public void SetSortDirections(params IEnumerable<CoreCollectionSortDirection>[] sortDirections)
    {
        if (sortDirections is null)
            throw new ArgumentNullException(nameof(sortDirections));

        SetSortDirectionsInternal(sortDirections);
    }

    /// <summary>
    /// Same mapping as the params overload, taken from any sequence of sequences.
    /// </summary>
    public void SetSortDirections(IEnumerable<IEnumerable<CoreCollectionSortDirection>> sortDirections)
    {
        if (sortDirections is null)
            throw new ArgumentNullException(nameof(sortDirections));

        SetSortDirectionsInternal(sortDirections);
    }

    /// <summary>
    /// The position in the outer sequence is the group index. A null inner sequence clears that
    /// group, and an empty one removes it through SetSortDirections.
    /// </summary>
    protected void SetSortDirectionsInternal(IEnumerable<IEnumerable<CoreCollectionSortDirection>> sortDirections)
    {
        _onChanged.Suspend();
        try
        {
            var groupIndex = -1;
            foreach (var sortDirections2 in sortDirections)
            {
                if (sortDirections2 is null)
                {
                    ClearSortDirections(++groupIndex);
                }
                else
                {
                    SetSortDirections(++groupIndex, sortDirections2);
                }
            }

            // Afterwards, groups above the last index used are cleared. For example, groups 0, 1
            // and 2 with two inner sequences end with groupIndex 1, so group 2 is cleared. An
            // empty outer sequence leaves groupIndex at -1 and clears everything.
            var clearableGroupIndexes = _sortingGroupByGroupIndex.Keys
                .Where(x => x > groupIndex).ToList();
            for (var index = clearableGroupIndexes.Count - 1; index >= 0; --index)
            {
                var clearableGroupIndex = clearableGroupIndexes[index];
                ClearSortDirections(clearableGroupIndex);
            }
        }
        finally
        {
            // Resume runs in finally, so the relay is resumed even when a group update throws.
            _onChanged.Resume();
        }
    }

    /// <summary>
    /// A missing group is created before the push. The first push into an empty group always adds
    /// an entry, so its result is not checked. An unknown property name throws
    /// MissingMemberException before any state changes.
    /// </summary>
    public void PushOrToggle(int groupIndex, string propertyName, NCObject? context = null,
        eCoreTriState sortAscending = eCoreTriState.UseDefault, [AllowNull] object comparer = null)
    {
        if (groupIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

        if (propertyName is null)
            throw new ArgumentNullException(nameof(propertyName));

        if (!TryGetPropertyInfoByPropertyName(propertyName, out var propertyInfo))
            throw new MissingMemberException(TypeOfItem.Name, propertyName);

        if (!_sortingGroupByGroupIndex.TryGetValue(groupIndex, out var sortingGroup))
        {
            sortingGroup = new SortingGroup();
            _sortingGroupByGroupIndex.Add(groupIndex, sortingGroup);

            // After this push the new group holds exactly one entry.
            sortingGroup.PushOrToggle(propertyInfo, sortAscending, comparer: comparer);
        }
        else if (!sortingGroup.PushOrToggle(propertyInfo, sortAscending, comparer: comparer))
        {
            return;
        }

        // The caches are reset only after a real change, and then Changed is raised through the
        // relay.
        _sortDirectionsPublicByGroupIndex.Remove(groupIndex);
        _sortDirectionsPublic = null;

        _sortingGroupsPublic = null;

        _onChanged.Invoke();
    }

    /// <summary>
    /// Same flow as the name overload, without the name lookup. The property is not checked against
    /// TypeOfItem.
    /// </summary>
    public void PushOrToggle(int groupIndex, PropertyInfo property, NCObject? context = null,
        eCoreTriState sortAscending = eCoreTriState.UseDefault, [AllowNull] object comparer = null)
    {
        if (groupIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

        if (property is null)
            throw new ArgumentNullException(nameof(property));

        if (!_sortingGroupByGroupIndex.TryGetValue(groupIndex, out var sortingGroup))
        {
            sortingGroup = new SortingGroup();
            _sortingGroupByGroupIndex.Add(groupIndex, sortingGroup);

            sortingGroup.PushOrToggle(property, sortAscending, comparer: comparer);
        }
        else if (!sortingGroup.PushOrToggle(property, sortAscending, comparer: comparer))
        {
            return;
        }

        _sortDirectionsPublicByGroupIndex.Remove(groupIndex);
        _sortDirectionsPublic = null;

        _sortingGroupsPublic = null;

        _onChanged.Invoke();
    }

    /// <summary>
    /// Single-level sorting: all groups other than 0 are removed first, then the property is pushed
    /// into group 0. Both steps run while the relay is suspended. The other groups are already
    /// removed if the push then throws for an unknown name.
    /// </summary>
    public void PushOrToggle(string propertyName, NCObject? context = null,
        eCoreTriState sortAscending = eCoreTriState.UseDefault, [AllowNull] object comparer = null)
    {
        if (propertyName is null)
            throw new ArgumentNullException(nameof(propertyName));

        _onChanged.Suspend();
        try
        {
            ClearNonFirstSortDirections();

            PushOrToggle(groupIndex: 0, propertyName, context, sortAscending, comparer: comparer);
        }
        finally
        {
            _onChanged.Resume();
        }
    }

    /// <summary>
    /// Same as the name overload, taking the PropertyInfo directly. Groups other than 0 are removed
    /// before the push into group 0.
    /// </summary>
    public void PushOrToggle(PropertyInfo property, NCObject? context = null,
        eCoreTriState sortAscending = eCoreTriState.UseDefault, [AllowNull] object comparer = null)
    {
        if (property is null)
            throw new ArgumentNullException(nameof(property));

        _onChanged.Suspend();
        try
        {
            ClearNonFirstSortDirections();

            PushOrToggle(groupIndex: 0, property, context, sortAscending, comparer: comparer);
        }
        finally
        {
            _onChanged.Resume();
        }
    }
    #endregion
    #endregion
}
