using System.Collections.Generic;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// The side of a queue (i.e. data structure) that items are read and taken from, oldest first.
	/// </summary>
	public interface ICoreQueueOutput<TItem> : IEnumerable<TItem>, ICoreCount, ICoreIsEmpty, ICoreDequeue<TItem>, ICorePeekOne<TItem>, ICorePeek<TItem>, ICoreSkip, ICoreSkipOne, ICoreCopyArrayTo<TItem>, ICoreForEach<TItem>
	{
	}
}
