/*
 * Splitter branch whose priority is re-declared as a settable TPriority.
 */
namespace quatelor.Framework.Models {
  public interface ICoreCollectionSplitterBranch<TItem, TPriority> : ICoreCollectionSplitterBranch<TItem> {
    new TPriority Priority { get; set; }
  } // ICoreCollectionSplitterBranch
}// namespace quatelor.Framework.Models
