namespace quatelor.Framework.Models
{
	/// <summary>
	/// Untyped view of a queue that is read asynchronously.
	/// </summary>
	public interface ICoreAsyncQueue : ICoreAsyncQueueBase
	{
	}
}
