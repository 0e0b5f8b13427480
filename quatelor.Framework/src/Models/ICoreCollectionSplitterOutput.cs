/*
 * Splitter output at three levels: branches plus an OtherItems collection. The item-typed level
 * re-declares both for the item type, and the third types branches by priority too, leaving
 * OtherItems as declared at the item level.
 */
namespace quatelor.Framework.Models {
  public interface ICoreCollectionSplitterOutput {
    ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch> Branches { get; }
    ICoreReadOnlyObservableCollection<object> OtherItems { get; }
  } // ICoreCollectionSplitterOutput

  public interface ICoreCollectionSplitterOutput<TItem> : ICoreCollectionSplitterOutput {
    new ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TItem>> Branches { get; }
    new ICoreReadOnlyObservableCollection<TItem> OtherItems { get; }
  } // ICoreCollectionSplitterOutput

  public interface ICoreCollectionSplitterOutput<TItem, TPriority> : ICoreCollectionSplitterOutput<TItem> {
    new ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TItem, TPriority>> Branches { get; }
  } // ICoreCollectionSplitterOutput
}// namespace quatelor.Framework.Models
