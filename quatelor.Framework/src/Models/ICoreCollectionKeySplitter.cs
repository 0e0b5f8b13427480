namespace quatelor.Framework.Models {

  /// <summary>
  /// Splits the items of an items source into one branch per key.
  /// </summary>
  public interface ICoreCollectionKeySplitter : ICoreCollectionKeySplitterInput, ICoreCollectionKeySplitterOutput {
  } // ICoreCollectionKeySplitter

  public interface ICoreCollectionKeySplitter<TClass, TInterface, TKey> : ICoreCollectionKeySplitter, ICoreCollectionKeySplitterInput<TClass, TInterface, TKey>, ICoreCollectionKeySplitterOutput<TInterface, TKey> where TClass : TInterface {
  } // ICoreCollectionKeySplitter

  public interface ICoreCollectionKeySplitter<TItem, TKey> : ICoreCollectionKeySplitter<TItem, TItem, TKey> {
  } // ICoreCollectionKeySplitter
}// namespace quatelor.Framework.Models
