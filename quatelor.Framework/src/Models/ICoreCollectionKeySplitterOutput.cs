/*
 * Three levels of key splitter output, each re-declaring Branches with a more specific branch
 * type, so callers can read branches untyped, typed by item, or typed by both item and key.
 */
namespace quatelor.Framework.Models {
  public interface ICoreCollectionKeySplitterOutput {
    ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch> Branches { get; }
  } // ICoreCollectionKeySplitterOutput

  public interface ICoreCollectionKeySplitterOutput<TItem> : ICoreCollectionKeySplitterOutput {
    new ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TItem>> Branches { get; }
  } // ICoreCollectionKeySplitterOutput

  public interface ICoreCollectionKeySplitterOutput<TItem, TKey> : ICoreCollectionKeySplitterOutput<TItem> {
    new ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TItem, TKey>> Branches { get; }
  } // ICoreCollectionKeySplitterOutput
}// namespace quatelor.Framework.Models
