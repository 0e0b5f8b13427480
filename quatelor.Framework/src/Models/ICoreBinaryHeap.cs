/*
 * Heap contract built from member templates for adding, popping, peeking, skipping and removing
 * single items or ranges, the ranges also asynchronously, plus capacity, trimming, counting and
 * cloning.
 */
namespace quatelor.Framework.Models
{
  using quatelor.Framework.MemberTemplates;

  using System.Collections;
  using System.Collections.Generic;

  public interface ICoreBinaryHeap<TItem> :
    ICoreCloneable<ICoreBinaryHeap<TItem>>,

    ICoreClear,

    ICoreCapacity,

    ICoreTrim,

    ICoreTrimSpecificCapacity,

    ICoreCount,

    ICoreIsEmpty,

    ICoreIsFull,

    IEnumerable<TItem>,
    IEnumerable,

    ICoreCopyArrayTo<TItem>,

    ICoreAdd<TItem>,

    ICoreAddRange<TItem>,

    ICoreAddRangeAsync<TItem>,

    ICorePop<TItem>,

    ICorePeekOne<TItem>,

    ICoreSkip,

    ICoreSkipOne,

    ICoreRemove<TItem>,

    ICoreRemoveRange<TItem>,

    ICoreRemoveRangeAsync<TItem>
  {
    /// <summary>
    /// CopyTo and Contains are declared directly, with the shapes ICollection uses, since
    /// ICollection is not among this heap's base interfaces.
    /// </summary>
    void CopyTo(TItem[] array, int arrayIndex);

    bool Contains(TItem item);
  }
}
