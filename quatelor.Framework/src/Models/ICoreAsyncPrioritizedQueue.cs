namespace quatelor.Framework.Models
{
	/// <summary>
	/// Untyped view of a prioritized queue that is read asynchronously.
	/// </summary>
	public interface ICoreAsyncPrioritizedQueue : ICoreAsyncQueueBase
	{
	}
}
