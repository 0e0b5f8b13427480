/*
 * Typed splitter branch adding an item-typed IsMatch alongside the untyped one and typed items
 * through the generic base.
 */
namespace quatelor.Framework.Models {

  using System.ComponentModel;

  public interface ICoreCollectionSplitterBranch<TItem> : ICoreCollectionSplitterBranch, INotifyPropertyChanged, ICoreCollectionSplitterBranchBase, ICoreCollectionSplitterBranchBase<TItem> {
    bool IsMatch(TItem item);
  } // ICoreCollectionSplitterBranch
}// namespace quatelor.Framework.Models
