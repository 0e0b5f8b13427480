using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// The side of a prioritized queue that items are added to; an item without a priority gets
	/// the default priority.
	/// </summary>
	public interface ICorePrioritizedQueueInput : ICoreQueueInput, ICoreDefaultPriority
	{
	}

	/// <summary>
	/// Typed variant of the input of a prioritized queue.
	/// </summary>
	public interface ICorePrioritizedQueueInput<TPriority, in TItem> : ICorePrioritizedQueueInput, ICoreQueueInput<TItem>, ICoreDefaultPriority<TPriority>, ICoreEnqueueOne<TPriority, TItem>, ICoreEnqueue<TPriority, TItem>, ICoreEnqueueAsync<TPriority, TItem>
	{
	}
}
