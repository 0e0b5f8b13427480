using quatelor.Framework.MemberTemplates;
using System.ComponentModel;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a collection (i.e. data structure) with extended functionality in comparison to <see cref="ICoreList{TItem}"/>, <see cref="ICoreNotifyCollectionChanged{TItem}"/> and <see cref="INotifyPropertyChanged"/>, including the ability to suspend and, respectively, resume notifications.
	/// </para>
	/// </summary>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in the collection. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	public interface ICoreObservableCollection<TItem> : ICoreNotifyCollectionChanged<TItem>, INotifyPropertyChanged, ICoreArrayListBase<TItem>, ICoreList<TItem>, ICoreCapacity, ICoreIsFull, ICoreTrim, ICoreTrimSpecificCapacity, ICoreSort<TItem>, ICoreSortRange<TItem>
	{
		#region Properties

		/// <summary>
		/// True between Suspend and Resume, while notifications are held back.
		/// </summary>
		bool IsSuspended
		{
			get;
		}

		#endregion

		#region Methods

		ICoreReadOnlyObservableCollection<TItem> AsReadOnly();

		/// <summary>
		/// Pair each Suspend with a Resume, or notifications stay held back.
		/// </summary>
		void Suspend();

		/// <summary>
		/// Lets notifications flow again.
		/// </summary>
		void Resume();

		#endregion
	}
}
