using quatelor.Framework.MemberTemplates;
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a read-only list (i.e. immutable data structure) with extended functionality in comparison to <see cref="IReadOnlyList{TItem}"/>, without the enumeration of unnecessary methods.
	/// </para>
	/// </summary>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in the list. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	public interface ICoreReadOnlyList<TItem> : IReadOnlyList<TItem>, ICoreIsEmpty, ICoreIsReadOnly, ICoreCopyArrayTo<TItem>, ICoreForEach<TItem>, ICoreGetRange<TItem>, ICoreIndexOfRange<TItem>, ICoreLastIndexOfRange<TItem>
	{
		#region Methods

		int IndexOf(TItem item);

		int LastIndexOf(TItem item);

		bool Contains(TItem item);

		/// <summary>
		/// Copies the items into array starting at arrayIndex.
		/// </summary>
		void CopyTo(TItem[] array, int arrayIndex);

		#endregion
	}
}
