/*
 * Splitter input: a collection observer input plus an accessor for its branches.
 */
namespace quatelor.Framework.Models {

  using quatelor.Framework.Fluent;

  public interface ICoreCollectionSplitterInput : ICoreCollectionObserverInput {
    ICoreCollectionBranchAccessor BranchAccessor { get; }
  } // ICoreCollectionSplitterInput
}// namespace quatelor.Framework.Models
