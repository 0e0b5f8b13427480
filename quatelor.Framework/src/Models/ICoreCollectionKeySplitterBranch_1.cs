namespace quatelor.Framework.Models {
  /// <summary>
  /// Typed branch of a key splitter; its items are of TItem.
  /// </summary>
  public interface ICoreCollectionKeySplitterBranch<TItem> : ICoreCollectionKeySplitterBranch, ICoreCollectionSplitterBranchBase<TItem> {
  } // ICoreCollectionKeySplitterBranch
}// quatelor.Framework.Models
