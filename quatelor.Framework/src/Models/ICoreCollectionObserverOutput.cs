/*
 * Untyped and typed output of an observed collection. The untyped view creates observers of
 * another item type, each wrapped in an owner token; the typed view adds typed enumeration, change
 * notification, a per-item callback and a token-wrapped read-only observable collection of its
 * items.
 */
namespace quatelor.Framework.Models {

  using quatelor.Framework.Enums;
  using quatelor.Framework.MemberTemplates;

  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;

  public interface ICoreCollectionObserverOutput : INotifyPropertyChanged, IEnumerable, ICoreCount, ICoreIsEmpty {
    /// <summary>
    /// Both parameters are optional: the comparer defaults to null and the weak-events choice to
    /// UseDefault.
    /// </summary>
    ICoreOwnerToken<ICoreCollectionObserverOutput<TCustom>> CreateObserver<TCustom>(
      IEqualityComparer<TCustom> equalityComparer = null,
      eCoreTriState useWeakEvents = eCoreTriState.UseDefault);
  }

  public interface ICoreCollectionObserverOutput<TItem> :
    ICoreCollectionObserverOutput,
    INotifyPropertyChanged, IEnumerable, ICoreCount, ICoreIsEmpty,
    ICoreNotifyCollectionChanged<TItem>,

    IEnumerable<TItem>,
    ICoreForEach<TItem> {
    ICoreOwnerToken<ICoreReadOnlyObservableCollection<TItem>> GetItems();
  }
}// namespace quatelor.Framework.Models
