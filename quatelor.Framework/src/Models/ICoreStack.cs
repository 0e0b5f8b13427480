using System.Collections.Generic;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Last in, first out stack (i.e. data structure).
	/// </summary>
	public interface ICoreStack<TItem> : IEnumerable<TItem>, ICoreCount, ICoreIsEmpty, ICoreCapacity, ICoreIsFull, ICorePushOne<TItem>, ICorePush<TItem>, ICorePop<TItem>, ICorePeekOne<TItem>, ICorePeek<TItem>, ICoreSkip, ICoreSkipOne, ICoreCopyArrayTo<TItem>, ICoreForEach<TItem>, ICoreTrim, ICoreClear, ICoreRemove<TItem>
	{
	}
}
