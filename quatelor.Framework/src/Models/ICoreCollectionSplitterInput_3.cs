/*
 * Typed splitter input; TClass must convert to TInterface, and BranchAccessor is re-declared typed
 * on class, interface and priority.
 */
namespace quatelor.Framework.Models {

  using quatelor.Framework.Fluent;

  public interface ICoreCollectionSplitterInput<TClass, TInterface, TPriority> : ICoreCollectionSplitterInput, ICoreCollectionObserverInput<TClass> where TClass : TInterface {
    new ICoreCollectionBranchAccessor<TClass, TInterface, TPriority> BranchAccessor { get; }
  } // ICoreCollectionSplitterInput
}// namespace quatelor.Framework.Models
