/*
 * Untyped splitter branch: a settable priority, property change notification, and a match test for
 * an item.
 */
namespace quatelor.Framework.Models {

  using System.ComponentModel;

  public interface ICoreCollectionSplitterBranch : INotifyPropertyChanged, ICoreCollectionSplitterBranchBase {
    object Priority { get; set; }
    bool IsMatch(object item);
  } // ICoreCollectionSplitterBranch
}// namespace quatelor.Framework.Models
