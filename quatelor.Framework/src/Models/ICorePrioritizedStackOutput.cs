using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Untyped view of the output of a prioritized stack.
	/// </summary>
	public interface ICorePrioritizedStackOutput : ICoreCount, ICoreIsEmpty
	{
	}
}
