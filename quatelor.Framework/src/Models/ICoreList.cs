using quatelor.Framework.MemberTemplates;
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a list (i.e. data structure) with extended functionality in comparison to <see cref="IList{TItem}"/> and <see cref="ICoreReadOnlyList{TItem}"/>.
	/// </para>
	/// </summary>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in the list. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	public interface ICoreList<TItem> : IList<TItem>, ICoreIsEmpty, ICoreCopyArrayTo<TItem>, ICoreForEach<TItem>, ICoreGetRange<TItem>, ICoreIndexOfRange<TItem>, ICoreLastIndexOfRange<TItem>, ICoreAddRange<TItem>, ICoreInsertRange<TItem>, ICoreMove, ICoreMoveRange, ICoreRemoveAll<TItem>, ICoreRemoveFirst<TItem>, ICoreRemoveLast<TItem>, ICoreRemoveRangeArray, ICoreRemoveRange<TItem>, ICoreAsReadOnlyList<TItem>
	{
		#region Methods

		/// <summary>
		/// A read-only view of this list, not a copy.
		/// </summary>
		ICoreReadOnlyList<TItem> AsReadOnly();

		int LastIndexOf(TItem item);

		/// <summary>
		/// Returns the index of the item, in contrast to the void Add of ICollection.
		/// </summary>
		int Add(TItem item);

		#endregion
	}
}
