using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// First in, first out queue (i.e. data structure) with both its input and its output.
	/// </summary>
	public interface ICoreQueue<TItem> : ICoreQueueInput<TItem>, ICoreQueueOutput<TItem>, ICoreTrim, ICoreTrimSpecificCapacity, ICoreClear, ICoreRemove<TItem>
	{
	}
}
