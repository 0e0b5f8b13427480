namespace quatelor.Framework.Models {

  /// <summary>
  /// Splits the items of an items source into branches by condition; items no branch takes go to
  /// OtherItems.
  /// </summary>
  public interface ICoreCollectionSplitter : ICoreCollectionSplitterInput, ICoreCollectionSplitterOutput {
  } // ICoreCollectionSplitter

  public interface ICoreCollectionSplitter<TClass, TInterface, TPriority> : ICoreCollectionSplitter, ICoreCollectionSplitterInput<TClass, TInterface, TPriority>, ICoreCollectionSplitterOutput<TInterface, TPriority> where TClass : TInterface {
  } // ICoreCollectionSplitter

  public interface ICoreCollectionSplitter<TItem, TPriority> : ICoreCollectionSplitter<TItem, TItem, TPriority> {
  } // ICoreCollectionSplitter
}// namespace quatelor.Framework.Models
