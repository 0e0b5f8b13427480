/*
 * Sorter input: an observer input carrying a sort specification, with the typed form re-declaring
 * that specification for its item type.
 */
namespace quatelor.Framework.Models {
  public interface ICoreCollectionSorterInput : ICoreCollectionObserverInput {
    ICoreCollectionSortSpecifictaion SortSpecifictaion { get; }
  } // ICoreCollectionSorterInput

  public interface ICoreCollectionSorterInput<TItem> : ICoreCollectionSorterInput, ICoreCollectionObserverInput<TItem> {
    new ICoreCollectionSortSpecifictaion<TItem> SortSpecifictaion { get; }
  } // ICoreCollectionSorterInput
}// namespace quatelor.Framework.Models
