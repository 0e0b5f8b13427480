using quatelor.Framework.MemberTemplates;
using System.ComponentModel;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a read-only collection (i.e. immutable data structure) with extended functionality in comparison to <see cref="ICoreReadOnlyList{TItem}"/>, <see cref="ICoreNotifyCollectionChanged{TItem}"/> and <see cref="INotifyPropertyChanged"/> (which allows exposing of the functionality of underlying objects in a collection through casting and to allow raising notifications of changes to the collection and its properties).
	/// </para>
	/// </summary>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in the collection. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	public interface ICoreReadOnlyObservableCollection<TItem> : ICoreReadOnlyList<TItem>, ICoreNotifyCollectionChanged<TItem>, INotifyPropertyChanged, ICoreCapacity, ICoreIsFull
	{
		#region Methods

		/// <summary>
		/// Check this first; Cast may fail when the items cannot be cast to TBaseItem.
		/// </summary>
		bool CanCast<TBaseItem>();

		/// <summary>
		/// Returns a view typed as the base item type.
		/// </summary>
		ICoreReadOnlyObservableCollection<TBaseItem> Cast<TBaseItem>();

		#endregion
	}
}
