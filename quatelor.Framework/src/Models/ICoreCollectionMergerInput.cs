/*
 * Merger input: an observable collection of item sources plus minimum and maximum merge levels,
 * with property change notification.
 */
namespace quatelor.Framework.Models {

  using System.ComponentModel;

  public interface ICoreCollectionMergerInput : INotifyPropertyChanged {
    ICoreObservableCollection<object> ItemsSources { get; }
    int MinMergeLevel { get; }
    int MaxMergeLevel { get; }
  } // ICoreCollectionMergerInput
}// namespace quatelor.Framework.Models
