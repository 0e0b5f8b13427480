using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// A read-only window of a list from a start index.
	/// </summary>
	public interface ICoreReadOnlyListSegment<TItem> : ICoreReadOnlyList<TItem>, ICoreIsFull
	{
	}
}
