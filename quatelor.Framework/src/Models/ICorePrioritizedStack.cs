using System.Collections.Generic;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Stack (i.e. data structure) with one stack per priority; the highest priority is read first,
	/// and within a priority the newest item.
	/// </summary>
	public interface ICorePrioritizedStack<TPriority, TItem> : ICorePrioritizedStackOutput<TPriority, TItem>, ICoreDefaultPriority<TPriority>, IEnumerable<TItem>, ICoreCapacity, ICoreIsFull, ICorePushOne<TPriority, TItem>, ICorePushOne<TItem>, ICorePush<TPriority, TItem>, ICorePush<TItem>, ICorePushAsync<TPriority, TItem>, ICorePushAsync<TItem>, ICorePop<TItem>, ICorePeekOne<TItem>, ICorePeek<TItem>, ICoreSkip, ICoreSkipOne, ICoreCopyArrayTo<TItem>, ICoreForEach<TItem>, ICoreTrim, ICoreClear, ICoreIncrementGeneration<long>, ICoreRemove<TItem>, ICoreRemoveRange<TItem>, ICoreRemoveRangeAsync<TItem>, ICoreRemoveFirst<TItem>, ICoreRemoveLast<TItem>, ICoreRemoveAll<TItem>
	{
	}
}
