using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Array-backed list that can be cloned into an independent copy.
	/// </summary>
	public interface ICoreArrayList<TItem> : ICoreArrayListBase<TItem>, ICoreAddRangeAsync<TItem>, ICoreInsertRangeAsync<TItem>, ICoreRemoveRangeAsync<TItem>, ICoreCloneable<ICoreArrayList<TItem>>
	{
	}
}
