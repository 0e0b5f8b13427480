using System.Linq;

namespace quatelor.Framework.Models
{
    internal sealed partial class CoreCollectionObserverOutputWrapper<TItem, TCustom>
    {
        /// <summary>
        /// Passes a change of the observer on, filtered to TCustom: into the items collection
        /// where there is one (its events then move Count), otherwise by moving Count and
        /// notifying, as when the observer is swapped.
        /// </summary>
        private void Observer_CollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<TItem> e)
        {
            var addedItems = FilterSource(e.AddedItems).ToArray();
            var removedItems = FilterSource(e.RemovedItems).ToArray();

            if (addedItems.Length == 0 && removedItems.Length == 0)
            {
                return;
            }

            var items = Items;

            if (items == null)
            {
                Count += addedItems.Length - removedItems.Length;
                OnCollectionChanged(new CoreNotifyCollectionChangedEventArgs<TCustom>(addedItems, removedItems));
                return;
            }

            items.Suspend();

            try
            {
                foreach (var item in removedItems)
                {
                    items.Remove(item);
                }

                items.AddRange(addedItems);
            }
            finally
            {
                items.Resume();
            }
        }
    }
}
