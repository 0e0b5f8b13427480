using System.Collections.Generic;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Queue (i.e. data structure) with one queue per priority; the highest priority is read first,
	/// and within a priority the oldest item.
	/// </summary>
	public interface ICorePrioritizedQueue<TPriority, TItem> : ICorePrioritizedQueueInput<TPriority, TItem>, ICorePrioritizedQueueOutput<TPriority, TItem>, IEnumerable<TItem>, ICoreDequeue<TItem>, ICorePeekOne<TItem>, ICorePeek<TItem>, ICoreSkip, ICoreSkipOne, ICoreCopyArrayTo<TItem>, ICoreForEach<TItem>, ICoreTrim, ICoreClear, ICoreIncrementGeneration<long>, ICoreRemove<TItem>, ICoreRemoveRange<TItem>, ICoreRemoveRangeAsync<TItem>, ICoreRemoveFirst<TItem>, ICoreRemoveLast<TItem>, ICoreRemoveAll<TItem>
	{
	}
}
