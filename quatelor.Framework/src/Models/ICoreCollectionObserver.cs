namespace quatelor.Framework.Models {

  /// <summary>
  /// Follows an items source (a list, an observable collection or any enumerable) and keeps the
  /// items it holds, raising a change for each item added or removed.
  /// </summary>
  public interface ICoreCollectionObserver : ICoreCollectionObserverInput, ICoreCollectionObserverOutput {
  } // ICoreCollectionObserver

  public interface ICoreCollectionObserver<TItem> : ICoreCollectionObserver, ICoreCollectionObserverInput<TItem>, ICoreCollectionObserverOutput<TItem> {
  } // ICoreCollectionObserver
}// namespace quatelor.Framework.Models
