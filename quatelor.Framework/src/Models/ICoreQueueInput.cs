using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// The side of a queue (i.e. data structure) that items are added to.
	/// </summary>
	public interface ICoreQueueInput : ICoreCount, ICoreIsEmpty, ICoreCapacity, ICoreIsFull
	{
	}

	/// <summary>
	/// Typed variant; contravariant in TItem, as items only go in.
	/// </summary>
	public interface ICoreQueueInput<in TItem> : ICoreQueueInput, ICoreEnqueueOne<TItem>, ICoreEnqueue<TItem>, ICoreEnqueueAsync<TItem>
	{
	}
}
