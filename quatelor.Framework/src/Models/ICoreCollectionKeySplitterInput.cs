/*
 * Key splitter input: a collection observer input plus an accessor for its branches.
 */
namespace quatelor.Framework.Models {

  using quatelor.Framework.Fluent;

  public interface ICoreCollectionKeySplitterInput : ICoreCollectionObserverInput {
    ICoreCollectionKeyBranchAccessor BranchAccessor { get; }
  } // ICoreCollectionKeySplitterInput
}// namespace quatelor.Framework.Models
