/*
 * Gathers the standard list, collection and enumerable interfaces and the framework's member
 * templates for ranges, moves, bulk and end removals, read-only views, capacity, trimming and
 * sorting into one list contract for a single item type.
 */
namespace quatelor.Framework.Models
{
  using quatelor.Framework.MemberTemplates;

  using System.Collections;
  using System.Collections.Generic;

  public interface ICoreArrayListBase<TItem> :
    ICoreList<TItem>, IList<TItem>, ICollection<TItem>, IEnumerable<TItem>, IEnumerable,

    ICoreIsEmpty,

    ICoreCopyArrayTo<TItem>,

    ICoreForEach<TItem>,

    ICoreGetRange<TItem>,

    ICoreIndexOfRange<TItem>,

    ICoreLastIndexOfRange<TItem>,

    ICoreAddRange<TItem>,

    ICoreInsertRange<TItem>,

    ICoreMove,

    ICoreMoveRange,

    ICoreRemoveAll<TItem>,

    ICoreRemoveFirst<TItem>,

    ICoreRemoveLast<TItem>,

    ICoreRemoveRangeArray,

    ICoreRemoveRange<TItem>,

    ICoreAsReadOnlyList<TItem>,

    ICoreCapacity,

    ICoreIsFull,

    ICoreTrim,

    ICoreTrimSpecificCapacity,

    ICoreSort<TItem>,

    ICoreSortRange<TItem>
  {
    /// <summary>
    /// Capacity is declared here with both a getter and a setter, so code holding this interface
    /// can assign it directly.
    /// </summary>
    int Capacity { get; set; }
  }
}
