/*
 * Settable items source with a value-changed event, property change notification, and a read-only
 * flag telling whether it is bound to the source.
 */
namespace quatelor.Framework.Models {

  using System;
  using System.ComponentModel;

  public interface ICoreCollectionObserverInput : INotifyPropertyChanged {

    event EventHandler<CoreValueChangedEventArgs<object>> ItemsSourceChanged;

    object ItemsSource { get; set; }

    bool IsBoundToSource { get; }
  } // ICoreCollectionObserverInput
}// namespace quatelor.Framework.Models
