namespace quatelor.Framework.Models {

  /// <summary>
  /// Keeps the items of an items source sorted by its sort specification.
  /// </summary>
  public interface ICoreCollectionSorter : ICoreCollectionSorterInput, ICoreCollectionObserverOutput {
  } // ICoreCollectionSorter

  public interface ICoreCollectionSorter<TClass, TInterface> : ICoreCollectionSorter, ICoreCollectionSorterInput<TClass>, ICoreCollectionObserverOutput<TInterface> where TClass : TInterface {
  } // ICoreCollectionSorter

  public interface ICoreCollectionSorter<TItem> : ICoreCollectionSorter<TItem, TItem> {
  } // ICoreCollectionSorter
}// namespace quatelor.Framework.Models
