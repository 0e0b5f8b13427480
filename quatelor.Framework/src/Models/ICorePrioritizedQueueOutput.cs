using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Untyped view of the output of a prioritized queue.
	/// </summary>
	public interface ICorePrioritizedQueueOutput : ICoreCount, ICoreIsEmpty
	{
	}
}
