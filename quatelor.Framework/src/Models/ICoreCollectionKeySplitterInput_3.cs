/*
 * Typed key splitter input; TClass must convert to TInterface, and BranchAccessor is re-declared
 * typed on class, interface and key.
 */
namespace quatelor.Framework.Models {

  using quatelor.Framework.Fluent;

  public interface ICoreCollectionKeySplitterInput<in TClass, TInterface, TKey> : ICoreCollectionKeySplitterInput, ICoreCollectionObserverInput<TClass> where TClass : TInterface {
    new ICoreCollectionKeyBranchAccessor<TClass, TInterface, TKey> BranchAccessor { get; }
  } // ICoreCollectionKeySplitterInput
}// namespace quatelor.Framework.Models
