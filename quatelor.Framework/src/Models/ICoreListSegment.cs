using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// A window of a list from a start index; changes go through to the underlying list.
	/// </summary>
	public interface ICoreListSegment<TItem> : ICoreList<TItem>, ICoreIsFull
	{
	}
}
