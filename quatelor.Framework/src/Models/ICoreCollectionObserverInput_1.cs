namespace quatelor.Framework.Models {

  /// <summary>
  /// Typed input of a collection observer; the items source yields items of TItem.
  /// </summary>
  public interface ICoreCollectionObserverInput<in TItem> : ICoreCollectionObserverInput {
  } // ICoreCollectionObserverInput
}// namespace quatelor.Framework.Models
