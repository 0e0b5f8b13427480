using quatelor.Framework.MemberTemplates;
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a read-only list (i.e. immutable data structure) with extended functionality in comparison to <see cref="IReadOnlyList{TItem}"/> and <see cref="ICoreReadOnlyList{TItem}"/>, with excluded range by interchangeability (so marked as removed while retained in itself) which needs to be explicitly clarified by the consumer of this interface.
	/// </para>
	/// </summary>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in the list. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	public interface ICoreReadOnlyListWithExclusion<TItem> : ICoreReadOnlyList<TItem>, ICoreIsEmpty, ICoreIsReadOnly, ICoreCopyArrayTo<TItem>, ICoreForEach<TItem>, ICoreGetRange<TItem>, ICoreIndexOfRange<TItem>, ICoreLastIndexOfRange<TItem>, ICoreIsFull
	{
		#region Properties

		/// <summary>
		/// Start of the range that is marked as removed but kept in storage.
		/// </summary>
		int ExcludedRangeOffset
		{
			get;
			set;
		}

		/// <summary>
		/// With length zero, no item is excluded.
		/// </summary>
		int ExcludedRangeLength
		{
			get;
			set;
		}

		#endregion
	}
}
