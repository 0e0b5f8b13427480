namespace quatelor.Framework.Models {

  /// <summary>
  /// Merges the items of several items sources, and of nested sources down to MaxMergeLevel, into
  /// one observable output.
  /// </summary>
  public interface ICoreCollectionMerger : ICoreCollectionMergerInput, ICoreCollectionObserverOutput {
  } // ICoreCollectionMerger

  public interface ICoreCollectionMerger<TItem> : ICoreCollectionMerger, ICoreCollectionObserverOutput<TItem> {
  } // ICoreCollectionMerger
}// namespace quatelor.Framework.Models
