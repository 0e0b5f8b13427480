/*
 * Base branch contract exposing the branch's items as a read-only observable collection, untyped
 * or re-declared for a typed item.
 */
namespace quatelor.Framework.Models {
  public interface ICoreCollectionSplitterBranchBase {
    ICoreReadOnlyObservableCollection<object> Items { get; }
  } // ICoreCollectionSplitterBranchBase

  public interface ICoreCollectionSplitterBranchBase<TItem> : ICoreCollectionSplitterBranchBase {
    new ICoreReadOnlyObservableCollection<TItem> Items { get; }
  } // ICoreCollectionSplitterBranchBase
}// namespace quatelor.Framework.Models
