/*
 * Untyped key splitter branch: a splitter branch with an object Key.
 */
namespace quatelor.Framework.Models {
  public interface ICoreCollectionKeySplitterBranch : ICoreCollectionSplitterBranchBase {
    object Key { get; }
  } // ICoreCollectionKeySplitterBranch
}// quatelor.Framework.Models
